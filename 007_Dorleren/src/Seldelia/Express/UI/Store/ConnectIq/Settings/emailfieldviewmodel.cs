using System;
using System.Collections;
using System.ComponentModel;
using GalaSoft.MvvmLight;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Util;
using static Dorleren.Omt.Express.UI.Util.UiConstants;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
    /// <summary>
    /// View model for a ConnectIq email setting. 
    /// Represents the Email Configuration Type.
    /// </summary>
    public class EmailFieldViewModel : ViewModelBase, IAppSettingViewModel, INotifyDataErrorInfo, IDisposable, FocusableItemsControl.IFocusableItem
    {
        /// <summary>
        /// This default length applies only when the setting gives no positive ConfigMaxLength.
        /// </summary>
        private const int EmailFieldMaxLength = 256;
        private readonly IIqSetting m_setting;
        private readonly ErrorValidations m_errorValidations;
        private string m_emailValue;

        /// <summary>
        /// The setting
        /// </summary>
        public IIqSetting Setting => m_setting;

        /// <summary>
        /// Gets a value indicating whether this has errors.
        /// </summary>
        /// <value><c>true</c> if this has errors; otherwise, <c>false</c>.</value>
        public bool HasErrors => m_errorValidations.HasErrors;

        /// <summary>
        /// Gets the errors.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>IEnumerable.</returns>
        public IEnumerable GetErrors(string propertyName)
        {
            return m_errorValidations.GetErrors(propertyName);
        }

        /// <summary>
        /// Event handler for error state change
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Gets the maximum length of the email field.
        /// </summary>
        /// <value>The maximum length value.</value>
        public long MaxLengthValue => m_setting.ConfigMaxLength ?? EmailFieldMaxLength;

        /// <summary>
        /// Gets or sets the string value.
        /// </summary>
        /// <value>The string value.</value>
        public string StringValue
        {
            get { return m_emailValue; }
            set
            {
                if (m_emailValue != value)
                {
                    m_emailValue = value;
                    RaisePropertyChanged(() => StringValue);
                    // inline validation
                    ValidateField(true,true);
                }
            }
        }

        /// <summary>
        /// Gets the value to be sent back to the CIQ app
        /// </summary>
        /// <value>The value.</value>
        public object Value => m_emailValue;

        /// <summary>
        /// Occurs when a component gets focus
        /// </summary>
        public event EventHandler<EventArgs> HasReceivedFocus;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailFieldViewModel"/> class.
        /// </summary>
        /// <param name="setting">The input parameter is the iqsetting type which contains the json configuration type.</param>
        public EmailFieldViewModel(IIqSetting setting)
        {
            m_setting = setting;
            // If Value is null this throws, and nothing here supplies a default for it.
            m_emailValue = setting.Value.ToString();

            m_errorValidations = new ErrorValidations(false);
            m_errorValidations.ErrorsChanged += ErrorValidationsChangedHandler;
        }

        /// <summary>
        /// Dispose this instance.
        /// </summary>
        public void Dispose()
        {
            m_errorValidations.ErrorsChanged -= ErrorValidationsChangedHandler;
        }

        /// <summary>
        /// Validate field. Return false if field does not have a valid value.
        /// </summary>
        /// <param name="forceErrorPopup">Force the displaying of popup to the user.</param>
        public bool Validate(bool forceErrorPopup = false)
        {
            return ValidateField(forceErrorPopup);
        }

        /// <summary>
        /// Validate field. Return false if field does not have a valid value.
        /// </summary>
        /// <param name="forceErrorPopup"> Force the displaying of popup to the user</param> 
        /// <param name="isInlineValidation"> Whether it is a True or False on inline validation</param>       
        private bool ValidateField(bool forceErrorPopup = false, bool isInlineValidation = false)
        {
            if (!isInlineValidation)
            {
                m_errorValidations.RemoveErrors();
            }

            // The checks run in this order: an empty optional field is valid, an empty required
            // field shows the required message, and anything else must match EmailValidationRegex.
            if (!m_setting.ConfigRequired && string.IsNullOrEmpty(StringValue))
            {
                // Not required and is null or empty. Clear any errors for email and return.
                m_errorValidations.RemoveErrors(nameof(StringValue));
                return true;
            }
            else if (m_setting.ConfigRequired && string.IsNullOrEmpty(StringValue))
            {
                ShowStringError(Resources.WellnessRequiredField, forceErrorPopup);
                return false;
            }
            else if (!EmailValidationRegex.IsMatch(StringValue))
            {
                ShowStringError(Resources.RegisterDeviceEnterValidEmail, forceErrorPopup);
                return false;
            }

            // No errors
            m_errorValidations.RemoveErrors(nameof(StringValue));
            return true;
        }

        private void ShowStringError(string errorMessage, bool forceErrorPopup)
        {
            // A ConfigError from the app replaces both the required message and the invalid-email
            // message.
            if (!string.IsNullOrEmpty(m_setting.ConfigError))
            {
                errorMessage = m_setting.ConfigError;
            }

            m_errorValidations.AddError(nameof(StringValue), errorMessage, forceErrorPopup);
        }

        private void ErrorValidationsChangedHandler(object obj, DataErrorsChangedEventArgs args)
        {
            ErrorsChanged?.Invoke(this, args);

            if (args is ErrorValidationsEventArgs eventArgs && eventArgs.IsFocused)
            {
                HasReceivedFocus?.Invoke(this, EventArgs.Empty);
            }
        }        
    }
}
