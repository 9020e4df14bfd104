using fitness;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using prop = Dorleren.Omt.Express.Properties;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace Dorleren.Omt.Express.UI.Wifi
{
    /// <summary>
    /// Dialog state for entering or changing a Wi-Fi network's name, security type and password,
    /// with validation errors raised through INotifyDataErrorInfo.
    /// </summary>
    public class WifiNetworkDetailsViewModel : DialogViewModelBase, INotifyDataErrorInfo
    {
        private readonly ErrorValidations m_errorValidations;
        public bool HasErrors => m_errorValidations.HasErrors;
        public IEnumerable GetErrors(string propertyName) => m_errorValidations.GetErrors(propertyName);
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Event to be called when the ENTER key is pressed.
        /// </summary>
        public event EventHandler EnterKeyPressed;

        public List<SecurityType> SecurityTypes { get; set; }
        public RelayCommand EnterKeyCommand { get; }
        public bool IsEditMode { get; }
        public bool IsValidPassword { get; set; }

        private readonly IClientDevice m_device;
        public AccessPointItem SelectedAccessPoint { get; }

        private SecurityType m_selectedSecurityType;
        public SecurityType SelectedSecurityType
        {
            get { return m_selectedSecurityType; }
            set
            {
                // The field is set before IsPasswordNeeded is raised, so bindings read the new
                // type.
                m_selectedSecurityType = value;
                RaisePropertyChanged(() => SelectedSecurityType);
                RaisePropertyChanged(() => IsPasswordNeeded);
                // Switching to open clears the password; the Password setter then validates it
                // against open, which passes on empty.
                if ((m_selectedSecurityType == SecurityType.OPEN))
                {
                    Password = string.Empty;
                }

                // An empty password is not re-checked here, so changing type before typing shows
                // no "cannot be empty" error.
                if (!string.IsNullOrEmpty(Password))
                {
                    ValidatePassword(SelectedSecurityType);
                }
            }
        }

        private string m_networkName;
        public string NetworkName
        {
            get { return m_networkName; }
            set
            {
                m_networkName = value;
                RaisePropertyChanged(() => NetworkName);
                // Every change validates inline as the user types.
                ValidateNetworkName(isInlineValidation: true);
            }
        }

        public bool IsPasswordNeeded
        {
            get { return SelectedAccessPoint != null && SelectedSecurityType != SecurityType.OPEN; }
        }

        public bool IsSecurityTypeNeeded
        {
            // Security type is editable in edit mode or for a manual network; for a scanned
            // network it is fixed by the scan.
            get { return IsEditMode || (SelectedAccessPoint != null && SelectedAccessPoint.IsManual); }
        }

        private string m_password;

        public string Password
        {
            get { return m_password; }
            set
            {
                m_password = value;
                RaisePropertyChanged(() => Password);
                // Validates against the security type selected at this moment, so a type change
                // must go through its setter to revalidate.
                ValidatePassword(SelectedSecurityType, isInlineValidation: true);
            }
        }

        public string DetailHeaderText
        {
            get
            {
                if (IsEditMode)
                {
                    return prop.Resources.UpdatePassword;
                }

                // Reached only outside edit mode; SelectedAccessPoint is non-null once the
                // constructor has finished.
                if (this.SelectedAccessPoint.IsManual)
                {
                    return prop.Resources.WifiAddManually;
                }

                return prop.Resources.WifiPasswordTitle;
            }
        }

        public string PasswordBody
        {
            get
            {
                // A body naming the network is shown only when joining a scanned network.
                if (this.SelectedAccessPoint == null || this.SelectedAccessPoint.IsManual || IsEditMode)
                {
                    return string.Empty;
                }

                return string.Format(prop.Resources.WifiPasswordBody, this.SelectedAccessPoint.SSID);
            }
        }

        public bool ShouldDisplayPasswordWarning
        {
            get
            {
                // Warns only when the device cannot check the password itself and a body naming a
                // scanned network is shown.
                return !m_device.Device.CanVerifyWifi && !string.IsNullOrEmpty(PasswordBody);
            }
        }

        public string PasswordLabel
        {
            get
            {
                if (IsEditMode)
                {
                    return prop.Resources.NewPassword;
                }

                return prop.Resources.Password;
            }
        }

        public bool IsPasswordHex { get; private set; }

        public WifiNetworkDetailsViewModel(IClientDevice device, AccessPointItem selectedAccessPoint)
        {
            m_errorValidations = new ErrorValidations(true);
            // Subscribed before any property is set, so errors added during construction are
            // forwarded.
            m_errorValidations.ErrorsChanged += ErrorValidationsChangedHandler;

            m_device = device ?? throw new ArgumentNullException(nameof(device));
            SelectedAccessPoint = selectedAccessPoint ?? throw new ArgumentNullException(nameof(selectedAccessPoint));
            // Runs before IsEditMode is assigned; the setter does not read IsEditMode, so the
            // order is harmless here.
            SelectedSecurityType = SelectedAccessPoint.SecurityType;
            // Edit mode means a stored network that was not found in the scan.
            IsEditMode = selectedAccessPoint.ScannedAccessPoint == null && selectedAccessPoint.StoredAccessPoint != null;
            EnterKeyCommand = new RelayCommand(OnEnterKeyPressed);
            // WEP is left out of the choices, though a network already on WEP still validates by
            // the WEP rules.
            SecurityTypes = new List<SecurityType>() { SecurityType.OPEN, SecurityType.WPA, SecurityType.WPA2 };
        }

        /// <summary>
        /// This method runs network name and password validation on demand.
        /// </summary>
        public void Validate()
        {
            // Clears every error first so a full check starts clean rather than piling on stale
            // messages.
            m_errorValidations.RemoveErrors(null);

            ValidateNetworkName();
            ValidatePassword(m_selectedSecurityType);
        }

        /// <summary>
        /// This method should be called when the <see cref="IsValidPassword"/> property is false.
        /// </summary>
        public void DisplayInvalidPasswordError()
        {
            m_errorValidations.AddError(nameof(IsValidPassword), prop.Resources.IncorrectPassword, true);
        }

        /// <summary>
        /// Validate the network Password.
        /// </summary>
        /// <param name="security"></param>
        /// <param name="isInlineValidation">True if the validation has to be run whilst the user is typing, False if not.</param>
        private void ValidatePassword(SecurityType security, bool isInlineValidation = false)
        {
            var validPassword = false;
            switch (security)
            {
                case SecurityType.OPEN:     // Open - Password should be empty 
                    validPassword = ValidateOpenPassword(Password, isInlineValidation);
                    break;
                case SecurityType.WEP:      // WEP - Password should be 5, 10, 13, 26, 16, 32, 29 or 58 characters long
                    validPassword = ValidateWepPassword(Password, isInlineValidation);
                    break;
                case SecurityType.WPA:
                case SecurityType.WPA2:     // WPA2 - Password should be between 8 and 63 characters long 
                    validPassword = ValidateWpaPassword(Password, isInlineValidation);
                    break;
                default:
                    // Any security type without a rule here throws instead of passing unchecked.
                    throw new Exception("Invalid WiFi security type.");
            }

            if (validPassword)
            {
                // Errors are cleared only on success; each failing rule adds its own error.
                m_errorValidations.RemoveErrors(nameof(IsValidPassword));
            }
        }

        /// <summary>
        /// Validate the given password for Open security type
        /// </summary>
        /// <param name="password">Provided password</param>
        /// <param name="isInlineValidation">True if the validation has to be run whilst the user is typing, False if not.</param>
        /// <returns>true if the password matches the regex formatting and length requirements for open security else false</returns>
        private bool ValidateOpenPassword(string password, bool isInlineValidation = false)
        {
            // Whitespace-only counts as empty and is accepted for an open network.
            if (string.IsNullOrWhiteSpace(password))
            {
                return true;
            }

            m_errorValidations.AddError(nameof(IsValidPassword), prop.Resources.WifiPassError_PassNotNeeded, isInlineValidation);
            return false;
        }

        /// <summary>
        /// Validate the given password for WEP security type
        /// </summary>
        /// <param name="password">Provided password</param>
        /// <param name="isInlineValidation">True if the validation has to be run whilst the user is typing, False if not.</param>
        /// <returns>true if the password matches the regex formatting and length requirements for WEP security else false</returns>
        private bool ValidateWepPassword(string password, bool isInlineValidation = false)
        {
            if (string.IsNullOrWhiteSpace(password))
            {
                m_errorValidations.AddError(nameof(IsValidPassword), prop.Resources.WifiPassError_CannotBeEmpty, isInlineValidation);
                return false;
            }

            // A leading '$' forces hex: "$" followed by 10 hex digits is an 11-character input
            // checked as 10 hex digits.
            if (password[0] == '$')
            {
                // Check for valid hex values after the '$' identifier
                string pass = password.Substring(1, password.Length - 1);
                if (VerifyPasswordIsHex(pass))
                {
                    if (ValidateWepPasswordLengthHex(pass.Length))
                    {
                        // IsPasswordHex is set only here and never reset, so it stays true after a
                        // later non-hex password.
                        IsPasswordHex = true;
                        return true;
                    }
                    
                    m_errorValidations.AddError(nameof(IsValidPassword), prop.Resources.WifiPassError_InvalidHexLength, isInlineValidation);
                    return false;
                }

                m_errorValidations.AddError(nameof(IsValidPassword), prop.Resources.WifiPassError_InvalidHexPass, isInlineValidation);
                return false;
            }

            // A 10, 26, 32 or 58 character input is taken as hex; it cannot fall back to ASCII
            // even though it fails the hex check.
            if (ValidateWepPasswordLengthHex(password.Length))
            {
                // Check for valid hex values without the '$' identifier
                if (VerifyPasswordIsHex(password))
                {
                    IsPasswordHex = true;
                    return true;
                }

                m_errorValidations.AddError(nameof(IsValidPassword), prop.Resources.WifiPassError_InvalidHexLength, isInlineValidation);
                return false;
            }

            // Any remaining input is read as ASCII, which accepts only 5, 13, 16 or 29 characters.
            if (ValidateWepPasswordLengthAscii(password.Length))
            {
                return true;
            }

            m_errorValidations.AddError(nameof(IsValidPassword), prop.Resources.WifiPassError_InvalidLength, isInlineValidation);
            return false;
        }

        /// <summary>
        /// Validate the given password for WPA security type
        /// </summary>
        /// <param name="password">Provided password</param>
        /// <param name="isInlineValidation">True if the validation has to be run whilst the user is typing, False if not.</param>
        /// <returns>true if the password matches the length requirements for WPA security else false</returns>
        private bool ValidateWpaPassword(string password, bool isInlineValidation = false)
        {
            const int maxLength = 63, minLength = 8;
            if (string.IsNullOrWhiteSpace(password))
            {
                m_errorValidations.AddError(nameof(IsValidPassword), prop.Resources.WifiPassError_CannotBeEmpty, isInlineValidation);
                return false;
            }

            // Length counts UTF-16 chars, so "abcdefgh" (8) passes and 64 characters fail.
            if (password.Length < minLength || password.Length > maxLength)
            {
                m_errorValidations.AddError(nameof(IsValidPassword), prop.Resources.WifiPassError_InvalidLength, isInlineValidation);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the WEP password for a Hex length of either 10, 26, 32 or 58 only.
        /// </summary>
        /// <param name="length">The Hex length of the WEP password</param>
        /// <returns></returns>
        private bool ValidateWepPasswordLengthHex(int length)
        {
            // Each hex length is double an ASCII length: 5→10, 13→26, 16→32, 29→58.
            switch (length)
            {
                case 10:
                case 26:
                case 32:
                case 58:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Validates the WEP password for an ASCII length of either 5, 13, 16 or 29 only.
        /// </summary>
        /// <param name="length">The ASCII length of the WEP password</param>
        /// <returns></returns>
        private bool ValidateWepPasswordLengthAscii(int length)
        {
            switch (length)
            {
                case 5:
                case 13:
                case 16:
                case 29:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns True if the given hex is valid, False if not.
        /// </summary>
        /// <param name="password">The string to test</param>
        /// <returns></returns>
        private bool VerifyPasswordIsHex(string password)
        {
            // \A and \Z anchor the whole string and + needs at least one digit, so an empty string
            // after '$' fails.
            return Regex.IsMatch(password, @"\A\b[0-9a-fA-F]+\b\Z");
        }

        /// <summary>
        /// Validate the NetworkName for manual network
        /// </summary>
        /// <param name="isInlineValidation">True if the validation has to be run whilst the user is typing, False if not.</param>
        private void ValidateNetworkName(bool isInlineValidation = false)
        {
            // Only a manual network has a name to check; scanned and stored ones always clear the
            // name error.
            if (SelectedAccessPoint.IsManual && string.IsNullOrWhiteSpace(NetworkName))
            {
                m_errorValidations.AddError(nameof(NetworkName), prop.Resources.WifiInvalidSSID, isInlineValidation);
            }
            else if (SelectedAccessPoint.IsManual && NetworkName.Length > 32)
            {
                m_errorValidations.AddError(nameof(NetworkName), prop.Resources.WifiInvalidSSIDLength, isInlineValidation); 
            }
            else
            {
                m_errorValidations.RemoveErrors(nameof(NetworkName));
            }
        }

        private void ErrorValidationsChangedHandler(object obj, DataErrorsChangedEventArgs args)
        {
            // Forwards with this as sender so WPF bindings treat the errors as the view model's.
            ErrorsChanged?.Invoke(this, args);
        }

        private void OnEnterKeyPressed()
        {
            EnterKeyPressed?.Invoke(this, new EventArgs());
        }
    }
}
