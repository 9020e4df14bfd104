/*
 * Drives the music-apps tab for one connected device. It loads the device's installed app items,
 * converts them through ManageAppsHelper, and exposes only the Music-type items in MusicIqItems.
 * Device calls follow one pattern: start an operation on IOperationService, then await its result
 * using the returned token. Loading starts in the constructor, again when the device is
 * reinserted, and again when the tab is selected after a load that was skipped or failed. A failed
 * load shows its dialog at once if the tab is selected; otherwise the exception stays in
 * LoadingTask until selection. Commands act through the item view models, then refresh free space
 * and the storage meter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Store.ConnectIq;
using Dorleren.Omt.Express.UI.Store.ConnectIq.Settings;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Util;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.ConnnectIq;
using Dorleren.Omt.Service.Operation.FileTransfer;
using Dorleren.Omt.Service.Subscription;
using GalaSoft.MvvmLight.Command;
using Networking.ITServices;
using Networking.ITServices.Dto.ConnectIq;
using Networking.OAuth;

namespace Dorleren.Omt.Express.UI.Media
{
    /// <summary>
    /// Each assignment to ConnectIqItems also rebuilds MusicIqItems, so list changes made by the
    /// commands flow through to the bound music list.
    /// </summary>
    public class MusicAppsTabViewModel : ConnectIqItemBase, IDisposable
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly IClientDevice m_device;
        private readonly INavigationService m_navService;
        private readonly ILinkProcess m_linkProcess;
        private readonly IOperationService m_operationService;
        private readonly System.Net.Http.HttpMessageHandler m_httpHandler;
        private readonly ISubService m_subService;
        private readonly IErrorDialogHelper m_errorDialogHelper;
        /// <summary>
        /// Passed unchanged to ManageAppsHelper.GetConnectIqItemsAsync, which builds the item view
        /// models from device items.
        /// </summary>
        private readonly Func<ClientIqItem, bool, ConnectIqItemViewModel> m_itemFactory;
        private readonly IDeviceService m_deviceService;
        private readonly IIqInstallHelper m_iqInstallHelper;
        private readonly INotificationManager m_notificationManager;
        private readonly Func<ClientIqItem, AppSettingsViewModel> m_appSettingsFactory;
        private readonly ISsoRequests _ssoRequests;
        private readonly IAppServices _appServices;
        /// <summary>
        /// Replaced on every reload; the IsSelected setter reads its completion state and
        /// InnerException to decide whether to reload or show an error.
        /// </summary>
        private TaskAdapter m_loadingTask;
        private bool m_isSelected;
        private IEnumerable<ConnectIqItemViewModel> m_connectIqItems;
        private IReadOnlyList<ConnectIqItemViewModel> m_musicIqItems;
        /// <summary>
        /// Last InternalFreeSpace read from the device, and 0 until the first drive-info query
        /// completes; install checks compare against this cached value rather than querying again.
        /// </summary>
        private long m_deviceFreeSpace;

        public string Title => Resources.MusicApps;

        /// <summary>
        /// The device's friendly name is placed into the NoMusicApps resource format.
        /// </summary>
        public string NoMusicAppsMessage => string.Format(Resources.NoMusicApps, m_device.FriendlyName);

        public IEnumerable<ConnectIqItemViewModel> ConnectIqItems
        {
            get { return m_connectIqItems; }
            // MusicIqItems is rebuilt only when the reference changes, and a null list gives a
            // null MusicIqItems. ConnectIqItems may be a lazy Where query, but ToList turns the
            // music subset into a fixed snapshot. For example, three items of which one has
            // AppType.Music give a one-element list.
            private set { if (Set(ref m_connectIqItems, value)) MusicIqItems = ConnectIqItems?.Where(x => x.IqItem.Type == AppType.Music).ToList().AsReadOnly(); }
        }

        public IReadOnlyList<ConnectIqItemViewModel> MusicIqItems
        {
            get { return m_musicIqItems; }
            set { Set(ref m_musicIqItems, value); }
        }

        public bool IsSelected
        {
            get { return m_isSelected; }
            set
            {
                // Only the change to true acts; deselecting does nothing.
                if (Set(ref m_isSelected, value) && IsSelected)
                {
                    // A completed load with a null list means LoadAppItemsAsync returned early
                    // because the device was not ready to communicate, so loading is tried again.
                    if (LoadingTask.IsSuccessfullyCompleted && ConnectIqItems == null)
                    {
                        LoadingTask = new TaskAdapter(LoadAppItemsAsync(),
                            UiConstants.MiniumExecutionTimeShort);
                    }
                    else if (LoadingTask.InnerException != null)
                    {
                        if (LoadingTask.InnerException is UnauthorizedException)
                        {
                            // The returned task isn't awaited, so the setter returns at once while
                            // the credential prompt runs on its own.
                            HandleUnauthorizedExceptionAsync(delay: true);
                        }
                        else if (LoadingTask.InnerException is ComputerTimeException)
                        {
                            HandleComputerTimeError(delay: true);
                        }
                        else
                        {
                            ShowTryAgainModalAsync(delay: true);
                        }
                    }
                }
            }
        }

        public ICommand GetMoreAppsCommand { get; }

        public IqSpaceMeterViewModel StorageView { get; }

        public AsyncCommand<ConnectIqItemViewModel> InstallCommand { get; }

        public RelayCommand<ConnectIqItemViewModel> DeleteCommand { get; }

        public AsyncCommand<ConnectIqItemViewModel> SettingsCommand { get; }

        public AsyncCommand<ConnectIqItemViewModel> RemoveFromListCommand { get; }

        public RelayCommand<ConnectIqItemViewModel> ViewAppInStoreCommand { get; }

        /// <summary>
        /// Each assignment raises a change notification, so views bound to the adapter follow the
        /// newest load.
        /// </summary>
        public TaskAdapter LoadingTask
        {
            get { return m_loadingTask; }
            private set { Set(ref m_loadingTask, value); }
        }

        /// <summary>
        /// Every dependency except ssoRequests and appServices is null-checked. Loading starts
        /// inside the constructor while IsSelected is still false. A device that isn't ready
        /// therefore yields a null list without a modal, and load errors are rethrown into
        /// LoadingTask.
        /// </summary>
        public MusicAppsTabViewModel(IClientDevice device, INavigationService navService,
                                     ILinkProcess linkProcess, IqSpaceMeterViewModel spaceMeterView,
                                     IOperationService opService, System.Net.Http.HttpMessageHandler httpHandler,
                                     ISubService subService, IErrorDialogHelper errorHelper,
                                     Func<ClientIqItem, bool, ConnectIqItemViewModel> itemFact, IDeviceService deviceService,
                                     IIqInstallHelper iqInstallHelper, INotificationManager notificationManager, Func<ClientIqItem, 
                                     AppSettingsViewModel> appSettingsFactory, ISsoRequests ssoRequests, IAppServices appServices)
        {
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_navService = navService ?? throw new ArgumentNullException(nameof(navService));
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            StorageView = spaceMeterView ?? throw new ArgumentNullException(nameof(spaceMeterView));
            m_operationService = opService ?? throw new ArgumentNullException(nameof(opService));
            m_httpHandler = httpHandler ?? throw new ArgumentNullException(nameof(httpHandler));
            m_subService = subService ?? throw new ArgumentNullException(nameof(subService));
            m_errorDialogHelper = errorHelper ?? throw new ArgumentNullException(nameof(errorHelper));
            m_itemFactory = itemFact ?? throw new ArgumentNullException(nameof(itemFact));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_iqInstallHelper = iqInstallHelper ?? throw new ArgumentNullException(nameof(iqInstallHelper));
            m_notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            m_appSettingsFactory = appSettingsFactory ?? throw new ArgumentNullException(nameof(appSettingsFactory));
            _ssoRequests = ssoRequests;
            _appServices = appServices;
            GetMoreAppsCommand = new RelayCommand(GetMoreApps);
            InstallCommand = new AsyncCommand<ConnectIqItemViewModel>(InstallItemAsync);
            DeleteCommand = new RelayCommand<ConnectIqItemViewModel>(DeleteItemAsync);
            SettingsCommand = new AsyncCommand<ConnectIqItemViewModel>(OpenSettings);
            RemoveFromListCommand = new AsyncCommand<ConnectIqItemViewModel>(RemoveItemFromListAsync);
            ViewAppInStoreCommand = new RelayCommand<ConnectIqItemViewModel>(ViewAppInStore);
            // Starts from an empty list, so MusicIqItems and the storage meter have a non-null
            // collection before the first load finishes.
            ConnectIqItems = new List<ConnectIqItemViewModel>();
            LoadingTask = new TaskAdapter(LoadAppItemsAsync(), UiConstants.MiniumExecutionTimeShort);
            // Reloads when this device is reinserted; Dispose removes this subscription.
            m_subService.Subscribe<DeviceChangedMessage>(OnDeviceChangedMessage);
        }

        public void Dispose()
        {
            m_subService.Unsubscribe<DeviceChangedMessage>(OnDeviceChangedMessage);
            LoadingTask.Exception.Observe();
        }

        /// <summary>
        /// The item view model deletes first. Only side-loaded items, and preloaded items that have
        /// a file name, are then dropped from the list; other items stay listed. Free space, the
        /// storage meter and the installed-item state are refreshed afterwards. Any failure is
        /// logged and not rethrown.
        /// </summary>
        protected override async void DeleteItemAsync(ConnectIqItemViewModel itemVm)
        {
            try
            {
                await itemVm.DeleteItemAsync();

                // A preloaded item with a null or empty FileName gives length 0 and so counts as
                // false; a name of one or more characters counts as true.
                var isDefaultInternalApp = itemVm.IqItem.IsPreLoaded && (itemVm.IqItem.FileName?.Length ?? 0) > 0;
                if (itemVm.IqItem.IsSideLoaded || isDefaultInternalApp)
                {
                    // Every entry with the deleted AppId is removed; the result is a lazy query
                    // over the previous list.
                    ConnectIqItems = ConnectIqItems.Where(x => x.IqItem.AppId != itemVm.IqItem.AppId);
                }

                await UpdateDeviceFreeSpaceAsync();
                StorageView.SetItemCollection(ConnectIqItems);
                await ManageAppsHelper.UpdateInstalledItemsAsync(itemVm, ConnectIqItems, null, null, m_device, m_operationService);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to Delete item.");
            }
        }

        /// <summary>
        /// Space and permissions are checked against the cached m_deviceFreeSpace; a failed check
        /// returns quietly with nothing installed. After installing, free space and the meter are
        /// refreshed, and preloaded items also get their installed state updated. Errors are
        /// logged, not rethrown.
        /// </summary>
        protected override async Task InstallItemAsync(ConnectIqItemViewModel itemVm, CancellationToken cancellationToken)
        {
            if (!ManageAppsHelper.CheckSpaceAndPermissions(itemVm, m_device, m_deviceFreeSpace, ConnectIqItems, m_iqInstallHelper))
            {
                return;
            }

            try
            {
                await itemVm.InstallItemAsync();
                await UpdateDeviceFreeSpaceAsync();
                StorageView.SetItemCollection(ConnectIqItems);

                if (itemVm.IqItem.IsPreLoaded)
                {
                    await ManageAppsHelper.UpdateInstalledItemsAsync(itemVm, ConnectIqItems, null, null, m_device, m_operationService);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to install item.");
            }
        }

        protected override async Task OpenSettings(ConnectIqItemViewModel itemVm, CancellationToken token)
        {
            await ManageAppsHelper.OpenSettings(itemVm, token, m_device, m_deviceService, m_navService, m_appSettingsFactory, m_notificationManager);
        }
        
        /// <summary>
        /// Only the item view model and the list change here; free space and the storage meter are
        /// not refreshed.
        /// </summary>
        protected override async Task RemoveItemFromListAsync(ConnectIqItemViewModel itemVm, CancellationToken cancellationToken)
        {
            try
            {
                await itemVm.RemoveFromListAsync();
                ConnectIqItems = ConnectIqItems.Where(x => x.IqItem.AppId != itemVm.IqItem.AppId);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Remove app from list failed");
            }
        }
        
        protected override void ViewAppInStore(ConnectIqItemViewModel itemVm)
        {
            ManageAppsHelper.ViewAppInStore(itemVm, m_linkProcess);
        }

        private async void GetMoreApps()
        {
            await ManageAppsHelper.GoToConnectIqStoreAsync(m_device, m_linkProcess, _ssoRequests);
        }

        /// <summary>
        /// Checks device readiness, then starts the free-space query and the installed-items
        /// operation so both run at once. The list is reset to empty, free space is awaited before
        /// the items, and the items are converted. The storage meter is updated last. Each catch
        /// decides by IsSelected: it handles the error now, or rethrows so LoadingTask carries it
        /// until the tab is selected.
        /// </summary>
        private async Task LoadAppItemsAsync()
        {
            if (!await CheckIfCommunicationReadyAsync())
            {
                // A null list, unlike an empty one, tells the IsSelected setter that this load
                // must be retried.
                ConnectIqItems = null;
                return;
            }

            Task updateDeviceFreeSpaceTask = UpdateDeviceFreeSpaceAsync();
            var getIqItemsRequest = new GetInstalledIqItemsRequest() { Device = m_device.Device };
            StartOperationResponse response = m_operationService.StartGetInstalledIqItems(getIqItemsRequest);
            var getInstalledTask = m_operationService.GetInstalledIqItemsResultAsync(
                new OperationRequest() { Token = response.Token });
            // Clears the previous items so stale entries aren't shown while the new ones load.
            ConnectIqItems = new List<ConnectIqItemViewModel>();

            try
            {
                // Free space is awaited first, so a drive-info failure skips item conversion and
                // reaches the same catch blocks.
                await updateDeviceFreeSpaceTask;
                ConnectIqItems = await ManageAppsHelper.GetConnectIqItemsAsync(await getInstalledTask, m_device, _appServices,
                                                                                m_itemFactory, m_httpHandler);
            }
            catch (UnauthorizedException ex)
            {
                Logger.Error(ex, "Unauthorized, Asking user to log back in");
                // When the dialog is handled here, the list stays empty and execution continues to
                // the storage meter update.
                if (IsSelected)
                {
                    HandleUnauthorizedExceptionAsync();
                }
                else
                {
                    throw;
                }
            }
            catch (ComputerTimeException ex)
            {
                Logger.Error(ex, "401 due to incorrect computer time");
                if (IsSelected)
                {
                    HandleComputerTimeError();
                }
                else
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to load Connect Iq items");
                if (IsSelected)
                {
                    ShowTryAgainModalAsync();
                }
                else
                {
                    throw;
                }
            }
            
            // Reached only when no exception was rethrown, including after a handled error, when
            // the meter gets the empty list.
            StorageView.SetItemCollection(ConnectIqItems);
        }

        /// <summary>
        /// If the device isn't ready and the tab is unselected, returns false without any UI. If
        /// the tab is selected, shows the NotConnected modal: a false result deselects the tab and
        /// returns false, while a true result lets loading proceed without checking readiness
        /// again.
        /// </summary>
        private async Task<bool> CheckIfCommunicationReadyAsync()
        {
            if (!await m_device.IsCommunicationReadyAsync(m_deviceService))
            {
                if (!IsSelected)
                {
                    return false;
                }

                if (!m_navService.ShowModal<NotConnectedViewModel>(canClose: true))
                {
                    // Setting false here triggers nothing further in the setter.
                    IsSelected = false;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// After the optional delay, asks for new OAuth credentials and starts a fresh load only if
        /// they were obtained; this reload passes no minimum execution time.
        /// </summary>
        private async Task HandleUnauthorizedExceptionAsync(bool delay = false)
        {
            if (delay)
            {
                await Task.Delay(UiConstants.MiniumExecutionTimeShort);
            }

            if (await m_errorDialogHelper.RequestNewOAuthCredentialsAsync())
            {
                LoadingTask = new TaskAdapter(LoadAppItemsAsync());
            }
        }

        /// <summary>
        /// Starts a drive-info operation and awaits its result by token, then caches
        /// InternalFreeSpace and pushes it to the storage meter. Install checks use the cached
        /// value.
        /// </summary>
        private async Task UpdateDeviceFreeSpaceAsync()
        {
            var request = new DriveInfoRequest { Device = m_device.Device };
            StartOperationResponse operationResponse = m_operationService.StartGetDriveInfo(request);
            var operationRequest = new OperationRequest { Token = operationResponse.Token };
            DriveInfoResponse response = await m_operationService.GetDriveInfoResultAsync(operationRequest);

            m_deviceFreeSpace = response.InternalFreeSpace;
            StorageView.SetActualDeviceFreeSpace(m_deviceFreeSpace);
        }

        /// <summary>
        /// Shows a server-error message with Try Again and Cancel options; a true result from
        /// ShowModal starts a new load, and anything else leaves the tab as it is.
        /// </summary>
        private async Task ShowTryAgainModalAsync(bool delay = false)
        {
            if (delay)
            {
                await Task.Delay(UiConstants.MiniumExecutionTimeShort);
            }

            MessageViewModel message = MessageViewModel.CreateMultiOptionMessage(
                Resources.ServerErrorTitle,
                Resources.ServerErrorBody,
                Resources.TryAgain,
                Resources.Cancel);

            if (m_navService.ShowModal(message, canClose: true))
            {
                LoadingTask = new TaskAdapter(LoadAppItemsAsync());
            }
        }

        /// <summary>
        /// Unlike the other error paths, no reload is started here; after the optional delay the
        /// error helper takes over.
        /// </summary>
        private async Task HandleComputerTimeError(bool delay = false)
        {
            if (delay)
            {
                await Task.Delay(UiConstants.MiniumExecutionTimeShort);
            }

            m_errorDialogHelper.HandleComputerTimeError();
        }

        /// <summary>
        /// Reacts only when an inserted device has this device's unit ID and its mount point is
        /// connected; removals and other devices are ignored. If several inserted devices match,
        /// the first is used.
        /// </summary>
        private void OnDeviceChangedMessage(DeviceChangedMessage message)
        {
            IDetailedDevice device = message.Inserted.FirstOrDefault(x => x.UnitID == m_device.UnitId);
            if (device != null && device.MountPoint.IsConnected)
            {
                LoadingTask = new TaskAdapter(LoadAppItemsAsync(), UiConstants.MiniumExecutionTimeShort);
            }
        }
    }
}
