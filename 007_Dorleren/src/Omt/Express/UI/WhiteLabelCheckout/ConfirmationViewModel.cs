/*
 * Drives the confirmation screen shown after a white-label checkout, for either a device or an
 * account. Construction starts a load. For a device, the load fetches the order and the customer's
 * contact details, then either activates the content at once or polls the order every five seconds
 * until it finishes. For an account, it polls the order's chart region ids until the order reports
 * Completed. Completion sets IsOrderComplete, which re-raises notifications for the dependent
 * header, body and button texts. The install commands and OnClose end the flow by navigating to
 * the dashboard, the update wizard, the charts view or the device's purchased-content tab,
 * depending on product type, flow type and activation result.
 */
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Updates;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Shared;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Service.Utility;
using Networking.ITServices;
using Networking.ITServices.Dto;
using Networking.Omt;
using Networking.Omt.Dto.ShopService;
using Networking.OAuth;
using NLog;
using Polly;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    /// <summary>
    /// The install commands report completion with the unchanged checkout config, calling
    /// OnCompleted(_config) right before they navigate away.
    /// </summary>
    public class ConfirmationViewModel : Completable<WhiteLabelCheckoutConfig>, IModalCompletable<WhiteLabelCheckoutConfig>, ICloseableView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IDeviceRepository _deviceRepo;
        private readonly IUpdateChecker _updateChecker;
        private readonly ILinkProcess _linkProcess;
        private readonly INavigationService _navigationService;
        private readonly INotificationManager _notificationManager;
        /// <summary>
        /// Shared by both background polling loops started in LoadTask. OnClose cancels it so they
        /// stop with the view. Calls made directly from the commands use other tokens.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly WhiteLabelCheckoutConfig _config;
        private readonly ISubService _subService;
        private readonly IShopService _shopService;
        private readonly ISsoRequests _ssoRequests;
        private readonly Func<UpdateWizardRequest, Owned<UpdateIntroViewModel>> _updateIntroFactory;
        private readonly IEulaServiceAgent _eulaAgent;
        private readonly ICustomerBusinessService _customerBusinessService;
        /// <summary>
        /// Result of the no-cache update check run after a map activation. InstallNowAsync reuses
        /// it when it already lists map updates and otherwise runs the check again.
        /// </summary>
        private UpdateCheckResult? _updateCheckResult;
        /// <summary>
        /// Set only once the purchase is associated to the unit and the device updated. It decides
        /// whether ActivateContentAsync swallows or rethrows its exception, and whether
        /// InstallLaterAsync shows the activation-failure modal. Nothing resets it to false.
        /// </summary>
        private bool _wasActivationSuccessful;
        /// <summary>
        /// First sellable chart region id of the order, filled by
        /// TryGetSellableChartRegionForOrderAsync on the account path. It is null when that call
        /// fails or the order lists no ids.
        /// </summary>
        private string? _marineRegionId;
        private bool _isOrderComplete;
        /// <summary>
        /// Built only in LoadTask's polling branch and handed to the manage view by
        /// InstallLaterAsync. It stays null for orders that were already complete, failed or could
        /// not be fetched at load.
        /// </summary>
        private DeviceDashboard.DeviceManagement.UnassociatedPurchaseViewModel? _pendingItem;
        private string? _email;
        private string? _phoneNumber;
        private string? _userName;

        public ConfirmationViewModel(ActiveItem activeItem,
                                     IDeviceRepository deviceRepo,
                                     IUpdateChecker updateChecker,
                                     ILinkProcess linkProcess,
                                     INavigationService navigationService,
                                     INotificationManager notificationManager,
                                     IEulaServiceAgent eulaAgent,
                                     WhiteLabelCheckoutConfig config,
                                     ICustomerBusinessService customerBusinessService,
                                     Func<UpdateWizardRequest, Owned<UpdateIntroViewModel>> updateIntroFactory,
                                     ISubService subService,
                                     IShopService shopService,
                                     ISsoRequests ssoRequests)
        {
            //Input Validation
            if (activeItem == null)
            {
                throw new ArgumentNullException(nameof(activeItem));
            }

            // Exactly one of Device and Account may be set. Both null gives true ^ true = false,
            // and both set gives false ^ false = false, so either case throws. Later branches
            // choose their path by testing which one is non-null.
            if (!(activeItem.Device == null ^ activeItem.Account == null))
            {
                throw new ArgumentException("Either activeItem.Device or activeItem.Account must be non-null");
            }

            Device = activeItem.Device;
            Account = activeItem.Account;

            _deviceRepo = deviceRepo ?? throw new ArgumentNullException(nameof(deviceRepo));
            _updateChecker = updateChecker ?? throw new ArgumentNullException(nameof(updateChecker));
            _linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            _navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            _notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            _eulaAgent = eulaAgent ?? throw new ArgumentNullException(nameof(eulaAgent));
            _config = config ?? throw new ArgumentNullException(nameof(config));
            _updateIntroFactory = updateIntroFactory ?? throw new ArgumentNullException(nameof(updateIntroFactory));
            _subService = subService;
            _shopService = shopService;
            _ssoRequests = ssoRequests;
            _cancellationTokenSource = new CancellationTokenSource();
            _customerBusinessService = customerBusinessService;

            ViewOrderCommand = new AsyncCommand(ViewOrderAsync);
            ViewAccountCommand = new AsyncCommand(ViewAccountAsync);
            InstallNowCommand = new AsyncCommand(InstallNowAsync);
            InstallLaterCommand = new AsyncCommand(InstallLaterAsync);

            // Created last because LoadTask runs synchronously up to its first await and already
            // reads the fields and services assigned above.
            LoadingTask = new TaskAdapter(LoadTask(), UiConstants.MiniumExecutionTimeShort);
        }

        public string? OrderNumber
        {
            get { return _config.OrderId; }
        }

        public string? EmailAddress
        {
            get { return _email; }
            set
            {
                Set(ref _email, value);
            }
        }

        public string? UserName
        {
            get { return _userName; }
            set
            {
                Set(ref _userName, value);
            }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set
            {
                Set(ref _phoneNumber, value);
            }
        }

        /// <summary>
        /// With no device this is just the item name. With a device, the resource format receives
        /// the item name and the device model.
        /// </summary>
        public string PurchasedText => Device == null
                                           ? _config.PurchasableItem.DisplayName
                                           : string.Format(Resources.WlcPurchasedForYour, _config.PurchasableItem.DisplayName, Device.Model);

        /// <summary>
        /// A completed order or any chart update shows the purchased header. Only an incomplete
        /// order of another product type shows the processing header.
        /// </summary>
        public string HeaderText => IsOrderComplete
                                        ? Resources.WlcJustPurchased
                                        : _config.ProductType == ProductType.ChartUpdate
                                            ? Resources.WlcJustPurchased
                                            : Resources.WlcOrderProcessingHeader;

        /// <summary>
        /// For a device, a completed order or a chart update shows PurchasedText, otherwise the
        /// e-mail notice naming the product. For an account, the processing body shows until the
        /// order completes.
        /// </summary>
        public string BodyText
        {
            get
            {
                if (Device != null)
                {
                    return IsOrderComplete || _config.ProductType == ProductType.ChartUpdate
                               ? PurchasedText
                               : string.Format(Resources.WillReceiveEmailPurchasedList, ProductName);
                }

                return IsOrderComplete ? PurchasedText : string.Format(Resources.WlcOrderProcessingBody, ProductName);
            }
        }

        public string InstallLaterButtonText
        {
            get
            {
                // Birds-eye imagery offers the purchased list only while its order is incomplete;
                // once complete it falls to the default text. Chart updates always get the
                // activate-purchase label. Without a device, the label depends only on completion.
                if (Device != null)
                {
                    switch (_config.ProductType)
                    {
                        case ProductType.BirdsEyeImagery when !IsOrderComplete:
                            return Resources.ViewPurchasedList;
                        case ProductType.ChartUpdate:
                            return Resources.WlcActivatePurchaseButton;
                        default:
                            return string.Format(Resources.InstallLater);
                    }
                }

                return IsOrderComplete ? Resources.DownloadLater : Resources.ViewCharts;
            }
        }

        public string InstallText
        {
            get
            {
                if (Device == null)
                {
                    return Resources.DownloadNow;
                }

                // Chart updates show the unlock-code label. Other products only distinguish a
                // PurchasableItem from other item types.
                switch (_config.ProductType)
                {
                    case ProductType.ChartUpdate:
                        return Resources.GetUnlockCodes;
                    default:
                        return IsPurchasableItem ? Resources.InstallNow : Resources.Install;
                }
            }
        }

        /// <summary>
        /// Type test on the configured item, false for any other item type and for null.
        /// </summary>
        public bool IsPurchasableItem => _config.PurchasableItem is PurchasableItem;

        public bool CanInstallLater
        {
            get
            {
                // A PurchasableItem that is not a chart update can be installed later, birds-eye
                // imagery and chart updates can while the order is incomplete, and an account
                // always can. Example: a completed ChartUpdate on a device gives false here, then
                // false again below, so OnClose goes straight back to the dashboard.
                var result = _config.ProductType != ProductType.ChartUpdate &&
                             IsPurchasableItem;
                if (!result)
                {
                    result = _config.ProductType is ProductType.BirdsEyeImagery or ProductType.ChartUpdate && !IsOrderComplete;
                }

                return result || Account is not null;
            }
        }

        /// <summary>
        /// Account non-null makes this false, and the constructor forbids both being null. So it is
        /// true only on the device path when the device does not support automatic OEM updates.
        /// </summary>
        public bool CanGoToAccount => !(Device?.Capabilities.SupportsAutoOemUpdates ?? false) && Account == null;

        public string ProductName => _config.PurchasableItem.DisplayName;

        public ProductType ProductType => _config.ProductType;

        public bool IsOrderComplete
        {
            get => _isOrderComplete;
            set
            {
                // The computed properties below read IsOrderComplete, so their notifications are
                // raised on every set, even when the value is unchanged.
                Set(ref _isOrderComplete, value);

                RaisePropertyChanged(nameof(CanInstallLater));
                RaisePropertyChanged(nameof(InstallLaterButtonText));
                RaisePropertyChanged(nameof(HeaderText));
                RaisePropertyChanged(nameof(BodyText));
            }
        }

        public IClientDevice? Device { get; }

        public IAccount? Account { get; }

        public ICommand ViewOrderCommand { get; }

        public ICommand ViewAccountCommand { get; }

        public ICommand InstallNowCommand { get; }

        public ICommand InstallLaterCommand { get; }

        public TaskAdapter LoadingTask { get; }

        public bool CanClose => true;

        public event EventHandler<RequestCloseEventArgs> RequestClose
        {
            add { }
            remove { }
        }

        public void OnClose()
        {
            // Cancelled first so the polling loops stop activating content and changing state once
            // the view closes. The exit then takes the install-later path when allowed, otherwise
            // returns to the dashboard.
            _cancellationTokenSource.Cancel();
            if (CanInstallLater)
            {
                // Fire-and-forget; InstallLaterAsync makes its own calls with
                // CancellationToken.None.
                _ = InstallLaterAsync(CancellationToken.None);
            }
            else
            {
                _ = _navigationService.GoBackToDashboard();
            }
        }

        private async Task LoadTask()
        {
            if (Device != null)
            {
                // Stays null if the lookup throws. The switch below then takes the default branch,
                // and the load ends without activation or polling.
                OrderDetails? orderDetails = null;

                try
                {
                    orderDetails = await _shopService.GetOrderDetailsAsync(_config.OrderId);
                }
                catch (Exception exception)
                {
                    Logger.Warn(exception, "Failed to get WLC order status");
                }

                // Contact details are optional for this screen, so any failure here just leaves
                // EmailAddress and UserName unset.
                try
                {
                    var customer = await _customerBusinessService.GetCustomerAsync();

                    EmailAddress = customer.PrimaryEmailAddress?.EmailAddress;
                    UserName = customer.UserName;
                }
                catch
                {
                }

                switch (orderDetails?.OrderStatus)
                {
                    case OrderStatus.Pending:
                    case OrderStatus.InProcess:
                        // orderDetails is non-null here because its status matched one of the
                        // cases.
                        _pendingItem = new DeviceDashboard.DeviceManagement.UnassociatedPurchaseViewModel(_config.PurchasableItem.PartNumber, orderDetails.CustomerGuid, ProductName, true, _config.ProductType);
                        // Fire-and-forget poll that refetches the order every five seconds while
                        // the call throws or the status is Pending or InProcess. On Completed it
                        // activates content and sets IsOrderComplete. An association failure
                        // rethrown by activation makes Polly retry, fetching and activating again.
                        // Failed or any other status ends the loop quietly. LoadTask returns right
                        // after starting the poll, so LoadingTask does not wait for the order.
                        _ = Policy.Handle<Exception>()
                                  .OrResult<OrderDetails>(i => i.OrderStatus is OrderStatus.Pending or OrderStatus.InProcess)
                                  .WaitAndRetryForeverAsync(_ => TimeSpan.FromSeconds(5))
                                  .ExecuteAsync(async _ =>
                                  {
                                      orderDetails = await _shopService.GetOrderDetailsAsync(_config.OrderId);

                                      if (orderDetails.OrderStatus == OrderStatus.Completed)
                                      {
                                          await ActivateContentAsync();
                                          IsOrderComplete = true;
                                      }

                                      return orderDetails;
                                  }, _cancellationTokenSource.Token);

                        return;
                    case OrderStatus.Completed:
                        // Already complete at load, so activation runs inline. An association
                        // failure rethrown by ActivateContentAsync faults LoadingTask and leaves
                        // IsOrderComplete false.
                        await ActivateContentAsync();
                        IsOrderComplete = true;
                        return;
                    case OrderStatus.Failed:
                    default:
                        return;
                }
            }

            if (Account != null)
            {
                // Retries the region lookup every five seconds while it returns false, that is
                // until the order reports Completed. A failed lookup also returns false, so only
                // the token stops the loop earlier.
                _ = Policy.HandleResult<bool>(i => !i)
                          .WaitAndRetryForeverAsync(_ => TimeSpan.FromSeconds(5))
                          .ExecuteAsync(TryGetSellableChartRegionForOrderAsync, _cancellationTokenSource.Token);
            }
        }

        /// <summary>
        /// Associates the purchased part with the device and then updates the device through the
        /// repository. It is called only on the device path, hence Device!.
        /// </summary>
        private async Task ActivateContentAsync()
        {
            try
            {
                await _shopService.AssociatePurchaseToUnitAsync(Device!.UnitId, _config.PurchasableItem.PartNumber);
                await _deviceRepo.UpdateDeviceAsync(Device);
                // Set before the map-specific steps, so a failure in those steps counts as
                // post-activation and is not rethrown.
                _wasActivationSuccessful = true;

                // Map products, or any product bought in the map flow, also clear the pending
                // order id and fetch fresh update results for InstallNowAsync.
                if ((_config.ProductType is ProductType.MapUpdate or ProductType.WorldBasemap) ||
                    (_config.FlowType == WhiteLabelCheckoutRequest.WlcFlowType.Map))
                {
                    Device!.PendingWlcOrderId = string.Empty;

                    var updateCheckRequest = new UpdateCheckRequest(Device, RequestCacheLevel.NoCache, false); // Bypass the cache as we know we've got to check for updates.
                    _updateCheckResult = await _updateChecker.CheckForUpdatesAsync(updateCheckRequest, CancellationToken.None);
                    await _deviceRepo.UpdateDeviceAsync(Device);
                }
            }
            catch (Exception exception)
            {
                // After a successful association the error came from the update check or a device
                // update. It is logged and shown as a dashboard error banner, and the method then
                // returns normally.
                if (_wasActivationSuccessful)
                {
                    Logger.Warn(exception, "Unable to get activated updates");
                    var notification = NotificationBanner.CreateNotification(
                        NotificationType.WorkStatus,
                        NotificationDisplayType.Error,
                        Resources.ServerError,
                        "Dorleren.Omt.Express.UI.DeviceDashboard.DashboardNotifications");
                    _notificationManager.AddNotification(notification);
                }
                else
                {
                    Logger.Error(exception, $"Error associating order {OrderNumber} to unit {Device!.UnitId}.");
                    // Only MapUpdate and WorldBasemap record the order id on the device here; the
                    // map flow type alone does not.
                    if (_config.ProductType is ProductType.MapUpdate or ProductType.WorldBasemap)
                    {
                        Device.PendingWlcOrderId = OrderNumber;
                        await _deviceRepo.UpdateDeviceAsync(Device);
                    }
                }

                // An association failure is rethrown so the polling policy retries, or so
                // LoadingTask faults when it is called directly from LoadTask.
                if (!_wasActivationSuccessful)
                {
                    throw;
                }
            }
        }

        private async Task ViewOrderAsync(CancellationToken a)
        {
            // Builds the locale's orders page under the base site URL. The page is then opened
            // through the auto-login URL returned for it.
            var orderPage = new Uri(new Uri(Overrides.DorlerenBaseUrl), $"{_config.Locale}/account/orders/");
            var ssoUrl = await _ssoRequests.GetAutoLoginUrlAsync(orderPage.AbsoluteUri);

            _linkProcess.Start(ssoUrl.AbsoluteUri);
        }

        private async Task ViewAccountAsync(CancellationToken a)
        {
            // Opens the account site through the auto-login URL returned for its base address.
            var ssoUrl = await _ssoRequests.GetAutoLoginUrlAsync(Overrides.MyDorlerenBaseUrl);
            _linkProcess.Start(ssoUrl.AbsoluteUri);
        }

        private async Task InstallNowAsync(CancellationToken cancellationToken)
        {
            // Does nothing until the order is complete and the item has a part number.
            if (_config.PurchasableItem.PartNumber != null && IsOrderComplete)
            {
                if (Account != null)
                {
                    // Waits for the initial load to finish. A faulted load leads to the charts
                    // view with an error banner instead of the marine update intro.
                    await LoadingTask.Completion;

                    if (LoadingTask.IsFaulted)
                    {
                        Logger.Warn("Download Now failed.");
                        OnCompleted(_config);
                        _ = _navigationService.GoBackToDashboard();
                        _navigationService.Navigate<ChartsViewModel>();

                        var notificationError = NotificationBanner.CreateNotification(
                            NotificationType.WorkStatus,
                            NotificationDisplayType.Error,
                            Resources.ErrorDownloadingChart,
                            Account.CustomerGuid);
                        _notificationManager.AddNotification(notificationError);
                    }
                    else
                    {
                        OnCompleted(_config);
                        if (_navigationService.GoBackToDashboard() is MarineDashboardViewModel viewModel)
                        {
                            viewModel.NavigateToMarineUpdateIntroView(_marineRegionId!);
                        }
                    }
                }
                else if (Device != null)
                {
                    if ((_config.ProductType is ProductType.MapUpdate or ProductType.WorldBasemap) ||
                        (_config.FlowType == WhiteLabelCheckoutRequest.WlcFlowType.Map))
                    {
                        // A missing result, or one with no map updates, triggers a fresh no-cache
                        // check and then the install-later path. With the order complete, that
                        // path returns to the device dashboard.
                        if (_updateCheckResult == null || _updateCheckResult.MapUpdateResponse?.Updates?.Any() != true)
                        {
                            var updateCheckRequest = new UpdateCheckRequest(Device, RequestCacheLevel.NoCache, false); // Bypass the cache as we know we've got to check for updates.
                            _updateCheckResult = await _updateChecker.CheckForUpdatesAsync(updateCheckRequest, CancellationToken.None);
                            await InstallLaterAsync(cancellationToken);
                        }
                        else
                        {
                            // Only software updates that are primary firmware, critical or need a
                            // restart join the group, alongside every map update and reinstall.
                            var deviceUpdates = _updateCheckResult.SoftwareUpdateResponse.Updates.Where(x => x != null &&
                                (x.IsPrimaryFirmware || x.ChangeSeverity == SoftwareChangeSeverity.Critical || x.IsRestartRequired));

                            var mapUpdatesResponse = _updateCheckResult.MapUpdateResponse;

                            var group = UpdateGroup.CreateUpdateGroup(mapUpdatesResponse.Updates.Select(x => new MapItem(x)), deviceUpdates, null, null,
                                reinstalls: mapUpdatesResponse.Reinstalls);

                            // If the new EULAs are not accepted, nothing happens: the screen stays
                            // open and OnCompleted is not called.
                            if (_eulaAgent.AcceptNewEulas(group))
                            {
                                var request = UpdateWizardRequest.CreateMapUpdateWizardRequest(Device, group);

                                OnCompleted(_config);
                                _navigationService.Navigate(_updateIntroFactory(request));
                            }
                        }
                    }
                    else
                    {
                        // Birds-eye imagery and chart updates open the device's purchased-content
                        // tab through a published message. Other product types on this path do
                        // nothing.
                        if (_config.ProductType is ProductType.BirdsEyeImagery or ProductType.ChartUpdate)
                        {
                            var manageConfig = new ManageDeviceConfig
                            {
                                NewPartNumber = _config.PurchasableItem.PartNumber,
                                PartNumber = _config.PurchasableItem.PartNumber,
                                TabToShow = ManageTabs.PurchasedDlc
                            };

                            OnCompleted(_config);
                            _ = _navigationService.GoBackToDashboard();

                            _subService.Publish(new PurchaseAssociatedToUnitMessage(Device.UnitId, manageConfig));
                        }
                    }
                }
            }
        }

        private async Task InstallLaterAsync(CancellationToken cancellationToken)
        {
            if (Account != null)
            {
                // Fetches the region once more if polling has not set it yet. This call also
                // refreshes IsOrderComplete, which chooses the second argument below.
                if (string.IsNullOrEmpty(_marineRegionId))
                {
                    await TryGetSellableChartRegionForOrderAsync(CancellationToken.None);
                }

                OnCompleted(_config);
                if (_navigationService.GoBackToDashboard() is MarineDashboardViewModel viewModel)
                {
                    // The region is passed as the second argument only while the order is
                    // incomplete; once complete, null is passed.
                    viewModel.NavigateToChartsView(new[] { _marineRegionId! }, IsOrderComplete ? null : _marineRegionId);
                }
            }
            else if (Device != null)
            {
                if (IsOrderComplete)
                {
                    OnCompleted(_config);

                    _ = _navigationService.NavigateToDashboard(Device);

                    // A completed order whose activation failed gets an error modal over the
                    // device dashboard.
                    if (!_wasActivationSuccessful)
                    {
                        DisplayActivationFailureModal();
                    }
                }
                else if (_config.ProductType is ProductType.BirdsEyeImagery or ProductType.ChartUpdate)
                {
                    // The order is still processing, so the manage view receives _pendingItem. It
                    // is null unless the order was pending or in process at load.
                    var manageConfig = new ManageDeviceConfig
                        {
                            NewPartNumber = _config.PurchasableItem.PartNumber,
                            PartNumber = _config.PurchasableItem.PartNumber,
                            ProcessingPurchase = _pendingItem,
                            TabToShow = ManageTabs.PurchasedDlc
                        };

                    OnCompleted(_config);
                    _ = _navigationService.GoBackToDashboard();

                    _subService.Publish(new PurchaseAssociatedToUnitMessage(Device.UnitId, manageConfig));
                }
                else
                {
                    // Map products record this order as pending on the device and save it before
                    // leaving.
                    if (_config.ProductType is ProductType.MapUpdate or ProductType.WorldBasemap)
                    {
                        Device!.PendingWlcOrderId = OrderNumber;
                        await _deviceRepo.UpdateDeviceAsync(Device);
                    }

                    OnCompleted(_config);
                    _ = _navigationService.GoBackToDashboard();
                }
            }
        }

        /// <summary>
        /// Returns IsOrderComplete so it can act as the retry predicate in LoadTask, and a failed
        /// call resets the region to null and completion to false. Example: status InProcess with
        /// ids [x, y] stores x, sets IsOrderComplete to false and returns false, so polling
        /// continues.
        /// </summary>
        private async Task<bool> TryGetSellableChartRegionForOrderAsync(CancellationToken a)
        {
            try
            {
                var scrIdsForOrderResponse = await _shopService.GetScrIdsForOrderAsync(OrderNumber);
                _marineRegionId = scrIdsForOrderResponse.ScrIds.FirstOrDefault();
                IsOrderComplete = scrIdsForOrderResponse.OrderStatus == OrderStatus.Completed;
            }
            catch (Exception exception)
            {
                _marineRegionId = null;
                IsOrderComplete = false;
                Logger.Warn(exception, "Failed to get SellableChartRegionForOrder");
            }

            return IsOrderComplete;
        }

        private void DisplayActivationFailureModal()
        {
            // Single-option error modal shown after navigating to the device dashboard.
            var viewModel = MessageViewModel.CreateSingleOptionMessage(Resources.MapActivationErrorTitle, Resources.TemporaryServerErrorBody, Resources.OkButton);
            _navigationService.ShowModal(viewModel, true, ModalType.Generic);
        }
    }
}
