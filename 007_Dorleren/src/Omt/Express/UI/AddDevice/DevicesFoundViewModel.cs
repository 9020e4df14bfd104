/*
 * Lists newly detected devices that are not yet in the local device repository and lets the user
 * add one of them. The constructor starts the first load through ActivateAsync, and device
 * subscription events then add or remove items while the page is active. Repository changes
 * re-sort the list. m_isActive controls whether those events and a search-again are acted on: it
 * is cleared on leaving the page or starting an add, and set again when navigation returns to this
 * instance. Adding sends ANT devices to pairing, while other devices are read and handed to the
 * add-device page through the shared pending device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Express.Handlers;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Utility;
using DeviceManagement.Ant;
using MarketSegment = Networking.Omt.Dto.UnitService.MarketSegment;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NLog;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    public class DevicesFoundViewModel : ViewModelBase, INotificationConsumer, IDisposable
    {
        private readonly IDeviceService m_deviceService;
        private readonly IAntDeviceService m_antDeviceService;
        private readonly IDeviceRepository m_deviceRepo;
        private readonly INavigationService m_navigationService;
        private readonly ISubscriptionHandler m_subscriptionHandler;
        private readonly ILinkProcess m_linkProcess;

        /// <summary>
        /// Carries the device read in OnAddDevice over to the add-device page; cleared whenever
        /// navigation lands back on this page.
        /// </summary>
        private readonly PendingDevice m_pendingDevice;
        private readonly PairingViewModel.Factory m_pairingVmFactory;
        private readonly Func<IDeviceInfo, NotConnectedViewModel> m_notConnectedVMFactory;

        /// <summary>
        /// Changed in place by AddFoundDevicesAsync and RemoveDetachedDevices, then swapped for a
        /// freshly sorted copy by RefreshNewDevices so bound views are notified.
        /// </summary>
        private List<NewDeviceItem> m_newDevices = new List<NewDeviceItem>();
        /// <summary>
        /// While false, subscription events and search-again requests do nothing; this keeps the
        /// list and navigation unchanged during an add or after leaving the page.
        /// </summary>
        private bool m_isActive;
        private TaskAdapter m_loadingTask;
        /// <summary>
        /// Checked after awaits in the subscription handler so that a disposed instance does not
        /// navigate back.
        /// </summary>
        private bool m_isDisposed;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Keep-alive timeout applied only to ANT devices in the fitness market segment.
        /// </summary>
        private static readonly TimeSpan IndexPingTimeout = TimeSpan.FromMinutes(30);

        public string HeaderText
        {
            get
            {
                // No devices gives an empty header, exactly one gives the singular text, and two
                // or more give the plural text.
                if (m_newDevices.Count == 0)
                {
                    return string.Empty;
                }
                return m_newDevices.Count > 1 ? Resources.DevicesFound : Resources.DeviceFound;
            }
        }

        public List<NewDeviceItem> NewDevices
        {
            get { return m_newDevices; }
            set
            {
                Set(() => NewDevices, ref m_newDevices, value);
                // The header depends on the item count, so it is re-raised whenever the list is
                // replaced.
                RaisePropertyChanged(() => HeaderText);
            }
        }

        public IEnumerable<NotificationFilter> NotificationFilters
        {
            get { return Enumerable.Empty<NotificationFilter>(); }
        }

        public TaskAdapter LoadingTask
        {
            get { return m_loadingTask; }
            private set { Set(() => LoadingTask, ref m_loadingTask, value); }
        }

        public RelayCommand SearchAgainCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        public AsyncCommand<NewDeviceItem> AddDeviceCommand { get; private set; }

        public RelayCommand<NewDeviceItem> DownloadLegacyCommand { get; private set; }

        public RelayCommand<NewDeviceItem> ContactUsCommand { get; private set; }

        public DevicesFoundViewModel(INavigationService navigationService,
            IDeviceService deviceService,
            IAntDeviceService antDeviceService,
            IDeviceRepository deviceRepo,
            ISubscriptionHandler subscriptionHandler,
            PendingDevice pendingDevice,
            PairingViewModel.Factory pairingVmFactory,
            ILinkProcess linkProcess,
            IEnumerable<IDeviceInfo> deviceInfos,
            Func<IDeviceInfo, NotConnectedViewModel> notConnectedVMFactory)
        {
            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }

            if (deviceRepo == null)
            {
                throw new ArgumentNullException("deviceRepo");
            }

            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }

            if (subscriptionHandler == null)
            {
                throw new ArgumentNullException("subscriptionHandler");
            }

            if (pendingDevice == null)
            {
                throw new ArgumentNullException("pendingDevice");
            }

            if (pairingVmFactory == null)
            {
                throw new ArgumentNullException("pairingVmFactory");
            }

            if (linkProcess == null)
            {
                throw new ArgumentNullException("linkProcess");
            }

            if (notConnectedVMFactory == null)
            {
                throw new ArgumentNullException("notConnectedVMFactory");
            }

            m_deviceService = deviceService;
            m_antDeviceService = antDeviceService;
            m_deviceRepo = deviceRepo;
            m_navigationService = navigationService;
            m_subscriptionHandler = subscriptionHandler;
            m_pendingDevice = pendingDevice;
            m_pairingVmFactory = pairingVmFactory;
            m_notConnectedVMFactory = notConnectedVMFactory;
            m_linkProcess = linkProcess;

            // These three subscriptions keep this instance reachable from the services until
            // Dispose removes them.
            m_deviceRepo.DevicesChanged += DeviceRepoOnDeviceChanged;
            m_subscriptionHandler.DeviceChanged += SubscriptionHandlerOnDeviceChanged;
            m_navigationService.CurrentPageChanged += NavigationServiceOnPageChanged;

            SearchAgainCommand = new RelayCommand(OnSearchAgain);
            CancelCommand = new RelayCommand(OnCancel);
            AddDeviceCommand = new AsyncCommand<NewDeviceItem>(OnAddDevice);
            DownloadLegacyCommand = new RelayCommand<NewDeviceItem>(OnDownloadLegacy);
            ContactUsCommand = new RelayCommand<NewDeviceItem>(OnContactUs);

            // ActivateAsync runs synchronously up to its first await, so m_isActive is already
            // true when the constructor returns; TaskAdapter exposes the load for binding.
            LoadingTask = new TaskAdapter(ActivateAsync(deviceInfos));
        }

        public void Dispose()
        {
            // Set first so that a handler resuming after an await sees the flag even though its
            // event is already unsubscribed.
            m_isDisposed = true;

            m_deviceRepo.DevicesChanged -= DeviceRepoOnDeviceChanged;
            m_subscriptionHandler.DeviceChanged -= SubscriptionHandlerOnDeviceChanged;
            m_navigationService.CurrentPageChanged -= NavigationServiceOnPageChanged;
        }

        private async void SubscriptionHandlerOnDeviceChanged(object sender, DeviceChangedEventArgs args)
        {
            if (!m_isActive)
            {
                return;
            }

            try
            {
                // Removals are applied before insertions, so a unit that is both removed and
                // inserted in the same event ends up listed.
                RemoveDetachedDevices(args.RemovedDevices);

                // Details for all inserted devices are fetched in parallel; any null items are
                // dropped before they are merged.
                var newDeviceItems = await Task.WhenAll(args.InsertedDevices.Select(GetDeviceItemAsync));
                await AddFoundDevicesAsync(newDeviceItems.Where(x => x != null));
            }
            catch (FaultException)
            {
                // FaultExceptions from our service typically mean the USB attach is still in 
                // process.  We don't want to bother the user with an error, we'll just do
                // an implicit search again.
                if (m_isDisposed)
                {
                    return;
                }
                OnSearchAgain();
                return;
            }

            if (m_isDisposed)
            {
                return;
            }

            // If the change left nothing to show, go back to searching; OnSearchAgain does nothing
            // when the page is inactive.
            if (NewDevices.Count == 0)
            {
                OnSearchAgain();
                return;
            }

            RefreshNewDevices();
        }

        /// <summary>
        /// Builds one list item for a device, allowing cached details. On success it prefers the
        /// detailed device from the response and falls back to the given info when the response is
        /// null. Any exception while awaiting is logged and stored in the item instead of thrown,
        /// so one failing device does not fail the whole Task.WhenAll.
        /// </summary>
        private async Task<NewDeviceItem> GetDeviceItemAsync(IDeviceInfo deviceInfo)
        {
            var request = new GetDetailedDeviceInfoRequest
            {
                DeviceInfo = deviceInfo,
                Locale = LocaleHelper.GetDorlerenLocale(),
                CacheLevel = RequestCacheLevel.AllowCache,
            };
            // The request is started outside the try; only awaiting its result is guarded.
            var details = m_deviceService.GetDeviceDetailsAsync(request);

            try
            {
                var info = await details;
                return NewDeviceItem.CreateDeviceItem(info != null ? info.Device : deviceInfo, null);
            }
            catch (Exception exception)
            {
                Logger.Error("Failed to get device details.", exception);
                return NewDeviceItem.CreateDeviceItem(deviceInfo, exception);
            }
        }

        private void DeviceRepoOnDeviceChanged(object sender, DevicesChangedEventArgs e)
        {
            RefreshNewDevices();
        }

        /// <summary>
        /// The event argument is the page that became current; when it is this instance, the
        /// pending device is cleared and event handling resumes.
        /// </summary>
        private void NavigationServiceOnPageChanged(object sender, object e)
        {
            if (e == this)
            {
                m_pendingDevice.Device = null;
                Activate();
            }
        }

        /// <summary>
        /// Initial load: activates, builds items for the devices passed to the constructor, merges
        /// them, then sorts.
        /// </summary>
        private async Task ActivateAsync(IEnumerable<IDeviceInfo> deviceInfos)
        {
            Activate();

            var newDeviceItems = await Task.WhenAll(deviceInfos.Select(GetDeviceItemAsync));
            await AddFoundDevicesAsync(newDeviceItems.Where(x => x != null));

            RefreshNewDevices();
        }

        private void Activate()
        {
            m_isActive = true;
        }

        private void Deactivate()
        {
            m_isActive = false;
        }

        private void OnSearchAgain()
        {
            if (!m_isActive)
            {
                return;
            }

            // Deactivating first makes repeated search-again calls, for example from several
            // events in a row, return early instead of going back more than once.
            Deactivate();
            m_navigationService.GoBack();
        }

        private void OnCancel()
        {
            Deactivate();
            m_navigationService.GoBackToRoot();
        }

        private void OnDownloadLegacy(NewDeviceItem newDevice)
        {
            m_linkProcess.TryStart("http://download.mapvendor.example/lmu/MapUpdater.exe");
        }

        private void OnContactUs(NewDeviceItem newDevice)
        {
            m_linkProcess.TryStart("https://www.mapvendor.example/support/");
        }

        /// <summary>
        /// Only valid items with detailed info can be added. The page is deactivated for the whole
        /// add. If the device cannot communicate and the not-connected modal returns false, the
        /// page is reactivated and nothing is added. On success it stays inactive until navigation
        /// returns here.
        /// </summary>
        private async Task OnAddDevice(NewDeviceItem deviceItem, CancellationToken token)
        {
            if (deviceItem.NewDeviceState != NewDeviceState.ValidDevice ||
                deviceItem.DetailedDeviceInfo == null)
            {
                return;
            }

            Deactivate();

            var notConnectedVM = m_notConnectedVMFactory(deviceItem.DeviceInfo);

            var communicationReady = await deviceItem.DeviceInfo.IsCommunicationReadyAsync(m_deviceService);
            if ((!communicationReady) &&
                (!m_navigationService.ShowModal(notConnectedVM, true)))
            {
                Logger.Info("Device or ANT stick not connected, aborting add device.");
                Activate();
                return;
            }

            if (deviceItem.DeviceInfo.IsAnt())
            {
                // ANT devices go to pairing (with the wireless device that answers to this unit
                // id), then the service is told to keep its connection alive.
                var antDevice = await m_antDeviceService.FindAntDeviceAsync(new[] { new AntDeviceId(deviceItem.UnitID, null, 0, 0) }, null, token);
                // The keep-alive below is sent only after this awaited pairing navigation
                // completes.
                await m_navigationService.NavigateAsync<PairingViewModel.Factory, PairingViewModel>(f => f(antDevice, null));

                var request = new DeviceServiceConfigurationRequest
                {
                    KeepAlive = true,
                };
                // Only fitness devices get the 30-minute timeout; for others the timeout stays at
                // the request's default.
                if (deviceItem.MarketSegment == MarketSegment.Fitness)
                {
                    request.KeepAliveTimeout = IndexPingTimeout;
                }
                m_antDeviceService.KeepAlive(request.KeepAlive == true, request.KeepAliveTimeout);
            }
            else
            {
                var request = new ReadDeviceRequest
                {
                    DeviceInfo = deviceItem.DeviceInfo,
                    Locale = LocaleHelper.GetDorlerenLocale(),
                };
                var response = await m_deviceService.ReadDeviceAsync(request);
                // The read result is wrapped with fresh default settings for AddDeviceViewModel to
                // pick up.
                m_pendingDevice.Device = new ClientDevice(response.Device, new DeviceSettings());
                m_navigationService.Navigate<AddDeviceViewModel>();
            }
        }

        /// <summary>
        /// Sorts by state in enum declaration order (valid devices first), then by newest
        /// connection time within a state. Assigning through the setter raises change notifications
        /// for both NewDevices and HeaderText.
        /// </summary>
        private void RefreshNewDevices()
        {
            NewDevices = m_newDevices
                .OrderBy(x => x.NewDeviceState)
                .ThenByDescending(x => x.DeviceInfo.MountPoint.ConnectionTime)
                .ToList();
        }

        /// <summary>
        /// Merges found items by unit ID. Example: the list holds A as valid, and A as invalid and
        /// B as valid are found. A is removed because its state changed, then both A and B pass the
        /// next filter, and B is dropped if the repository already has it. A found item with an
        /// unchanged state is skipped, so the existing entry stays. The filters are deferred and
        /// only run in AddRange, after the repository await.
        /// </summary>
        private async Task AddFoundDevicesAsync(IEnumerable<NewDeviceItem> foundDevices)
        {
            foundDevices = foundDevices ?? Enumerable.Empty<NewDeviceItem>();
            m_newDevices.RemoveAll(x => foundDevices.Any(y => (y.UnitID == x.UnitID) && (y.NewDeviceState != x.NewDeviceState)));
            foundDevices = foundDevices.Where(found => m_newDevices.All(x => x.UnitID != found.UnitID));

            var repoDevices = await m_deviceRepo.GetAllDevicesAsync();
            m_newDevices.AddRange(foundDevices.Where(found => repoDevices.All(x => x.UnitId != found.UnitID)));
        }

        /// <summary>
        /// A null sequence is treated as empty; items are matched by unit ID only.
        /// </summary>
        private void RemoveDetachedDevices(IEnumerable<IDeviceIdentifier> ids)
        {
            var idList = ids != null ? ids.ToList() : new List<IDeviceIdentifier>();
            m_newDevices.RemoveAll(info => idList.Any(id => id.UnitID == info.UnitID));
        }
    }
}
