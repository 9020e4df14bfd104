using System;
using System.Collections;
using System.ComponentModel;
using GalaSoft.MvvmLight;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Util;
using static Dorleren.Omt.Express.UI.Util.FocusableItemsControl;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
    /// <summary>
    ///     A View Model class for StringFieldView handling string type.
    /// </summary>
    public class StringFieldViewModel : ViewModelBase, IAppSettingViewModel, INotifyDataErrorInfo, IDisposable, IFocusableItem
    {
        private readonly IIqSetting m_setting;

        private readonly ErrorValidations m_errorValidations;

        /// <summary>
        /// Stays null if the constructor throws, because setting.Value must be non-null there.
        /// </summary>
        private string m_stringValue;

        /// <summary>Gets the Current setting.</summary>
        public IIqSetting Setting => m_setting;

        /// <summary>
        ///     Boolean to check for any Validation errors.
        /// </summary>
        public bool HasErrors => m_errorValidations.HasErrors;

        /// <summary>Gets the Length of String Value from device.</summary>
        public long MaxLengthValue => (long) (m_setting.ConfigMaxLength ?? 256); // set to max of 256 if undefined.

        /// <summary>Gets or sets the string value.</summary>
        public string StringValue
        {
            get => m_stringValue;
            set
            {
                // Returning early on an equal value keeps a repeated set from validating again or
                // raising the change twice.
                if (m_stringValue == value)
                {
                    return;
                }

                m_stringValue = value;
                RaisePropertyChanged(() => StringValue);
                // Inline validation updates only the StringValue errors and leaves others as they
                // are.
                ValidateField(true, true);
            }
        }
          
        /// <summary>Gets the Current value.</summary>
        public object Value => m_stringValue;

        
        /// <summary>Notifies an error when String Value exceeds Maximum String Length.</summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        ///     Notifies when a valid setting has been focused.
        /// </summary>
        public event EventHandler<EventArgs> HasReceivedFocus;

        /// <summary>Initializes a new instance of the <see cref="StringFieldViewModel" /> class.</summary>
        /// <param name="setting">IIqSettings</param>
        public StringFieldViewModel(IIqSetting setting)
        {
            m_setting = setting;
            // Unlike the password field, this has no null check, so a setting without a value
            // throws here.
            m_stringValue = setting.Value.ToString();
            
            m_errorValidations = new ErrorValidations();
            m_errorValidations.ErrorsChanged += ErrorValidationsChangedHandler;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            m_errorValidations.ErrorsChanged -= ErrorValidationsChangedHandler;
        }

        /// <summary>Provide Errors per Property.</summary>
        public IEnumerable GetErrors(string propertyName)
        {
            return m_errorValidations.GetErrors(propertyName);
        }

        /// <inheritdoc />
        public bool Validate(bool forceErrorPopup = false)
        {
            return ValidateField(forceErrorPopup);
        }

        /// <summary>Validates the field value in the setting.</summary>
        /// <param name="forceErrorPopup">
        ///     Determines if the field causes the error popup regardless of focus. Defaults to
        ///     <c>false</c>.
        /// </param>
        /// <param name="isInlineValidation">
        ///     Determines if the field validation is inline. Defaults to
        ///     <c>false</c>.
        /// </param>
        /// <returns>
        ///     Returns <c>true</c> if the validation errors are removed. Returns <c>false</c> if the validation errors are
        ///     added.
        /// </returns>
        private bool ValidateField(bool forceErrorPopup = false, bool isInlineValidation = false)
        {
            if (!isInlineValidation)
            {
                m_errorValidations.RemoveErrors();
            }

            // An optional field that is empty is valid, and its error is cleared before any length
            // check.
            if (!m_setting.ConfigRequired && string.IsNullOrEmpty(StringValue))
            {
                m_errorValidations.RemoveErrors(nameof(StringValue));
                return true;
            }

            if (m_setting.ConfigRequired && string.IsNullOrEmpty(StringValue))
            {
                m_errorValidations.AddError(nameof(StringValue), Resources.WellnessRequiredField, forceErrorPopup);
                return false;
            }

            // The length check runs only for non-empty values. For example, with ConfigMaxLength
            // 10, an 11-character value fails.
            if (m_setting.ConfigMaxLength!=null && (long)m_setting.ConfigMaxLength < m_stringValue.Length )
            {
                m_errorValidations.AddError(nameof(StringValue), string.Format(Resources.AppSettingMaxStringLengthError, m_setting.ConfigMaxLength), forceErrorPopup);
                return false;
            }

           
            // Errors are keyed by nameof(StringValue), so the binding with
            // ValidatesOnNotifyDataErrors shows them on the text box.
            m_errorValidations.RemoveErrors(nameof(StringValue));
            return true;
        }

        private void ErrorValidationsChangedHandler(object obj, DataErrorsChangedEventArgs args)
        {
            ErrorsChanged?.Invoke(this, args);

            // Focused error events are raised again as HasReceivedFocus so the host can bring this
            // field into view.
            if (args is ErrorValidationsEventArgs errorArgs && errorArgs.IsFocused)
            {
                HasReceivedFocus?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
