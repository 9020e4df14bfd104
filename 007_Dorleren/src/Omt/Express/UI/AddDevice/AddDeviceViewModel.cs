/*
 * Runs the add-device wizard for the device held in the pending item. The constructor builds an
 * ordered list of step keys from the device's capabilities and the pending item. Each step sits
 * under a bubble whose title comes from GetBubbleTitle. MoveNextWizardStep turns the next key into
 * its step through the keyed index, or finishes when no key is left. Finishing adds the device to
 * the repository and opens its dashboard. Aborting returns to the root, and both of these clear
 * the pending item's device. A failure logs the error, shows an error banner and returns to the
 * root.
 */
using System;
using System.Linq;
using Autofac.Features.Indexed;
using NLog;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.Wizard;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// The add-device wizard for the pending device: the steps its capabilities call for, each
    /// resolved by its key from the steps that DetectionModule registers. When the last step ends,
    /// the device is added to the repository and its dashboard opens.
    /// </summary>
    public class AddDeviceViewModel : PageWizardViewModelBase<Completable<bool>>
    {
        /// <summary>
        /// Each key is looked up in m_steps when its step starts, so it must match a key under
        /// which a step is registered.
        /// </summary>
        public const string StepReplacementBackup = "AddDeviceStepReplacementBackup";
        public const string StepDeviceSettings = "AddDeviceStepDeviceSettings";
        public const string StepSsoAccount = "AddDeviceStepSsoAccount";
        public const string StepConnectProfile = "AddDeviceStepConnectProfile";
        public const string StepGolfProfile = "AddDeviceStepGolfProfile";
        public const string StepWifi = "AddDeviceStepWifi";
        public const string StepCellularData = "AddDeviceStepCellularData";
        public const string StepRegistration = "AddDeviceStepRegistration";
        public const string StepNickname = "AddDeviceStepNickname";
        public const string StepFirstSync = "AddDeviceStepFirstSync";

        /// <summary>
        /// Bubbles group steps under one title, and several steps can share one bubble, as
        /// BubbleSettings, BubbleAccount and BubbleProfile do.
        /// </summary>
        private const string BubbleSettings = nameof(BubbleSettings);
        private const string BubbleAccount = nameof(BubbleAccount);
        private const string BubbleProfile = nameof(BubbleProfile);
        private const string BubbleWifi = nameof(BubbleWifi);
        private const string BubbleRegister = nameof(BubbleRegister);
        private const string BubbleNickname = nameof(BubbleNickname);
        private const string BubbleFinish = nameof(BubbleFinish);

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly PendingItem m_pendingItem;
        private readonly IDeviceRepository m_deviceRepository;
        private readonly IIndex<string, Completable<bool>> m_steps;
        private readonly IClientDevice m_device;

        public AddDeviceViewModel(
            INavigationService navigationService,
            INotificationManager notificationManager,
            PendingItem pendingItem,
            IDeviceRepository deviceRepository,
            IIndex<string, Completable<bool>> steps)
            : base(navigationService, notificationManager)
        {
            m_pendingItem = pendingItem ?? throw new ArgumentNullException(nameof(pendingItem));
            m_deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            m_steps = steps ?? throw new ArgumentNullException(nameof(steps));
            // Without a pending device there is nothing to build steps for, so construction fails
            // here rather than in InitSteps.
            m_device = pendingItem.Device ?? throw new ArgumentException("There is no pending device to add.", nameof(pendingItem));

            InitSteps();
        }

        public IClientDevice Device => m_device;

        protected override void MoveNextWizardStep()
        {
            // When the base gives no further key, the wizard ends by adding the device instead of
            // showing another page.
            if (NextStepKey == null)
            {
                OnFinished();
                return;
            }

            // The step is taken from the index only when it is reached, not when InitSteps lists
            // its key.
            SetNewStep(new AddDeviceStep(NextStepKey, m_steps[NextStepKey]));
        }

        protected override string GetBubbleTitle(string bubbleKey)
        {
            switch (bubbleKey)
            {
                case BubbleSettings:
                    return Resources.Settings;
                case BubbleAccount:
                    return Resources.WizardSignIn;
                case BubbleProfile:
                    return Resources.WizardProfile;
                case BubbleWifi:
                    return Resources.WizardWiFi;
                case BubbleRegister:
                    return Resources.WizardRegister;
                case BubbleNickname:
                    return Resources.WizardNickname;
                case BubbleFinish:
                    return Resources.WizardFinish;
                default:
                    // A bubble key not listed here gets an empty title.
                    return string.Empty;
            }
        }

        /// <summary>
        /// async void override, so AddDeviceAsync failures are caught here and handed to OnFailed
        /// rather than thrown to the caller.
        /// </summary>
        protected override async void OnFinished()
        {
            try
            {
                await m_deviceRepository.AddDeviceAsync(m_device);
            }
            catch (Exception e)
            {
                OnFailed(e);
                return;
            }

            // The pending device is cleared only after it was saved; on failure it stays in the
            // pending item.
            m_pendingItem.Device = null;
            NavigationService.NavigateToDashboard(m_device, NavigationArgs.NonUser);
        }

        protected override void OnAborted()
        {
            m_pendingItem.Device = null;
            NavigationService.GoBackToRoot();
        }

        protected override void OnFailed(Exception exception)
        {
            Logger.Warn(exception, "The add device wizard failed");

            NotificationManager.AddNotification(NotificationBanner.CreateNotification(
                NotificationType.WorkStatus,
                NotificationDisplayType.Error,
                Resources.ErrorSavingChanges,
                "Dorleren.Omt.Express.UI.DeviceHub.DeviceHubNotifications"));
            // NonUser marks this navigation as made by the program, as the dashboard navigation
            // after success does.
            NavigationService.GoBackToRoot(NavigationArgs.NonUser);
        }

        /// <summary>
        /// The steps the device calls for, in the order they run.
        /// </summary>
        private void InitSteps()
        {
            var capabilities = m_device.Capabilities;

            // A null or empty SimilarDevices list skips the replacement backup step.
            if (m_pendingItem.SimilarDevices?.Any() == true)
            {
                AddStep(BubbleSettings, StepReplacementBackup);
            }

            AddStep(BubbleSettings, StepDeviceSettings);

            // Exactly one of the sign-in step and the registration step is added, since they test
            // SupportsConnect with opposite results.
            if (capabilities.SupportsConnect)
            {
                AddStep(BubbleAccount, StepSsoAccount);
            }

            // Cellular features need the account, so this step follows the sign-in.
            if (m_device.SupportsCellularData)
            {
                AddStep(BubbleAccount, StepCellularData);
            }

            if (capabilities.SupportsWellnessProfile)
            {
                AddStep(BubbleProfile, StepConnectProfile);
            }

            if (capabilities.SupportsHandedness)
            {
                AddStep(BubbleProfile, StepGolfProfile);
            }

            // The Wi-Fi step is added for a Wi-Fi scale, or for any device whose pending item
            // carries Wi-Fi data.
            if (capabilities.IsWifiScale || m_pendingItem.WifiData != null)
            {
                AddStep(BubbleWifi, StepWifi);
            }

            // A device that the fitness account does not register is registered to an email address.
            if (!capabilities.SupportsConnect)
            {
                AddStep(BubbleRegister, StepRegistration);
            }

            AddStep(BubbleNickname, StepNickname);

            // Worked example: a device that supports Connect, with no similar devices and none of
            // the other features, gets DeviceSettings, SsoAccount, Nickname and FirstSync. A
            // device without Connect gets DeviceSettings, Registration and Nickname.
            if (capabilities.SupportsConnect)
            {
                AddStep(BubbleFinish, StepFirstSync);
            }
        }
    }
}
