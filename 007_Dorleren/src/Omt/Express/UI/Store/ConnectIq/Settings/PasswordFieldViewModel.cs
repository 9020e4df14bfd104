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
    ///     Class to handle password text as a special string type
    /// </summary>
    public class PasswordFieldViewModel : ViewModelBase, IAppSettingViewModel, INotifyDataErrorInfo, IDisposable, IFocusableItem
    {
        /// <summary>
        /// Holds the per-property errors and raises ErrorsChanged, which this class forwards to the
        /// view.
        /// </summary>
        private readonly ErrorValidations m_errorValidations;

        /// <summary>
        /// Starts as an empty string when the setting has no value, so the length checks never see
        /// null from the constructor.
        /// </summary>
        private string m_password;

        /// <summary>
        ///     IQ Setting from DevicesettingsSerializer
        /// </summary>
        public IIqSetting Setting { get; }

        /// <summary>
        ///     Boolean to check for any Validation errors.
        /// </summary>
        public bool HasErrors => m_errorValidations.HasErrors;

        /// <summary>Gets the Length of String Value from device.</summary>
        public long MaxLengthValue =>  Setting.ConfigMaxLength ?? 256;  // set to max of 256 if undefined.

        /// <summary>Gets or sets the String Value.</summary>
        public string Password
        {
            get => m_password;
            set
            {
                m_password = value;
                RaisePropertyChanged(() => Password);
                // Inline validation keeps errors on other properties and only updates
                // "IsValidPassword", so a typing error does not clear earlier popups.
                ValidateField(true, true);
            }
        }

        /// <summary>Gets or sets the Boolean IsChecked value of Current Setting.</summary>
        public bool IsChecked
        {
            get => m_isChecked;
            set
            {
                Set(() => IsChecked, ref m_isChecked, value);           
            }
        }

        /// <summary>Gets the Value of Current Setting.</summary>
        public object Value => m_password;

        /// <summary>
        /// Starts as true in the constructor; the view binds the show-password check box to it.
        /// </summary>
        private bool m_isChecked;

        /// <summary>Notifies an error when String Value exceeds Maximum String Length.</summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        ///     Notifies when a valid setting has been focused.
        /// </summary>
        public event EventHandler<EventArgs> HasReceivedFocus;

        /// <summary>Provide Errors per Property.</summary>
        public IEnumerable GetErrors(string propertyName)
        {
            return m_errorValidations.GetErrors(propertyName);
        }

        /// <summary>Initializes a new instance of the <see cref="PasswordFieldViewModel" /> class.</summary>
        /// <param name="setting">IIqSettings.</param>
        public PasswordFieldViewModel(IIqSetting setting)
        {
            Setting = setting;
            // A null setting value becomes an empty string rather than "null" text.
            m_password = setting.Value?.ToString() ?? string.Empty;
            m_isChecked = true;

            m_errorValidations = new ErrorValidations();
            m_errorValidations.ErrorsChanged += ErrorValidationsChangedHandler;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Unhooks the handler added in the constructor so ErrorValidations no longer holds
            // this view model.
            m_errorValidations.ErrorsChanged -= ErrorValidationsChangedHandler;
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
                // A full validation starts clean; an inline one keeps the existing errors.
                m_errorValidations.RemoveErrors();
            }

            // The length check comes before the required check, so an over-long value reports only
            // the length error. MaxLengthValue falls back to 256 for display, but no limit is
            // checked here when ConfigMaxLength is null.
            if (Setting.ConfigMaxLength != null && (m_password).Length > Setting.ConfigMaxLength)
            {
                m_errorValidations.AddError("IsValidPassword", string.Format(Resources.AppSettingMaxStringLengthError, Setting.ConfigMaxLength), forceErrorPopup);
                return false;
            }

            // Empty and null count as missing only when the setting is required; otherwise an
            // empty password passes.
            if (Setting.ConfigRequired && string.IsNullOrEmpty(m_password))
            {
                m_errorValidations.AddError("IsValidPassword", Resources.WellnessRequiredField, forceErrorPopup);
                return false;
            }
             
            // Errors are stored under "IsValidPassword", not "Password", so GetErrors("Password")
            // from the binding does not return them.
            m_errorValidations.RemoveErrors("IsValidPassword");
            return true;
        }

        private void ErrorValidationsChangedHandler(object obj, DataErrorsChangedEventArgs args)
        {
            ErrorsChanged?.Invoke(this, args);

            // Only focused error events move focus, so the host can scroll to the field that
            // failed.
            if (args is ErrorValidationsEventArgs errorArgs && errorArgs.IsFocused)
            {
              HasReceivedFocus?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
