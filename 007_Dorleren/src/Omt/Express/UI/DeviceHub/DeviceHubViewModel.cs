/*
 * Builds and maintains the device hub's tile list. The list is filled with device tiles from the
 * device repository, account tiles from the account service, and tiles for connected updatable SD
 * cards. Device and account tiles are resolved from their own Autofac lifetime scope, and the
 * scope is recorded so that removing the tile disposes it. SD card tiles have no scope and are
 * disposed directly. Repository, account and navigation events edit the list under a shared async
 * lock. Every change to HubItems happens under m_hubItemsLock, which WPF also uses to read the
 * collection across threads. Loading starts in the constructor, and its failure banner waits until
 * the view has signalled it is loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.Help;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Subscription;
using Autofac;
using Autofac.Features.OwnedInstances;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Repositories;
using Nito.AsyncEx;
using NLog;
using Dorleren.Omt.Service;
using Services.Analytics;

namespace Dorleren.Omt.Express.UI.DeviceHub
{
    public class DeviceHubViewModel : ViewModelBase, IDisposable, INotificationConsumer, ICloseable
    {
        public ObservableCollection<IHubItem> HubItems { get; }

        public RelayCommand LoadedCommand { get; }

        public TaskAdapter LoadingTask
        {
            get => m_loadingTask;
            private set => Set(() => LoadingTask, ref m_loadingTask, value);
        }

        /// <summary>
        /// A new filter array is built on each read. It accepts the hub's own notifications and
        /// those tagged with the vessel-name editor's key.
        /// </summary>
        public IEnumerable<NotificationFilter> NotificationFilters => new[]
        {
            NotificationFilter.CreateFilter(DeviceHubNotifications),
            NotificationFilter.CreateFilter("Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement.EditVesselNameViewModel")
        };

        public RelayCommand AddADeviceCommand { get; }

        public event EventHandler<RequestCloseEventArgs> RequestClose;

        public const string DeviceHubNotifications = "Dorleren.Omt.Express.UI.DeviceHub.DeviceHubNotifications";

        /// <summary>
        /// Completed by LoadedCommand; a failed load waits on it before posting its retry banner.
        /// </summary>
        private readonly TaskCompletionSource<bool> m_windowLoaded = new TaskCompletionSource<bool>();
        /// <summary>
        /// Only device and account tiles get an entry; SD card tiles are never in this map.
        /// </summary>
        private readonly Dictionary<IHubItem, ILifetimeScope> m_hubItemScopes = new Dictionary<IHubItem, ILifetimeScope>();
        private readonly object m_hubItemsLock = new object();
        private readonly IDeviceRepository m_deviceRepository;
        private readonly INavigationService m_navigationService;
        private readonly ActiveItem m_activeItem;
        private readonly PendingItem m_pendingItem;
        private readonly INotificationManager m_notificationManager;
        private readonly IAccountService m_accountService;
        private readonly ISubService m_subService;
        private readonly ILinkProcess m_linkProcess;
        private readonly IAnalyticsProvider _analytics;
        private readonly ILifetimeScope m_scope;
        /// <summary>
        /// Static, so every DeviceHubViewModel instance serializes its handlers and loads through
        /// this one lock.
        /// </summary>
        private static readonly AsyncLock m_lock = new AsyncLock();
        private TaskAdapter m_loadingTask;

        private readonly DeviceDetectionViewModel.Factory m_detectionVMFactory;
        private readonly UpdatableSdCardRepo m_updatableSdCardRepo;
        private readonly UpdatableSdCardHubItemViewModel.Factory m_updatableSdCardHubItemFactory;

        public DeviceHubViewModel( 
            INavigationService navigationService,
            IDeviceRepository deviceRepository,
            ActiveItem activeItem,
            PendingItem pendingItem,
            INotificationManager notificationManager,
            IAccountService accountService,
            ISubService subService,
            ILinkProcess linkProcess,
            IAnalyticsProvider analytics,
            ILifetimeScope scope,
            AddDevice.DeviceDetection.DeviceDetectionViewModel.Factory detectionVMFactory,
            UpdatableSdCardRepo updatableSdCardRepo,
            UpdatableSdCardHubItemViewModel.Factory updatableSdCardHubItemFactory)
        {
            m_deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_activeItem = activeItem ?? throw new ArgumentNullException(nameof(activeItem));
            m_pendingItem = pendingItem ?? throw new ArgumentNullException(nameof(pendingItem));
            m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            m_accountService = accountService ?? throw new ArgumentNullException(nameof(accountService));
            m_subService = subService ?? throw new ArgumentNullException(nameof(subService));
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            m_detectionVMFactory = detectionVMFactory ?? throw new ArgumentNullException(nameof(detectionVMFactory));
            _analytics = analytics;
            m_scope = scope;
            m_updatableSdCardRepo = updatableSdCardRepo;
            m_updatableSdCardHubItemFactory = updatableSdCardHubItemFactory;

            HubItems = new ObservableCollection<IHubItem>();
            // With this registration, WPF takes m_hubItemsLock when it reads HubItems, so writers
            // on other threads must hold the same lock.
            BindingOperations.EnableCollectionSynchronization(HubItems, m_hubItemsLock);

            // Loading starts after HubItems is assigned, so it may complete synchronously.
            LoadingTask = new TaskAdapter(LoadHubAsync());

            AddADeviceCommand = new RelayCommand(AddADevice);
            m_deviceRepository.DevicesChanged += DeviceRepositoryOnDevicesChanged;
            m_navigationService.CurrentPageChanged += NavigationServiceOnCurrentPageChanged;
            m_subService.Subscribe<AccountAddedMessage>(OnAccountAddedMessage);
            m_subService.Subscribe<AccountRemovedMessage>(OnAccountRemovedMessage);
            // TrySetResult makes repeated Loaded invocations harmless, since the task can complete
            // only once.
            LoadedCommand = new RelayCommand(() => m_windowLoaded.TrySetResult(true));
            updatableSdCardRepo.UpdatableSdCardConnected += UpdatableSdCardRepo_UpdatableSdCardConnected;
            updatableSdCardRepo.UpdatableSdCardDisconnected += UpdatableSdCardRepo_UpdatableSdCardDisconnected;
        }

        /// <summary>
        /// Releases the collection registration, the event handlers and the message subscriptions
        /// made in the constructor.
        /// </summary>
        public void Dispose()
        {
            BindingOperations.DisableCollectionSynchronization(HubItems);
            m_deviceRepository.DevicesChanged -= DeviceRepositoryOnDevicesChanged;
            m_navigationService.CurrentPageChanged -= NavigationServiceOnCurrentPageChanged;
            m_subService.Unsubscribe<AccountAddedMessage>(OnAccountAddedMessage);
            m_subService.Unsubscribe<AccountRemovedMessage>(OnAccountRemovedMessage);
        }

        /// <summary>
        /// For each new device, any tile with the same UnitId is replaced: its scope is disposed
        /// and a fresh tile is built. SingleOrDefault relies on there being at most one tile per
        /// UnitId.
        /// </summary>
        private async void DeviceRepositoryOnDevicesChanged(object sender, DevicesChangedEventArgs args)
        {
            using (await m_lock.LockAsync())
            {
                foreach (var device in args.NewDevices)
                {
                    var old = HubItems.OfType<DeviceHubItemViewModel>()
                                      .SingleOrDefault(i => i.Device.UnitId == device.UnitId);

                    if (old is not null)
                    {
                        RemoveHubItem(old);
                    }

                    AddDeviceHubItem(device);
                }

                // An unknown UnitId yields null, which is skipped.
                foreach (var device in args.RemovedDevices)
                {
                    var target = HubItems.OfType<DeviceHubItemViewModel>()
                                      .SingleOrDefault(i => i.Device.UnitId == device.UnitId);

                    if (target is not null)
                    {
                        RemoveHubItem(target);
                    }
                }
            }
        }
        
        /// <summary>
        /// An added account replaces any account tile with the same CustomerGuid. As a result,
        /// re-adding an account yields a fresh tile and scope rather than a duplicate.
        /// </summary>
        private async void OnAccountAddedMessage(AccountAddedMessage message)
        {
            using (await m_lock.LockAsync())
            {
                var old = HubItems.OfType<MarineHubItemViewModel>()
                                  .FirstOrDefault(i => i.Account.CustomerGuid == message.Account.CustomerGuid);

                if (old != null)
                {
                    RemoveHubItem(old);
                }

                AddAccountHubItem(message.Account);
            }
        }

        /// <summary>
        /// An unknown CustomerGuid matches nothing, and the message is then ignored.
        /// </summary>
        private async void OnAccountRemovedMessage(AccountRemovedMessage message)
        {
            using (await m_lock.LockAsync())
            {
                var target = HubItems.OfType<MarineHubItemViewModel>()
                                     .FirstOrDefault(i => i.Account.CustomerGuid == message.CustomerGuid);

                if (target != null)
                {
                    RemoveHubItem(target);
                }
            }
        }

        /// <summary>
        /// While the welcome setting stays on, a welcome banner is added on every page change.
        /// AddADevice turns that setting off.
        /// </summary>
        private async void NavigationServiceOnCurrentPageChanged(object sender, object e)
        {
            using (await m_lock.LockAsync())
            {
                if (Properties.Settings.Default.WelcomeBannerVisible)
                {
                    var link = new NotificationLink(Properties.Resources.WelcomeBannerLink, () =>
                    {
                        m_navigationService.ShowWindow<MainHelpViewModel>();
                    });
                    var notification = NotificationBanner.CreateNotification(NotificationType.Introduction,
                                                                             NotificationDisplayType.Info,
                                                                             Properties.Resources.WelcomeBanner,
                                                                             DeviceHubNotifications,
                                                                             link,
                                                                             NotificationPriorityLevel.Normal);
                    m_notificationManager.AddNotification(notification);
                }

                // When the page that became current is this hub, the active and pending items are
                // reset and the vessel-name editor's notifications are cleared.
                if (e == this)
                {
                    m_activeItem.Reset();
                    m_pendingItem.Reset();
                    m_notificationManager.ClearNotifications("Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement.EditVesselNameViewModel");
                }
            }
        }

        /// <summary>
        /// Runs at construction and from the retry link. It clears the hub's notifications, empties
        /// the list, reloads it, and then posts the privacy and failure banners. The shared lock is
        /// held throughout, including while waiting for the window to load, so other handlers queue
        /// behind it.
        /// </summary>
        private async Task LoadHubAsync()
        {
            using (await m_lock.LockAsync())
            {
                m_notificationManager.ClearNotifications(DeviceHubNotifications);
                // ToList takes a copy, so items can be removed from HubItems while iterating.
                foreach (var item in HubItems.ToList())
                {
                    // Scoped tiles go through RemoveHubItem, which disposes their scope. SD card
                    // tiles have no scope entry and are disposed directly instead.
                    if (m_hubItemScopes.ContainsKey(item))
                    {
                        RemoveHubItem(item);
                    }
                    else
                    {
                        lock (m_hubItemsLock)
                        {
                            HubItems.Remove(item);
                        }
                        (item as IDisposable)?.Dispose();
                    }
                }
                var adapter = new TaskAdapter(LoadHubItemsAsync());

                await adapter.Completion;

                // The privacy banner is shown only if at least one tile loaded, but the seen flag
                // is saved either way. So a first load with zero tiles never shows the banner
                // later.
                if (!Properties.Settings.Default.HasSeenPrivacyUpdate)
                {
                    if (HubItems.Count > 0)
                    {
                        var link = new NotificationLink(Properties.Resources.DataCollectionPopupLink, () =>
                        {
                            m_linkProcess.TryStart($"https://www.vendor.example/{System.Globalization.CultureInfo.CurrentCulture.Name}/privacy/global/policy/");
                        });
                        var notification = NotificationBanner.CreateNotification(NotificationType.WorkStatus,
                                                                                 NotificationDisplayType.Info,
                                                                                 Properties.Resources.PrivacyUpdated,
                                                                                 DeviceHubNotifications,
                                                                                 link,
                                                                                 NotificationPriorityLevel.Normal);
                        m_notificationManager.AddNotification(notification);
                    }

                    Properties.Settings.Default.HasSeenPrivacyUpdate = true;
                    Properties.Settings.Default.Save();
                }

                // The failure banner is persistent and high priority, and its retry link re-runs
                // this whole method, including the clear-out above.
                if (adapter.IsFaulted)
                {
                    Logger.Error("Failed to load hub.");
                    await m_windowLoaded.Task;

                    var link = new NotificationLink(Properties.Resources.Retry, async () =>
                    {
                        await LoadHubAsync();
                    });
                    var notification = NotificationBanner.CreatePersistentNotification(NotificationType.WorkStatus,
                                                                                 NotificationDisplayType.Error,
                                                                                 Properties.Resources.FailedHubItemLoadBanner,
                                                                                 DeviceHubNotifications,
                                                                                 link,
                                                                                 NotificationPriorityLevel.High);
                    m_notificationManager.AddNotification(notification);
                }
            }
        }

        /// <summary>
        /// Adds tiles in a fixed order: devices, then accounts, then connected SD cards.
        /// </summary>
        private async Task LoadHubItemsAsync()
        {
            var index = 0;
            var analyticsData = new Dictionary<string, string>();
            var devices = (await m_deviceRepository.GetAllDevicesAsync()).ToList();
            foreach (var device in devices.ToList())
            {
                AddDeviceHubItem(device);
                // Analytics keys are consecutive indices; for example, two devices give keys "0"
                // and "1", each holding "Model | firmware".
                analyticsData[index++.ToString()] = device.Model + " | " + device.DisplayFirmwareVersion;
            }
            _analytics.TrackEvent("DeviceHubLoaded", analyticsData);

            // A null account list is treated as empty.
            var accounts = await m_accountService.GetAllAccountsAsync() ?? new List<IAccount>();
            foreach (var account in accounts)
            {
                AddAccountHubItem(account);
            }

            foreach (var updatableSdCard in m_updatableSdCardRepo.GetConnectedDevices())
            {
                lock (m_hubItemsLock)
                {
                    HubItems.Add(m_updatableSdCardHubItemFactory(updatableSdCard));
                }
            }
        }

        /// <summary>
        /// These handlers take only the collection lock, not the async lock, so they can run during
        /// a load or another handler.
        /// </summary>
        private void UpdatableSdCardRepo_UpdatableSdCardConnected(UpdatableSdCard updatableSdCard)
        {
            lock (m_hubItemsLock)
            {
                HubItems.Add(m_updatableSdCardHubItemFactory(updatableSdCard));
            }
        }

        private void UpdatableSdCardRepo_UpdatableSdCardDisconnected(UpdatableSdCard updatableSdCard)
        {
            lock (m_hubItemsLock)
            {
                // The tile is matched by comparing its ItemId with the card id's string form. An
                // unmatched card leaves the list unchanged.
                var sdCard = HubItems.OfType<UpdatableSdCardHubItemViewModel>()
                                     .SingleOrDefault(i => i.ItemId == updatableSdCard.CardId.ToString());
                if (sdCard is not null)
                {
                    HubItems.Remove(sdCard);
                    sdCard.Dispose();
                }
            }
        }

        /// <summary>
        /// Each device gets its own child scope, and the view model factory is resolved from that
        /// scope. Because of that, the tile's dependencies come from it, and disposing the scope in
        /// RemoveHubItem releases them.
        /// </summary>
        private void AddDeviceHubItem(IClientDevice device)
        {
            var scope = m_scope.BeginDeviceScope(device.Device);

            var hubItem = scope.Resolve<Func<IClientDevice, DeviceHubItemViewModel>>()(device);
            m_hubItemScopes[hubItem] = scope;
            lock (m_hubItemsLock)
            {
                HubItems.Add(hubItem);
            }
        }

        /// <summary>
        /// Account tiles follow the same pattern as device tiles, resolved from an account scope.
        /// </summary>
        private void AddAccountHubItem(IAccount account)
        {
            var scope = m_scope.BeginAccountScope(account);

            var hubItem = scope.Resolve<MarineHubItemViewModel>();
            m_hubItemScopes[hubItem] = scope;
            lock (m_hubItemsLock)
            {
                HubItems.Add(hubItem);
            }
        }

        /// <summary>
        /// The item must have a scope entry, or the indexer throws. The map itself is touched
        /// outside the collection lock; every caller shown holds the async lock.
        /// </summary>
        private void RemoveHubItem(IHubItem hubItem)
        {
            lock (m_hubItemsLock)
            {
                HubItems.Remove(hubItem);
            }

            m_hubItemScopes[hubItem].Dispose();
            m_hubItemScopes.Remove(hubItem);
        }

        /// <summary>
        /// Adding a device turns off the welcome banner for good by saving the setting, and then
        /// navigates to standard device detection.
        /// </summary>
        private void AddADevice()
        {
            if (Properties.Settings.Default.WelcomeBannerVisible)
            {
                Properties.Settings.Default.WelcomeBannerVisible = false;
                Properties.Settings.Default.Save();
            }

            var detectionVM = m_detectionVMFactory.CreateStandardViewModel();
            m_navigationService.Navigate(detectionVM);
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}
