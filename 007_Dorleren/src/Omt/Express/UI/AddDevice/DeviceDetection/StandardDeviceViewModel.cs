/*
 * Adds a detected standard device by reading it through the device service and handing it to the
 * add-device page. The add command first checks that the device can communicate, offering a
 * not-connected modal if it cannot. It then reads the device and stores it, with stored devices of
 * the same model, on the shared PendingItem before navigating. Unlike the marine view models, it
 * does no account registration and catches no exceptions, so failures propagate out of the command
 * after IsProcessing is reset.
 */
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.AddDevice;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Shared.Locale;
using NLog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    public class StandardDeviceViewModel : GalaSoft.MvvmLight.ViewModelBase, IDetectedItemModel
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IDeviceService m_deviceService;
        private readonly Repositories.IDeviceRepository m_deviceRepository;
        private readonly INavigationService m_navigationService;
        private readonly PendingItem m_pendingItem;
        private readonly Func<Device.DataTypes.IDeviceInfo, NotConnectedViewModel> m_notConnectedVmFactory;

        private bool m_isEnabled;
        private bool m_isProcessing;

        public IDetailedDeviceInfo Device { get; }

        public IAsyncCommand AddCommand { get; }

        public string Identifier => Device?.UnitID.ToString() ?? string.Empty;

        public bool IsEnabled
        {
            get => m_isEnabled;
            set => Set(() => IsEnabled, ref m_isEnabled, value);
        }

        public bool IsProcessing
        {
            get => m_isProcessing;
            // Protected so that subclasses overriding AddDeviceAsync can drive the busy state.
            protected set => Set(() => IsProcessing, ref m_isProcessing, value);
        }

        public StandardDeviceViewModel(
            IDetailedDeviceInfo device,
            IDeviceService deviceService,
            Repositories.IDeviceRepository deviceRepository,
            INavigationService navigationService,
            PendingItem pendingItem,
            Func<Device.DataTypes.IDeviceInfo, NotConnectedViewModel> notConnectedVmFactory)
        {
            Device = device ?? throw new ArgumentNullException(nameof(device));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_pendingItem = pendingItem ?? throw new ArgumentNullException(nameof(pendingItem));
            m_notConnectedVmFactory = notConnectedVmFactory ?? throw new ArgumentNullException(nameof(notConnectedVmFactory));

            IsEnabled = true;
            AddCommand = new AsyncCommand(AddDeviceAsync);
        }

        /// <summary>
        /// Virtual so that subclasses can replace the add flow. The token is not passed on to the
        /// service calls.
        /// </summary>
        protected virtual async Task AddDeviceAsync(CancellationToken token)
        {
            try
            {
                IsProcessing = true;

                // Built before the check, even though it is shown only when the device is not
                // ready.
                NotConnectedViewModel notConnectedVm = m_notConnectedVmFactory(Device);

                // Short-circuit: a ready device skips the modal. Otherwise the modal's result
                // decides, and false aborts before anything is read or stored.
                if (!await Device.IsCommunicationReadyAsync(m_deviceService) &&
                    !m_navigationService.ShowModal(notConnectedVm, true))
                {
                    Logger.Info("Device or ANT stick not connected, aborting add device.");
                    return;
                }

                // Reads the device using the current locale from LocaleHelper. Any exception
                // propagates and leaves PendingItem unchanged.
                ReadDeviceResponse response = await m_deviceService.ReadDeviceAsync(
                        new ReadDeviceRequest
                        {
                            DeviceInfo = Device,
                            Locale = LocaleHelper.GetDorlerenLocale()
                        }
                    );

                // Wraps the read device with settings that always back up, and stores it for the
                // add-device page.
                var vm = new ClientDevice(response.Device, new DeviceSettings { ShouldAlwaysBackup = true });
                m_pendingItem.Device = vm;
                // ConfigureAwait(true) resumes on the captured context the command ran on, so
                // PendingItem is updated and navigation happens there. The filter below keeps
                // every stored device whose Model equals the detected one.
                var devices = await m_deviceRepository.GetAllDevicesAsync().ConfigureAwait(true);

                // Filter the pending item's similar devices.
                m_pendingItem.SimilarDevices = devices.Where(i => i.Model == Device.Model).ToList();

                // Passes the device as read by the service, vm.Device, rather than the detected
                // Device info.
                m_navigationService.Navigate<AddDeviceViewModel>(new NavigationArgs(vm.Device));
            }
            finally
            {
                IsProcessing = false;
            }
        }
    }
}
