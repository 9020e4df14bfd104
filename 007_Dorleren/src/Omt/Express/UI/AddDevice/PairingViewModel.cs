/*
 * Looks for one wireless device, builds a client device from the attached device's details, stores
 * it as the pending device and navigates to the add-device wizard. Each attempt, from the
 * constructor or from Retry, runs PairAsync inside a new TaskAdapter that is exposed as
 * PairingTask. If the device is not found, the attempt faults with a message asking the user to
 * enable pairing. Navigation happens only after both lookups succeed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DeviceManagement.Ant;
using GalaSoft.MvvmLight;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Device;
using Networking.Omt.Dto.UnitService;
using NLog;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// Page shown while a wireless (ANT) device is paired: it looks for that device, reads it as
    /// the pending device and moves on to the add-device wizard. A failed search can be retried.
    /// </summary>
    public class PairingViewModel : ViewModelBase
    {
        /// <summary>
        /// Autofac-generated factory: the device and its display info come from the caller.
        /// </summary>
        public delegate PairingViewModel Factory(IAntDevice device, UnitDisplayInfo unitDisplayInfo);

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IAntDevice m_device;
        private readonly UnitDisplayInfo m_unitDisplayInfo;
        private readonly IAntDeviceService m_antDeviceService;
        private readonly IDeviceService m_deviceService;
        private readonly INavigationService m_navigationService;
        private readonly PendingItem m_pendingItem;
        private TaskAdapter m_pairingTask;

        public string Title => Resources.PairYourDeviceTitle;

        public string Body => Resources.PairYourDeviceBody;

        /// <summary>
        /// Display info is optional and is not null-checked, so the graphic is null when no display
        /// info was given.
        /// </summary>
        public Uri GraphicPath => m_unitDisplayInfo?.GraphicUrl;

        /// <summary>
        /// Falls back to the model reported by the device itself when no display info was given.
        /// </summary>
        public string Model => m_unitDisplayInfo?.DeviceModel ?? m_device.Model;

        public TaskAdapter PairingTask
        {
            get { return m_pairingTask; }
            private set { Set(() => PairingTask, ref m_pairingTask, value); }
        }

        public IAsyncCommand RetryCommand { get; }

        public PairingViewModel(
            IAntDevice device,
            UnitDisplayInfo unitDisplayInfo,
            IAntDeviceService antDeviceService,
            IDeviceService deviceService,
            INavigationService navigationService,
            PendingItem pendingItem)
        {
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_unitDisplayInfo = unitDisplayInfo;
            m_antDeviceService = antDeviceService ?? throw new ArgumentNullException(nameof(antDeviceService));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_pendingItem = pendingItem ?? throw new ArgumentNullException(nameof(pendingItem));

            RetryCommand = new AsyncCommand(token => StartPairing().Completion);
            // Pairing starts as soon as the page model is made.
            StartPairing();
        }

        private TaskAdapter StartPairing()
        {
            PairingTask = new TaskAdapter(PairAsync());
            return PairingTask;
        }

        private async Task PairAsync()
        {
            // The search is for this single device only, so the array holds one id.
            var id = new AntDeviceId(m_device.UnitId, m_device.Model, m_device.AntDeviceType, m_device.MfgId);
            var found = await m_antDeviceService.FindAntDeviceAsync(new[] { id });

            if (found == null)
            {
                Logger.Info("The wireless device {0} was not found for pairing.", m_device.UnitId);
                // Throwing faults the attempt's task instead of navigating, and the resource text
                // becomes the exception message.
                throw new InvalidOperationException(Resources.PairingRequiredEnablePairing);
            }

            // The details are read again using the unit id that the search returned, not the one
            // that was passed in.
            var detailedDevice = await m_deviceService.GetAttachedDeviceAsync(found.UnitId);
            // The new device is set to always back up.
            var clientDevice = new ClientDevice(detailedDevice, new DeviceSettings { ShouldAlwaysBackup = true });
            // Set before navigating so that the wizard's steps find the device on the pending
            // item.
            m_pendingItem.Device = clientDevice;

            m_navigationService.Navigate<AddDeviceViewModel>(new NavigationArgs(clientDevice.Device));
        }
    }
}
