using System;
using System.Collections;
using System.ComponentModel;
using System.Net.Mail;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Util;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    /// <summary>
    /// The registration section: the email address the device is registered to. Validated before a
    /// forward move; registering stores it in the device settings, which the caller then saves.
    /// </summary>
    public class RegistrationViewModel : ViewModelBase, INotifyDataErrorInfo, IDisposable
    {
        private readonly IClientDevice m_device;
        private readonly ErrorValidations m_errorValidations;
        private string m_email;

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors => m_errorValidations.HasErrors;

        /// <summary>
        /// True when the device is already registered and this section changes its registration.
        /// </summary>
        public bool IsManaging { get; }

        public string Email
        {
            get { return m_email; }
            set { Set(() => Email, ref m_email, value); }
        }

        /// <param name="device">The device to register.</param>
        /// <param name="isManaging">True to start from the address the device is registered to.</param>
        public RegistrationViewModel(IClientDevice device, bool isManaging)
        {
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            IsManaging = isManaging;
            m_errorValidations = new ErrorValidations(true);
            m_errorValidations.ErrorsChanged += ErrorValidationsChangedHandler;
            m_email = isManaging ? device.RegistrationEmail : string.Empty;
        }

        public IEnumerable GetErrors(string propertyName)
        {
            return m_errorValidations.GetErrors(propertyName);
        }

        /// <summary>
        /// Checks the address before moving on; an invalid one adds an error to Email.
        /// </summary>
        public void OnForwardValidation()
        {
            m_errorValidations.RemoveErrors(nameof(Email));

            if (!IsValidEmail(Email))
            {
                m_errorValidations.AddError(nameof(Email), Resources.RegisterDeviceEnterValidEmail, true);
            }
        }

        public Task RegisterDeviceAsync()
        {
            OnForwardValidation();

            if (HasErrors)
            {
                throw new InvalidOperationException("The registration email is not valid.");
            }

            m_device.Settings.RegistrationEmail = Email.Trim();
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            m_errorValidations.ErrorsChanged -= ErrorValidationsChangedHandler;
        }

        private static bool IsValidEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return false;
            }

            try
            {
                return new MailAddress(email.Trim()).Address == email.Trim();
            }
            catch (FormatException)
            {
                return false;
            }
        }

        private void ErrorValidationsChangedHandler(object sender, DataErrorsChangedEventArgs args)
        {
            ErrorsChanged?.Invoke(this, args);
        }
    }
}
