/*
 * Runs a modal that registers the current device. A RegistrationViewModel from the factory holds
 * the form, and RegisterCommand validates it, registers the device, then saves the device through
 * the repository. Success closes the dialog. An exception from registering or saving posts an
 * error banner for the device, logs a warning and cancels the dialog. Validation errors leave the
 * dialog open with nothing sent.
 */
using System;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using GalaSoft.MvvmLight.Command;
using System.Threading;
using System.Threading.Tasks;
using NLog;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    public class ManageRegistrationViewModel : DialogViewModelBase
    {
        #region public properties

        public RegistrationViewModel RegistrationSection
        {
            get { return m_registrationVM; }
        }

        public IAsyncCommand RegisterCommand
        {
            get { return m_registerCommand; }
        }

        public RelayCommand CancelCommand { get; private set; }

        #endregion

        #region constructor

        public ManageRegistrationViewModel(
            IClientDevice device,
            IDeviceRepository deviceRepo,
            INotificationManager notificationManager,
            Func<bool, RegistrationViewModel> registerFactory
           )
        {
            // Every dependency is checked before any is used, so a null argument throws before the
            // factory runs or any field is set.
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            if (deviceRepo == null)
            {
                throw new ArgumentNullException(nameof(deviceRepo));
            }

            if (notificationManager == null)
            {
                throw new ArgumentNullException(nameof(notificationManager));
            }

            if (registerFactory == null)
            {
                throw new ArgumentNullException(nameof(registerFactory));
            }

            // The factory is called once with true; the resulting form view model lives for the
            // whole dialog.
            m_registrationVM = registerFactory(true);
            m_deviceRepo = deviceRepo;
            m_device = device;
            m_registerCommand = new AsyncCommand(RegisterDevice);
            m_notificationManager = notificationManager;
            CancelCommand = new RelayCommand(CancelDialog);
        }

        #endregion

        #region private methods

        public async Task RegisterDevice(CancellationToken cancellationToken)
        {
            // Validation runs first so HasErrors reflects the current input; with errors, nothing
            // is sent and the dialog stays open.
            m_registrationVM.OnForwardValidation();

            if (m_registrationVM.HasErrors)
            {
                return;
            }

            try
            {
                await m_registrationVM.RegisterDeviceAsync();
                // Reached only if registration completes; if RegisterDeviceAsync throws, the
                // repository update is skipped.
                await m_deviceRepo.UpdateDeviceAsync(m_device);
                CloseDialog();
            }
            catch (Exception e)
            {
                // The banner is posted before the dialog is dismissed. A failure ends through
                // CancelDialog instead of CloseDialog, matching the cancel path.
                ErrorSavingRegistration();
                logger.Warn(e, "Could not register device on modal");
                CancelDialog();
            }
        }

        private void ErrorSavingRegistration()
        {
            // Keyed to the device's UnitId at normal priority, like the nickname dialog's save
            // error.
            NotificationBanner banner = NotificationBanner.CreateDeviceNotification(NotificationType.WorkStatus, NotificationDisplayType.Error, Resources.ErrorSavingChanges,
                m_device.UnitId, priorityLevel: NotificationPriorityLevel.Normal);
            m_notificationManager.AddNotification(banner);
        }

        #endregion

        #region variables
        private readonly RegistrationViewModel m_registrationVM;
        private readonly IAsyncCommand m_registerCommand;
        private readonly IClientDevice m_device;
        private readonly IDeviceRepository m_deviceRepo;
        private readonly INotificationManager m_notificationManager;
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        #endregion
    }
}
