/*
 * Backs the device-management tab that lists a unit's purchased content. It merges content already
 * tied to the unit with shop purchases not yet tied to it into one name-sorted list. Construction
 * starts LoadAllAsync, which fetches software updates, then the associated items (safety camera
 * subscriptions, first-party DLCs and traffic subscriptions, with their download details), then
 * the unassociated purchases. It may then activate or download a part number passed in the page
 * config. Activating a purchase associates it with the unit, reloads the associated list, drops it
 * from the unassociated list and starts its download. A successful load subscribes to page
 * changes, so selecting this tab again reloads everything.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.WhiteLabelCheckout.ItemSelection;
using Dorleren.Omt.Express.UI.Sso;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Dlc.SafetyCamera;
using NuGet.Versioning;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Service.Utility;

using Networking;
using Networking.Omt;
using Networking.Omt.Dto.DlcService;
using Networking.Omt.Dto.ShopService;
using Networking.Connect.Dto.UserProfileService;
using Networking.Omt.Dto.Vouchers;

using NLog;
using Dorleren.Omt.Express.UI.Util;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    public partial class PurchasedDlcTabViewModel : ViewModelBase, IManagementTab, IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// WPF pack URIs to image resources in the application, exposed unchanged as the tab's
        /// icon, highlight icon and selected icon.
        /// </summary>
        private static readonly string TabIconPath = "pack://application:,,,/Resources/Graphics/" + "Express_Tab_Icon_Cart_Black.png";
        private static readonly string TabHighlightIconPath = "pack://application:,,,/Resources/Graphics/" + "Express_Tab_Icon_Cart_Highlight.png";
        private static readonly string TabSelectedIconPath = "pack://application:,,,/Resources/Graphics/" + "Express_Tab_Icon_Cart_Normal.png";

        private readonly IClientDevice _device;
        private readonly INavigationService _navigationService;
        private readonly INotificationManager _notificationManager;

        /// <summary>
        /// Two services share the name IDlcService, so both are fully qualified: this one supplies
        /// download details per part number, and the networking one supplies the purchase status of
        /// the unit's content.
        /// </summary>
        private readonly Dorleren.Omt.Service.Dlc.IDlcService _dlcService;
        private readonly Networking.Omt.IDlcService _networkingDlcService;
        private readonly Func<SsoConfig, ITSsoWidgetViewModel> _ssoWidgetFactory;
        /// <summary>
        /// Builds one row view model, and the slots filled depend on the kind of item: safety
        /// camera subscriptions use the first two, first-party DLCs the third, fourth and fifth,
        /// and traffic subscriptions only the third.
        /// </summary>
        private readonly Func<SafetyCameraSubscriptionDetails, SafetyCameraUpdate, ProductDetails, FirstPartyDlcDownloadDetails, IEnumerable<ISoftwareUpdate>, PurchasedDlcItemViewModel> _dlcItemFactory;
        private readonly string _locale;
        private readonly IUpdateService _updateService;

        private readonly IDeviceService _deviceService;
        /// <summary>
        /// Purchase handed over by the page config; each run of LoadUnassociatedAsync that finds an
        /// unassociated entry with its part number activates it.
        /// </summary>
        private readonly UnassociatedPurchaseViewModel _processingPurchase;
        private readonly Lazy<IShopService> _shopService;
#pragma warning disable CS0618 // Type or member is obsolete
        private readonly Networking.Omt.IVouchers _vouchers;
#pragma warning restore CS0618 // Type or member is obsolete

        private readonly UnitId _unitId;
        private readonly IAuthManager _authManager;
        private readonly CustomerGuid _customerGuid;
        private readonly ConnectAccount _connectAccount;

        /// <summary>
        /// Name-sorted union of the two lists below, rebuilt by UpdateCombinedItemsList; it stays
        /// null until one of their setters first runs, because the constructor fills their fields
        /// directly.
        /// </summary>
        private IReadOnlyList<IDlcItem> _allDlcs;
        private IReadOnlyList<PurchasedDlcItemViewModel> _purchasedDlcs;
        private IReadOnlyList<UnassociatedPurchaseViewModel> _unassociatedPurchasedProducts;
        /// <summary>
        /// True only after a failed load when no load has yet succeeded; every successful load
        /// resets it to false.
        /// </summary>
        private bool _mustRefresh;

        private DateTime _lastRefreshTime;

        private TaskAdapter _loadingTask;
        private TaskAdapter _unassociatedLoadingTask;

        /// <summary>
        /// Part number of a just-ordered product; a matching item in either list is flagged IsNew
        /// on every load.
        /// </summary>
        private readonly string _newOrderPartNumber;
        /// <summary>
        /// Part number the page was opened to install; it is set to empty once a load gets past the
        /// associated list or the purchase is activated, so reloads do not repeat the install.
        /// </summary>
        private string _partNumberToInstall;
        /// <summary>
        /// Gates both the IsNew flagging of items added since the previous load and, together with
        /// _hasFailedBefore, the error banner.
        /// </summary>
        private bool _hasSucceededBefore;
        /// <summary>
        /// Lets a failure that follows an earlier failure show a banner, while the very first
        /// failure shows none.
        /// </summary>
        private bool _hasFailedBefore;

        /// <summary>
        /// Updates passed to each first-party DLC row; if the fetch throws, the previous value is
        /// kept.
        /// </summary>
        private IList<ISoftwareUpdate> _swUpdates;

        public event Action<IManagementTab> SelectionRequested;

        public string Title => Properties.Resources.Purchased;
        public string IconPath => TabIconPath;
        public string IconHighlightPath => TabHighlightIconPath;
        public string IconSelectedPath => TabSelectedIconPath;
        public ManageTabs TabType => ManageTabs.PurchasedDlc;

        public IReadOnlyList<IDlcItem> AllDlcItems
        {
            get { return _allDlcs; }
            private set { Set(() => AllDlcItems, ref _allDlcs, value); }
        }
        public IReadOnlyList<PurchasedDlcItemViewModel> PurchasedDlcs
        {
            get { return _purchasedDlcs; }
            private set
            { 
                Set(() => PurchasedDlcs, ref _purchasedDlcs, value); 
                // Each assignment to either list rebuilds AllDlcItems, so the combined view
                // follows both.
                UpdateCombinedItemsList(); 
            }
        }
        public IReadOnlyList<UnassociatedPurchaseViewModel> UnassociatedPurchasedProducts
        {
            get { return _unassociatedPurchasedProducts; }
            private set
            { 
                Set(() => UnassociatedPurchasedProducts, ref _unassociatedPurchasedProducts, value); 
                UpdateCombinedItemsList(); 
            }
        }
        public bool MustRefresh
        {
            get { return _mustRefresh; }
            private set { Set(() => MustRefresh, ref _mustRefresh, value); }
        }
        public DateTime LastRefreshTime
        {
            get { return _lastRefreshTime; }
            set
            {
                Set(() => LastRefreshTime, ref _lastRefreshTime, value);

                // Every set schedules one extra change notification 61 seconds later on a pool
                // thread, so bindings that show this time relative to now read it again; each set
                // starts its own delay, so several can be pending.
                Task.Run(async () =>
                {
                    await Task.Delay(TimeSpan.FromSeconds(61));
                    RaisePropertyChanged(() => LastRefreshTime);
                });
            }
        }
        /// <summary>
        /// _customerGuid is readonly, so this value is fixed for the lifetime of this instance.
        /// </summary>
        public bool IsSignedIn => _customerGuid != null;
        public bool HasConnectAccount => _connectAccount != null;

        public IAsyncCommand ActivateCommand { get; }
        public IAsyncCommand RefreshCommand { get; }
        public IAsyncCommand SignInCommand { get; }
        public IAsyncCommand SignOutCommand { get; }
        public AsyncCommand<IEnumerable<string>, bool> VoucherCodeCommand { get; }

        public TaskAdapter LoadingTask
        {
            get { return _loadingTask; }
            private set { Set(() => LoadingTask, ref _loadingTask, value); }
        }

        public TaskAdapter UnassociatedLoadingTask
        {
            get { return _unassociatedLoadingTask; }
            private set { Set(() => UnassociatedLoadingTask, ref _unassociatedLoadingTask, value); }
        }

        public PurchasedDlcTabViewModel(IClientDevice device,
                                        INavigationService navigationService,
                                        INotificationManager notificationManager,

                                        Dorleren.Omt.Service.Dlc.IDlcService dlcService,
                                        Networking.Omt.IDlcService networkingDlcService,
                                        IUpdateService updateService,
                                        Func<SsoConfig, ITSsoWidgetViewModel> ssoWidgetFactory,
                                        Func<SafetyCameraSubscriptionDetails, SafetyCameraUpdate, ProductDetails, FirstPartyDlcDownloadDetails, IEnumerable<ISoftwareUpdate>, PurchasedDlcItemViewModel> dlcItemFactory,

                                        ManageDeviceConfig pageConfig,

                                        IDeviceService deviceService,
                                        IVouchers vouchers,
                                        Lazy<IShopService> shopService,

                                        UnitId unitId,
                                        IAuthManager authManager,
                                        Optional<CustomerGuid> customerGuid,
                                        Optional<ConnectAccount> connectAccount)
        {
            if (pageConfig == null)
            {
                throw new ArgumentNullException(nameof(pageConfig));
            }

            _device = device ?? throw new ArgumentNullException(nameof(device));
            _navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            _notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));

            _dlcService = dlcService ?? throw new ArgumentNullException(nameof(dlcService));
            _ssoWidgetFactory = ssoWidgetFactory ?? throw new ArgumentNullException(nameof(ssoWidgetFactory));
            _dlcItemFactory = dlcItemFactory ?? throw new ArgumentNullException(nameof(dlcItemFactory));
            _updateService = updateService ?? throw new ArgumentNullException(nameof(updateService));

            _deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            _newOrderPartNumber = pageConfig.NewPartNumber;
            _partNumberToInstall = pageConfig.PartNumber;
            _processingPurchase = pageConfig.ProcessingPurchase;
            _shopService = shopService;
            _vouchers = vouchers ?? throw new ArgumentNullException(nameof(vouchers));
            _networkingDlcService = networkingDlcService;

            _unitId = unitId;
            _authManager = authManager;
            _customerGuid = customerGuid.Value;
            _connectAccount = connectAccount.Value;

            _locale = LocaleHelper.GetDorlerenLocale();

            _mustRefresh = false;
            // Both lists start empty rather than null, so UpdateCombinedItemsList, the lookups in
            // LoadAllAsync and the appends in LoadUnassociatedAsync work before any load
            // completes.
            _unassociatedPurchasedProducts = new List<UnassociatedPurchaseViewModel>();
            _purchasedDlcs = new List<PurchasedDlcItemViewModel>();

            // Set through the property, so the first delayed change notification is already
            // scheduled here.
            LastRefreshTime = DateTime.Now;
            // The first load starts before the commands exist; any failure it rethrows ends up in
            // this TaskAdapter rather than in the constructor.
            LoadingTask = new TaskAdapter(LoadAllAsync(CancellationToken.None));
            RefreshCommand = new AsyncCommand(async (token) => await LoadAllAsync(token));
            SignInCommand = new AsyncCommand(async (token) => await SignInAsync(token));
            SignOutCommand = new AsyncCommand(async (token) => await SignOutAsync(token));
            ActivateCommand = new AsyncCommand<UnassociatedPurchaseViewModel>(async (item, token) => await ActivatePurchaseAsync(item, token));
            // The method is passed as a group, so its bool result reaches the command's caller.
            VoucherCodeCommand = new AsyncCommand<IEnumerable<string>, bool>(ValidateVoucherCodeAsync);
        }

        public void OnSelected()
        {
        }

        public void Dispose()
        {
            // Undoes the page-change subscription made at the end of a successful LoadAllAsync.
            _navigationService.CurrentPageChanged -= OnNavigationServicePageChanged;
        }

        private async Task LoadAllAsync(CancellationToken token)
        {
            try
            {
                // The delay starts before any work and is awaited only at the end of the success
                // path, so a fast load still takes at least MiniumExecutionTimeLong; a cancelled
                // token makes that await throw into the outer catch.
                var minimumDelay = Task.Delay(UiConstants.MiniumExecutionTimeLong, token);
                // Clears earlier manage-device banners, so only this load's outcome is shown.
                _notificationManager.ClearNotifications(ManageDeviceNotifications.KeyName);

                try
                {
                    var request = new SoftwareUpdateRequest
                    {
                        CacheLevel = RequestCacheLevel.AllowCache,
                        Device = _device.Device,
                        Locale = LocaleHelper.GetDorlerenLocale(),
                    };
                    // Keeps primary firmware and anything at Recommended severity or higher; a
                    // null response short-circuits the whole chain and sets _swUpdates to null.
                    this._swUpdates = (await this._updateService.GetSoftwareUpdatesAsync(request))?.Updates.Where(x => x.IsPrimaryFirmware || x.ChangeSeverity >= SoftwareChangeSeverity.Recommended).ToList();


                }
                catch (Exception ex)
                {
                    // A failed update fetch is only logged, and the associated list is still built
                    // with the previous _swUpdates.
                    Logger.Info(ex, "Failed to get sw updates");
                }

                // Failures here are not caught locally, so they end the whole load in the outer
                // catch.
                await LoadAssociatedAsync(token);

                try
                {
                    // A failure in the unassociated list only adds a warning banner; the load
                    // still counts as a success below.
                    await LoadUnassociatedAsync();
                }
                catch (Exception e)
                {
                    Logger.Warn(e, "Failed to load unassociated products");
                    var banner = NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Warning, Properties.Resources.HavingTroublePurchasedContent, ManageDeviceNotifications.KeyName);
                    _notificationManager.AddNotification(banner);
                }

                // Set only after LoadAssociatedAsync has read it, so on the first load nothing is
                // flagged new except the new-order part number.
                _hasSucceededBefore = true;
                LastRefreshTime = DateTime.Now;
                MustRefresh = false;
                await minimumDelay;
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Unable to get safety camera subscription details.");
                // Example: a failed first load shows no banner and sets MustRefresh; a second
                // failed load shows the error banner; a failure after any success shows the
                // banner, leaves MustRefresh false and keeps the lists at their last values.
                if (_hasSucceededBefore || _hasFailedBefore)
                {
                    var banner = NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Error, Properties.Resources.ServerError, ManageDeviceNotifications.KeyName);
                    _notificationManager.AddNotification(banner);
                }

                _hasFailedBefore = true;
                MustRefresh = !_hasSucceededBefore;
                // Rethrowing faults the task behind LoadingTask or the refresh command.
                throw;
            }

            // Install request from the page config: an unassociated match is activated, which
            // associates, reloads and downloads it; the field is emptied first, so the associated
            // lookup below does not pick it up again.
            var unassociated = UnassociatedPurchasedProducts.FirstOrDefault(x => x.ProductPartNumber.Equals(_partNumberToInstall));
            if (unassociated != null)
            {
                _partNumberToInstall = string.Empty;
                await ActivatePurchaseAsync(unassociated, token);
            }

            // Otherwise an associated match only starts its download.
            var associated = PurchasedDlcs.FirstOrDefault(x => x.ProductPartNumber.Equals(_partNumberToInstall));
            _partNumberToInstall = string.Empty;
            if (associated != null)
            {
                associated.DownloadAsync(token);
            }

            // Removing before adding keeps exactly one subscription, however many loads succeed.
            _navigationService.CurrentPageChanged -= OnNavigationServicePageChanged;
            _navigationService.CurrentPageChanged += OnNavigationServicePageChanged;
        }

        private async Task LoadAssociatedAsync(CancellationToken token)
        {
            // The status call takes no token; cancellation is checked only after it returns.
            DlcProductsStatusResponse response = await _networkingDlcService.GetAssociatedDlcProductsStatusAsync(_device.UnitId, _locale);
            token.ThrowIfCancellationRequested();
            var dlcDetails = response.DownloadableContents.ToList();
            var trafficSubscriptions = response.TrafficSubscriptions.ToList();
            var safetyCameraDetails = response.SafetyCamerasSubscriptions.ToList();
            // Only active safety camera subscriptions get download details; inactive ones become
            // rows with no update.
            var activeSafetyCamDetails = safetyCameraDetails.Where(x => x.Status == SubscriptionStatus.Active).ToList();
            var nonActiveSafetyCamDetails = safetyCameraDetails.Where(x => x.Status != SubscriptionStatus.Active).ToList();

            // One request covers both kinds, e.g. one active camera C plus DLCs D1 and D2 gives
            // the part numbers [C, D1, D2].
            var mapPurchaseDetailsToPartNumber = activeSafetyCamDetails.Select(x => x.ProductDetails.PartNumber).Concat(dlcDetails.Select(x => x.PartNumber)).ToList();
            // Placeholder for when nothing needs details; the lookups below run only for active
            // cameras or DLCs, and those make the list non-empty, so they always read a real
            // response.
            var productDownloadDetails = new ProductDownloadDetailsResponse(null, null);
            if (mapPurchaseDetailsToPartNumber.Any())
            {
                var downloadRequest = new ProductDownloadDetailsRequest
                {
                    Locale = _locale,
                    Device = _device.Device as IDevice,
                    PartNumbers = mapPurchaseDetailsToPartNumber
                };

#pragma warning disable CS0618 // Type or member is obsolete
                productDownloadDetails = await _dlcService.GetProductDownloadDetailsAsync(downloadRequest);
#pragma warning restore CS0618 // Type or member is obsolete

                token.ThrowIfCancellationRequested();
            }

            var safetyCamPurchaseMapping = new List<Tuple<SafetyCameraSubscriptionDetails, SafetyCameraUpdate>>(
                    nonActiveSafetyCamDetails.Select(sub => new Tuple<SafetyCameraSubscriptionDetails, SafetyCameraUpdate>(sub, null)));

            // Find the download details for each newly purchased safety camera, safety camera update if available
            foreach (SafetyCameraSubscriptionDetails sub in activeSafetyCamDetails)
            {
                // Matching ignores case by lowering both sides; the first match wins, and no match
                // leaves the update null.
                SafetyCameraUpdate update = productDownloadDetails.SafetyCameraUpdates.FirstOrDefault(x => x.PartNumber.ToLower().Equals(sub.ProductDetails.PartNumber.ToLower()));
                safetyCamPurchaseMapping.Add(new Tuple<SafetyCameraSubscriptionDetails, SafetyCameraUpdate>(sub, update));
            }

            var dlcPurchaseMapping = new List<Tuple<ProductDetails, FirstPartyDlcDownloadDetails>>();

            // Find the download details for each newly purchased dlc
            foreach (var dlc in dlcDetails)
            {
                FirstPartyDlcDownloadDetails details = productDownloadDetails.DlcUpdates.FirstOrDefault(x => x.PartNumber.ToLower().Equals(dlc.PartNumber.ToLower()));
                dlcPurchaseMapping.Add(new Tuple<ProductDetails, FirstPartyDlcDownloadDetails>(dlc, details));
            }

            //Safety Camera Subscriptions
            var safetyCameraDlcsView = safetyCamPurchaseMapping.Select(sub => _dlcItemFactory(sub.Item1, sub.Item2, null, null, null));

            //First Party DLCs
            var firstPartyDlcsView = dlcPurchaseMapping.Select(dlc => _dlcItemFactory(null, null, dlc.Item1, dlc.Item2, this._swUpdates));

            //3rd Party Traffic Subscriptions
            var trafficSubscriptionsView = trafficSubscriptions.Select(trafficSub => _dlcItemFactory(null, null, trafficSub, null, null));

            // Built in the order inactive cameras, active cameras, first-party DLCs, traffic;
            // AllDlcItems sorts by name anyway.
            var unified = safetyCameraDlcsView.Concat(firstPartyDlcsView).Concat(trafficSubscriptionsView).ToList().AsReadOnly();

            if (_hasSucceededBefore)
            {
                // Compared with the list from the previous load: with a previous list {A, B} and a
                // new one {A, B, C}, only C is flagged new.
                foreach (var item in unified.Where(item => PurchasedDlcs.All(x => x.ProductPartNumber != item.ProductPartNumber)))
                {
                    item.IsNew = true;
                }
            }

            if (!string.IsNullOrWhiteSpace(_newOrderPartNumber))
            {
                var matching = unified.FirstOrDefault(x => x.ProductPartNumber == _newOrderPartNumber);
                if (matching != null)
                {
                    matching.IsNew = true;
                }
            }

            // Replacing the whole list drops rows that are no longer returned and rebuilds
            // AllDlcItems.
            PurchasedDlcs = unified;
        }

        /// <summary>
        /// The products whose part number is the unit's; an empty unit part number matches every
        /// product.
        /// </summary>
        private static IEnumerable<ProductDetails> GetUnassociatedProductMatchingUnit(List<ProductDetails> products, string unitPartNumber) =>
            string.IsNullOrEmpty(unitPartNumber) ? products : products.Where(product => product.PartNumber == unitPartNumber);

        private async Task LoadUnassociatedAsync()
        {
            // Any failure here propagates to the warning-banner path in LoadAllAsync.
            IReadOnlyCollection<ProductDetails> response = (await _shopService.Value.GetPurchasedUnassociatedProductDetailsAsync(_locale));
            // The first pass takes only products whose part number equals the device's, so these
            // are appended, and may be activated, before the rest.
            var matchingUnits = GetUnassociatedProductMatchingUnit(response.ToList(), _device.PartNumber);

            foreach (var product in matchingUnits)
            {
                // Entries from earlier loads are kept and duplicate part numbers are skipped; each
                // append replaces the list and so rebuilds AllDlcItems once per product.
                if (UnassociatedPurchasedProducts.Any(x => x.ProductPartNumber == product.PartNumber))
                {
                    continue;
                }

                var unassociatedPurchase = new UnassociatedPurchaseViewModel(product);
                UnassociatedPurchasedProducts = UnassociatedPurchasedProducts.Concat(new[] { unassociatedPurchase }).ToList().AsReadOnly();
            }

            // Same install-request handling as in LoadAllAsync; emptying the field first keeps
            // that later check from activating it again.
            var unassociated = UnassociatedPurchasedProducts.FirstOrDefault(x => x.ProductPartNumber.Equals(_partNumberToInstall));
            if (unassociated != null)
            {
                _partNumberToInstall = string.Empty;
                await ActivatePurchaseAsync(unassociated, CancellationToken.None);
            }

            // If the install request already activated this purchase, it is gone from the list and
            // is not activated twice.
            var processingPurchaseInList = UnassociatedPurchasedProducts.FirstOrDefault(x => x.ProductPartNumber == _processingPurchase.ProductPartNumber);
            if (processingPurchaseInList != null)
            {
                await ActivatePurchaseAsync(processingPurchaseInList, CancellationToken.None);
            }

            // An empty unit part number matches every product, so the second pass appends
            // purchases whose part number differs from the device's.
            var allMatchingUnits = GetUnassociatedProductMatchingUnit(response.ToList(), string.Empty);
            foreach (var product in allMatchingUnits)
            {
                if (UnassociatedPurchasedProducts.Any(x => x.ProductPartNumber == product.PartNumber))
                {
                    continue;
                }

                var unassociatedPurchase = new UnassociatedPurchaseViewModel(product);
                UnassociatedPurchasedProducts = UnassociatedPurchasedProducts.Concat(new[] { unassociatedPurchase }).ToList().AsReadOnly();
            }

            if (_hasSucceededBefore)
            {
                foreach (var item in UnassociatedPurchasedProducts.Where(item => UnassociatedPurchasedProducts.All(x => x.ProductPartNumber != item.ProductPartNumber)))
                {
                    item.IsNew = true;
                }
            }

            // The just-ordered product is flagged new here too, independent of
            // _hasSucceededBefore.
            if (!string.IsNullOrWhiteSpace(_newOrderPartNumber))
            {
                var matching = UnassociatedPurchasedProducts.FirstOrDefault(x => x.ProductPartNumber == _newOrderPartNumber);
                if (matching != null)
                {
                    matching.IsNew = true;
                }
            }
        }

        private async Task SignInAsync(CancellationToken token)
        {
            _notificationManager.ClearNotifications(ManageDeviceNotifications.KeyName);

            // Lets the sign-in widget offer account creation.
            var state = SsoConfig.SsoState.CanCreateAccount;

            var view = _ssoWidgetFactory(new SsoConfig(state, SsoConfig.SsoClient.ExpressWlc, SsoConfig.SsoInstructions.None, 1, true, true, _unitId));
            // Only a non-null customer leads to reopening the Purchased tab; a null result leaves
            // the page as it is.
            CustomerGuid returned = _navigationService.ShowModal(view);
            if (returned != null)
            {
                var dash = _navigationService.NavigateToDashboard(_device);
                // If no dashboard is returned, no tab navigation happens.
                dash?.NavigateToManageDevice(new ManageDeviceConfig { TabToShow = ManageTabs.PurchasedDlc });
            }
        }

        private async Task SignOutAsync(CancellationToken token)
        {
            _notificationManager.ClearNotifications(ManageDeviceNotifications.KeyName);

            // Clear the Unassociated Purchases.
            UnassociatedPurchasedProducts = new List<UnassociatedPurchaseViewModel>().AsReadOnly();

            // Removes the stored authentication for both the unit and the customer before
            // reopening the tab.
            _authManager.DeleteAuth(_unitId);
            _authManager.DeleteAuth(_customerGuid);
            var dash = _navigationService.NavigateToDashboard(_device);
            dash?.NavigateToManageDevice(new ManageDeviceConfig { TabToShow = ManageTabs.PurchasedDlc });
        }

        private async Task ActivatePurchaseAsync(UnassociatedPurchaseViewModel unassociatedPurchase, CancellationToken token)
        {
            // When the device is not ready, the not-connected modal decides: a false result
            // abandons the activation, and a true result lets it go ahead anyway.
            var isCommunicationReady = await _device.IsCommunicationReadyAsync(_deviceService);
            if (!isCommunicationReady)
            {
                if (!_navigationService.ShowModal<NotConnectedViewModel>(true))
                {
                    return;
                }
            }

            PurchasedDlcItemViewModel item;
            try
            {
                _notificationManager.ClearNotifications(ManageDeviceNotifications.KeyName);
                // The server association happens first; the reload then replaces LoadingTask, so
                // the page tracks this reload before the new associated list is read.
                await _shopService.Value.AssociatePurchaseToUnitAsync(_device.UnitId, unassociatedPurchase.ProductPartNumber);
                LoadingTask = new TaskAdapter(LoadAssociatedAsync(token));
                await LoadingTask.Completion;

                // The entry is removed only after the reload succeeds, so any failure leaves the
                // purchase listed as unassociated.
                var mustRemove = new List<UnassociatedPurchaseViewModel>(UnassociatedPurchasedProducts);
                mustRemove.Remove(unassociatedPurchase);
                UnassociatedPurchasedProducts = mustRemove.AsReadOnly();
            }
            catch (Exception ex)
            {
                // A failure in associating or reloading shows the install-failed banner and is
                // rethrown to the caller, such as LoadAllAsync or the activate command.
                var notification = NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Error, Properties.Resources.InstallFailedContent, ManageDeviceNotifications.KeyName);
                _notificationManager.AddNotification(notification);
                Logger.Error($"Error associating purchase to unit {_device.Device.UnitID}. {ex}");
                throw;
            }

            // Finds the new row by part number in the reloaded list and waits for its download;
            // with no row, nothing is downloaded.
            item = PurchasedDlcs.FirstOrDefault(x => x.ProductPartNumber.Equals(unassociatedPurchase.ProductPartNumber));
            if (item != null)
            {
                await item.DownloadAsync(token);
            }
        }

        private void UpdateCombinedItemsList()
        {
            // Reads the fields, which the setters have already updated; OrderBy is stable, so
            // items with equal names keep purchased-before-unassociated order.
            AllDlcItems = _purchasedDlcs.Concat<IDlcItem>(_unassociatedPurchasedProducts).OrderBy(x => x.Name).ToList().AsReadOnly();
        }

        private async Task<bool> ValidateVoucherCodeAsync(IEnumerable<string> voucherCodes, CancellationToken token)
        {
            try
            {
                // Only the first code is checked; an empty sequence sends a request with a null
                // code.
                var request = new VoucherCodeDetailsRequest(voucherCodes.FirstOrDefault());
                var response = await _vouchers.GetVoucherCodeDetailsAsync(request);

                // A redeemed code is rejected without any navigation.
                if (response.IsRedeemed)
                {
                    return false;
                }

                if (!IsSignedIn)
                {
                    // The redeem page is opened after this whatever the sign-in outcome.
                    await SignInAsync(token);
                }

                await _navigationService.NavigateAsync<RedeemProductViewModel.Factory, RedeemProductViewModel>(f => f(response));

                // True only when the redeem page was reached; any exception, including one from
                // sign-in or navigation, is logged and yields false.
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to get details for voucher code.");
                return false;
            }
        }

        private void OnNavigationServicePageChanged(object sender, object e)
        {
            // Reloads only when the new page is the manage-device page with this tab selected;
            // pages of any other type give null and are ignored.
            if ((e as ManageDeviceViewModel)?.SelectedTab == this)
            {
                LoadingTask = new TaskAdapter(LoadAllAsync(CancellationToken.None));
            }
        }
    }
}
