/*
 * Lists map update products for one device with their prices, and lets the user buy one, activate
 * one, apply discount codes, sign in or sign out. The constructor starts
 * LoadInitialPricingDetailsAsync. That method launches GetProductsAsync into _getProductsAsync,
 * checks a signed-in customer's partner status, then runs GetPricingCommand. Pricing first waits
 * on that shared task, then GetPricedMapsAsync prices each product held in _products and refills
 * _purchasableMapUpdates, which the view reads through a read-only wrapper. The customer GUID is a
 * readonly field, so signing in or out goes to the dashboard and builds this screen again through
 * its Factory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Sso;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Utility;
using Dorleren.Omt.Service.WhiteLabelCheckout;
using Networking;
using Networking.ITServices;
using Networking.ITServices.Dto;
using Networking.Omt;
using Networking.Omt.Dto.Common;
using Networking.Omt.Dto.ShopService;
using Networking.Omt.Dto.UnitService;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NLog;
using ProductDetails = Networking.Omt.Dto.ShopService.ProductDetails;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public class MapUpdateOptionsViewModel : ViewModelBase, INotificationConsumer, INavigateAware
    {
        /// <summary>
        /// Channel key for the pricing warning banner. NotificationFilters subscribes to it, and
        /// GetPricedMapsAsync clears it before each pass, so a new pass replaces any earlier
        /// banner.
        /// </summary>
        private const string PricingNotifications = "Dorleren.Omt.Express.UI.WhiteLabelCheckout.MapUpdateOptionsViewModel.PricingNotifications";
        private const string ConditionsOfUseUrl = "https://static.mapvendor.example/pdfs/legal/Web_order_statement.pdf";
        private const string LifetimeConditionsOfUseUrl = "https://www.mapvendor.example/en-US/legal/lmdisclaimer";

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IClientDevice _clientDevice;
        private readonly INavigationService _navigationService;
        private readonly ILinkProcess _linkProcess;
        private readonly ICountry _country;
        /// <summary>
        /// Filled once with ToList, so the caller's sequence is read only once. The same list is
        /// handed back to Factory when sign-in or sign-out rebuilds the screen.
        /// </summary>
        private readonly List<string> _partNumbers;
        private readonly INotificationManager _notificationManager;
        private readonly IUpdateChecker _updateChecker;
        private readonly Func<SsoConfig, ITSsoWidgetViewModel> _ssoWidgetFactory;
        private readonly IUnitService _unitService;
        private readonly ExpiredPartnerAccountViewModel.Factory _expiredAccountFactory;
        /// <summary>
        /// The shop service is created on the first .Value access, which happens first in
        /// GetProductsAsync.
        /// </summary>
        private readonly Lazy<IShopService> _shopService;
        /// <summary>
        /// Product details keyed by part number. Only lookups that did not fault and returned
        /// non-null go in, and GetPricedMapsAsync prices exactly these keys.
        /// </summary>
        private readonly Dictionary<string, ProductDetails> _products;
        /// <summary>
        /// The list bound to the view. It is refilled only when a pricing pass prices at least one
        /// item, and part numbers that fail to reprice keep their old item from here.
        /// </summary>
        private readonly ObservableCollection<PurchasableItem> _purchasableMapUpdates;
        private readonly IAuthManager _authManager;
        /// <summary>
        /// Null means signed out. Purchase and activate then go through SignInAsync, and sign-out
        /// does nothing.
        /// </summary>
        private readonly CustomerGuid _customerGuid;
        private readonly UnitId _unitId;
        private readonly Func<WhiteLabelCheckoutRequest, WhiteLabelCheckoutWizardViewModel> _wlcWizardFactory;
        private readonly Func<CustomerGuid, ICustomerBusinessService> _customerBusinessServiceFactory;
        /// <summary>
        /// The product lookup currently in progress. LoadPricingDetailsAsync awaits it, so prices
        /// are never requested before _products is filled.
        /// </summary>
        private Task _getProductsAsync;
        /// <summary>
        /// The last discount codes that produced pricing. This stays null until
        /// ValidateDiscountCodesAsync succeeds, and it goes into each checkout request.
        /// </summary>
        private IEnumerable<string> _discountCodes;
        /// <summary>
        /// Set when any product-detail lookup threw. GetPricedMapsAsync reads it to show the
        /// warning banner even when every price request succeeded.
        /// </summary>
        private bool _partialProductFailure;

        public delegate MapUpdateOptionsViewModel Factory(ICountry country, IEnumerable<string> partNumbers);

        public bool CanGoBack => true;
        public bool CanGoBackToRoot => true;
        public ICommand ConditionsOfUseCommand { get; }
        public ICommand LifetimeConditionsOfUseCommand { get; }
        public bool IsUnitedStatesLocale => _country.IsUnitedStatesLocale;
        public ReadOnlyObservableCollection<PurchasableItem> PurchasableMapUpdates { get; }
        /// <summary>
        /// Mirrors DiscountCodeCommand.IsExecuting. The constructor forwards the command's
        /// PropertyChanged so bindings to this property refresh.
        /// </summary>
        public bool IsChangingDiscountCode => DiscountCodeCommand.IsExecuting;
        /// <summary>
        /// True only when the device capabilities report no support for auto OEM updates.
        /// </summary>
        public bool SupportsLMUAndDiscountCodes => !_clientDevice.Capabilities.SupportsAutoOemUpdates;
        public bool IsSignedIn => _customerGuid != null;
        public IAsyncCommand PurchaseMapUpdateCommand { get; }
        public IAsyncCommand ActivateMapCommand { get; }
        public IAsyncCommand SignInCommand { get; }
        public IAsyncCommand SignOutCommand { get; }
        public IAsyncCommand GetPricingCommand { get; }
        public AsyncCommand<IEnumerable<string>, bool> DiscountCodeCommand { get; }
        public IEnumerable<NotificationFilter> NotificationFilters =>
            new[] {NotificationFilter.CreateFilter(PricingNotifications)};
        /// <summary>
        /// The empty add and remove accessors discard every handler, so subscribers are never
        /// called.
        /// </summary>
        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged { add { } remove { } }

        public MapUpdateOptionsViewModel(IClientDevice clientDevice,
                                         UnitId unitId,
                                         ILinkProcess linkProcess,
                                         INavigationService navigationService,
                                         ICountry country,
                                         IEnumerable<string> partNumbers,
                                         INotificationManager notificationManager,
                                         IUpdateChecker updateChecker,
                                         Func<CustomerGuid, ICustomerBusinessService> customerBusinessServiceFactory,
                                         Func<WhiteLabelCheckoutRequest, WhiteLabelCheckoutWizardViewModel> wlcWizardFactory,
                                         Func<SsoConfig, ITSsoWidgetViewModel> ssoWidgetFactory,
                                         IUnitService unitService,
                                         ExpiredPartnerAccountViewModel.Factory expiredAccountFactory,
                                         Lazy<IShopService> shopService,
                                         IAuthManager authManager,
                                         Optional<CustomerGuid> customerGuid)
        {
            // Checked before any field is set, because ToList below would throw on null anyway.
            if (partNumbers == null)
            {
                throw new ArgumentNullException(nameof(partNumbers));
            }

            _unitId = unitId;
            _linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            _navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            _notificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            _updateChecker = updateChecker ?? throw new ArgumentNullException(nameof(updateChecker));
            _clientDevice = clientDevice ?? throw new ArgumentNullException(nameof(clientDevice));
            _ssoWidgetFactory = ssoWidgetFactory ?? throw new ArgumentNullException(nameof(ssoWidgetFactory));
            _country = country ?? throw new ArgumentNullException(nameof(country));
            _unitService = unitService ?? throw new ArgumentNullException(nameof(unitService));
            _wlcWizardFactory = wlcWizardFactory;
            _expiredAccountFactory = expiredAccountFactory;
            _shopService = shopService;
            _authManager = authManager;
            // Whatever Value yields is stored as is. IsSignedIn and the null checks in the
            // commands treat null as signed out.
            _customerGuid = customerGuid.Value;
            _customerBusinessServiceFactory = customerBusinessServiceFactory;

            _partNumbers = partNumbers.ToList();
            _purchasableMapUpdates = new ObservableCollection<PurchasableItem>();
            PurchasableMapUpdates = new ReadOnlyObservableCollection<PurchasableItem>(_purchasableMapUpdates);
            _products = new Dictionary<string, ProductDetails>();
            // Both GetPricingCommand and SignOutCommand must exist before the initial load starts.
            // That load runs synchronously up to its first await that is not complete, and can
            // call either command.
            GetPricingCommand = new AsyncCommand(LoadPricingDetailsAsync);
            SignOutCommand = new AsyncCommand(SignOutAsync);
            // Started without being awaited, so the constructor returns while products and pricing
            // load.
            _ = LoadInitialPricingDetailsAsync();
            ConditionsOfUseCommand = new RelayCommand(() => _linkProcess.Start(ConditionsOfUseUrl, null));
            LifetimeConditionsOfUseCommand = new RelayCommand(() => _linkProcess.Start(LifetimeConditionsOfUseUrl, null));
            PurchaseMapUpdateCommand = new AsyncCommand<PurchasableItem>(PurchaseMapUpdateAsync);
            ActivateMapCommand = new AsyncCommand<PurchasableItem>(ActivateNowAsync);
            SignInCommand = new AsyncCommand(SignInAsync);
            DiscountCodeCommand = new AsyncCommand<IEnumerable<string>, bool>(ValidateDiscountCodesAsync);
            // Any property change on the command raises IsChangingDiscountCode, so the view sees
            // IsExecuting flip.
            DiscountCodeCommand.PropertyChanged += (o, e) => RaisePropertyChanged(() => IsChangingDiscountCode);
        }

        /// <summary>
        /// Returns true in every case, allowing each navigation away from this screen.
        /// </summary>
        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            return true;
        }

        /// <summary>
        /// A signed-out user is only sent to sign in, and the purchase is not resumed afterwards.
        /// Sign-in rebuilds the screen, so the user picks the item again.
        /// </summary>
        private async Task PurchaseMapUpdateAsync(PurchasableItem mapUpdate, CancellationToken token)
        {
            if (_customerGuid == null)
            {
                await SignInAsync(token);
                return;
            }

            // Outside the US locale, the trading-terms modal must return true. Declining ends the
            // purchase without opening checkout.
            if (!IsUnitedStatesLocale && !_navigationService.ShowModal<TradingTermsViewModel>())
            {
                return;
            }

            // The request carries the last validated discount codes, or null if none were
            // accepted.
            WhiteLabelCheckoutRequest request = new WhiteLabelCheckoutRequest(
                _clientDevice,
                mapUpdate,
                _discountCodes,
                _country,
                WhiteLabelCheckoutRequest.WlcFlowType.Map);
            WhiteLabelCheckoutWizardViewModel wlcModal = _wlcWizardFactory(request);
            _navigationService.ShowModal(wlcModal, true, ModalType.WLC);
        }

        /// <summary>
        /// Reprices every product with the given codes. The codes are kept only if the pass yields
        /// items. A false result leaves both the shown list and any earlier accepted codes
        /// unchanged. For example, codes under which every price request fails make
        /// GetPricedMapsAsync return null, so the method returns false. Any exception is logged and
        /// also reported as false.
        /// </summary>
        private async Task<bool> ValidateDiscountCodesAsync(IEnumerable<string> discountCodes, CancellationToken token)
        {
            try
            {
                bool pricingExists = await LoadPricingDetailsAsync(discountCodes);

                if (pricingExists)
                {
                    _discountCodes = discountCodes;
                }

                return pricingExists;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Failed to get pricing with discount codes");
                return false;
            }
        }

        /// <summary>
        /// Shows the sign-in widget as a modal, which returns the customer GUID, or null when
        /// cancelled. The method then registers the customer's primary email for this unit and
        /// rebuilds the screen so the new sign-in state applies.
        /// </summary>
        private async Task SignInAsync(CancellationToken token)
        {
            SsoConfig config = new SsoConfig(
                SsoConfig.SsoState.CanCreateAccount,
                SsoConfig.SsoClient.ExpressWlc,
                SsoConfig.SsoInstructions.None,
                1,
                true,
                true,
                _unitId);

            ITSsoWidgetViewModel ssoWidgetModal = _ssoWidgetFactory(config);
            CustomerGuid result = _navigationService.ShowModal(ssoWidgetModal);

            // A cancelled or failed sign-in leaves the screen as it was.
            if (result == null)
            {
                return;
            }

            // Any failure while fetching the customer or registering is logged and swallowed, so
            // navigation below still runs.
            try
            {
                Customer customer = await _customerBusinessServiceFactory(result).GetCustomerAsync();
                //Device must be registered with an email to receive updates.
                if (!string.IsNullOrWhiteSpace(customer.PrimaryEmailAddress?.EmailAddress))
                {
                    await _unitService.RegisterContactForUnitAsync(new RegisterContactForUnitRequest(
                                                                       new BasicUnitInfo(_unitId),
                                                                       customer.PrimaryEmailAddress.EmailAddress,
                                                                       false));
                }
            }
            catch
            {
                Logger.Info("Device registration failed.");
            }

            // Only when NavigateToDashboard returns non-null is a new instance of this screen
            // created through Factory, with the same country and part numbers.
            if (_navigationService.NavigateToDashboard(_clientDevice) != null)
            {
                await _navigationService.NavigateAsync<MapUpdateOptionsViewModel.Factory, MapUpdateOptionsViewModel>(
                    f => f(_country, _partNumbers));
            }
        }

        /// <summary>
        /// Does nothing when already signed out. Otherwise it deletes the stored auth for both the
        /// unit and the customer, then rebuilds the screen the same way SignInAsync does.
        /// </summary>
        private async Task SignOutAsync(CancellationToken token)
        {
            if (_customerGuid == null)
            {
                return;
            }

            _authManager.DeleteAuth(_unitId);
            _authManager.DeleteAuth(_customerGuid);

            if (_navigationService.NavigateToDashboard(_clientDevice) != null)
            {
                await _navigationService.NavigateAsync<MapUpdateOptionsViewModel.Factory, MapUpdateOptionsViewModel>(
                    f => f(_country, _partNumbers));
            }
        }

        /// <summary>
        /// Requests details for every part number at once and keeps the usable results. For
        /// example, with parts A, B and C, where B throws and C returns null, _products gains only
        /// A and _partialProductFailure becomes true. With no usable product at all, the user is
        /// told pricing is unavailable and sent back to the dashboard.
        /// </summary>
        private async Task GetProductsAsync()
        {
            // Reset here because the Refresh banner link runs this lookup again.
            _partialProductFailure = false;
            Dictionary<string, Task<ProductDetails>> productTasks = new Dictionary<string, Task<ProductDetails>>();
            foreach (string partNumber in _partNumbers)
            {
                // A repeated part number overwrites its earlier task in the dictionary, so only
                // the last request for it is read.
                productTasks[partNumber] = _shopService.Value.GetProductDetailsAsync(partNumber);
            }

            try
            {
                // WhenAll throws if any lookup faulted, but still waits for all of them. The
                // results are then read one by one below.
                await Task.WhenAll(productTasks.Values);
            }
            catch
            {
                _partialProductFailure = true;
            }

            foreach (string partNumber in productTasks.Keys)
            {
                // Every task has finished by now, so Result does not block. Faulted tasks are
                // skipped, and their part numbers are simply not offered.
                if (!productTasks[partNumber].IsFaulted)
                {
                    ProductDetails details = productTasks[partNumber].Result;
                    if (details != null)
                    {
                        _products[partNumber] = details;
                    }
                }
            }

            if (_products.Count == 0)
            {
                MessageViewModel message = MessageViewModel.CreateSingleOptionMessage(Resources.PricingNotAvailable,
                                                                                      Resources.PricingNotAvailableBody,
                                                                                      Resources.OkButton);
                _navigationService.ShowModal(message);
                _navigationService.GoBackToDashboard();
            }
        }

        /// <summary>
        /// Runs at construction and again from the Refresh banner link. Products load in the
        /// background while a signed-in customer's partner status is checked. An EXPIRED status
        /// shows the expired-account modal, and declining it signs out. Any error from the status
        /// call also signs out. Pricing then runs, and if it faults or leaves no items, the user
        /// sees the pricing-unavailable message and returns to the dashboard.
        /// </summary>
        private async Task LoadInitialPricingDetailsAsync()
        {
            _getProductsAsync = GetProductsAsync();
            if (_customerGuid != null)
            {
                try
                {
                    if ((await _shopService.Value.GetCustomerPartnerStatusAsync()) == PartnerStatus.EXPIRED)
                    {
                        bool okToCreateMap = _navigationService.ShowModal(
                            _expiredAccountFactory(_customerGuid, null));

                        if (!okToCreateMap)
                        {
                            await SignOutCommand.ExecuteAsync();
                        }
                    }
                }
                catch
                {
                    await SignOutCommand.ExecuteAsync();
                }
            }

            // Goes through the command so GetPricingCommand.Execution can be inspected for a fault
            // right after.
            await GetPricingCommand.ExecuteAsync();

            if (GetPricingCommand.Execution.IsFaulted || !_purchasableMapUpdates.Any())
            {
                MessageViewModel message = MessageViewModel.CreateSingleOptionMessage(Resources.PricingNotAvailable,
                                                                                      Resources.PricingNotAvailableBody,
                                                                                      Resources.OkButton);
                _navigationService.ShowModal(message);
                _navigationService.GoBackToDashboard();
            }
        }

        /// <summary>
        /// Command entry point. It prices with no discount codes, and the token is not passed on.
        /// </summary>
        private Task<bool> LoadPricingDetailsAsync(CancellationToken token)
        {
            return LoadPricingDetailsAsync(null);
        }

        /// <summary>
        /// Waits for the product lookup, prices the products, and replaces the shown list only when
        /// pricing returned something. It returns false when the lookup faulted, found no products,
        /// or no price succeeded. Otherwise it returns whether the refilled list has items.
        /// </summary>
        private async Task<bool> LoadPricingDetailsAsync(IEnumerable<string> discountCodes)
        {
            if (!_getProductsAsync.IsCompleted)
            {
                await _getProductsAsync;
            }

            if (_getProductsAsync.IsFaulted || _products.Count == 0)
            {
                return false;
            }

            IEnumerable<PurchasableItem> pricedMaps = await GetPricedMapsAsync(discountCodes);

            if (pricedMaps == null)
            {
                return false;
            }

            // The collection is cleared and refilled in place, so the read-only wrapper held by
            // the view keeps observing the same instance.
            _purchasableMapUpdates.Clear();
            foreach (PurchasableItem pricedMap in pricedMaps)
            {
                _purchasableMapUpdates.Add(pricedMap);
            }

            return _purchasableMapUpdates.Any();
        }

        /// <summary>
        /// Prices every product in _products concurrently, for the country's locale, quantity one,
        /// and the given codes. While those requests run, a signed-in customer's inactive products
        /// are fetched to mark items as already purchased. A failed part number keeps its item from
        /// the current list. For example, products A and B, where A prices, B throws and B was
        /// shown before, give [new A, old B] plus a warning banner. If both fail, the method
        /// returns null.
        /// </summary>
        private async Task<IEnumerable<PurchasableItem>> GetPricedMapsAsync(IEnumerable<string> discountCodes)
        {
            // Materialised once and shared by every request. A null stays null, which means no
            // codes.
            List<string> discountCodesList = discountCodes?.ToList();
            Dictionary<string, Task<PricedShoppingCartLine>> pricingTasks = new Dictionary<string, Task<PricedShoppingCartLine>>();
            bool hasSuccess = false;
            bool hasPricingFailure = false;

            // Cleared before the new requests, so the banner reappears only if this pass sees a
            // failure.
            _notificationManager.ClearNotifications(PricingNotifications);
            foreach (string partNumber in _products.Keys)
            {
                ProductPriceRequest request = new ProductPriceRequest(
                    LocaleHelper.GetDorlerenLocale(_country.Locale),
                    new Product(partNumber, 1),
                    discountCodesList);
                pricingTasks[partNumber] = _shopService.Value.GetProductPriceAsync(request);
            }

            ProductDetails[] unassociatedPurchasedMaps = null;
            if (IsSignedIn)
            {
                try
                {
                    // Started after the price requests, so it overlaps them. A failure here is
                    // only logged, and every item is then treated as not yet purchased.
                    unassociatedPurchasedMaps = (await _shopService.Value.GetCustomerInactiveProductsAsync());
                }
                catch (Exception e)
                {
                    Logger.Warn($"Unable to get inactive products: {e}");
                }
            }

            try
            {
                await Task.WhenAll(pricingTasks.Values);
            }
            catch
            {
                hasPricingFailure = true;
            }

            List<PurchasableItem> mapUpdates = new List<PurchasableItem>();
            foreach (string partNumber in pricingTasks.Keys)
            {
                if (!pricingTasks[partNumber].IsFaulted)
                {
                    PricedShoppingCartLine cartLine = pricingTasks[partNumber].Result;
                    if (cartLine != null)
                    {
                        // An item counts as purchased when any inactive product has the same part
                        // number as the priced line.
                        bool alreadyPurchased = unassociatedPurchasedMaps != null &&
                                                unassociatedPurchasedMaps.Any(x => x.PartNumber ==
                                                                               cartLine.ProductPartNumber);
                        // The details are looked up by the part number the pricing line returns,
                        // not by the loop key.
                        PurchasableItem mapUpdate = new PurchasableItem(_products[cartLine.ProductPartNumber], cartLine, alreadyPurchased);
                        mapUpdates.Add(mapUpdate);
                        hasSuccess = true;
                        continue;
                    }
                }

                // Reached when the price faulted or was null. The item already shown for this part
                // number is kept; if there is none, the part number is dropped from this pass.
                PurchasableItem previousMapUpdatesItem = _purchasableMapUpdates.FirstOrDefault(x => x.PartNumber == partNumber);
                if (previousMapUpdatesItem != null)
                {
                    mapUpdates.Add(previousMapUpdatesItem);
                }
            }

            // With no fresh price at all, null tells LoadPricingDetailsAsync to leave the shown
            // list untouched.
            if (!hasSuccess)
            {
                return null;
            }

            // A partial failure in either the product lookup or pricing shows a warning. Its
            // Refresh link reruns the whole initial load, including the partner-status check.
            if (_partialProductFailure || hasPricingFailure)
            {
                NotificationBanner notificationBanner =
                    NotificationBanner.CreateNotification(
                        NotificationType.WorkStatus,
                        NotificationDisplayType.Warning,
                        Resources.SomePricingNotAvailableBanner,
                        PricingNotifications,
                        new NotificationLink(Resources.Refresh,
                                             () => { LoadInitialPricingDetailsAsync(); }));

                _notificationManager.AddNotification(notificationBanner);
            }

            return mapUpdates;
        }

        /// <summary>
        /// A signed-out user is sent to sign in instead. Otherwise the purchase is linked to this
        /// device's unit, and the result is shown as a success banner or an error modal. In both
        /// cases an update check follows, then a fresh dashboard navigation so the activated map's
        /// updates appear.
        /// </summary>
        private async Task ActivateNowAsync(PurchasableItem purchasableMap, CancellationToken token)
        {
            if (_customerGuid == null)
            {
                await SignInAsync(token);
                return;
            }

            try
            {
                await _shopService.Value.AssociatePurchaseToUnitAsync(_clientDevice.UnitId, purchasableMap.PartNumber);

                NotificationBanner notification = NotificationBanner.CreateDeviceNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Success,
                    Resources.WlcPurchaseActivated,
                    _clientDevice.UnitId);

                _notificationManager.AddNotification(notification);
            }
            catch (Exception e)
            {
                Logger.Error($"Unable to activate maps for device: {e}");
                MessageViewModel message = MessageViewModel.CreateSingleOptionMessage(
                    Resources.MapActivationErrorTitle,
                    Resources.TemporaryServerErrorBody,
                    Resources.OkButton);
                _navigationService.ShowModal(message);
            }

            // Runs after success and failure alike, allowing cached results and checking every
            // update type.
            UpdateCheckRequest updateCheckRequest = new UpdateCheckRequest(_clientDevice, RequestCacheLevel.AllowCache, false, UpdateCheckType.All);

            await _updateChecker.CheckForUpdatesAsync(updateCheckRequest, token);
            //re-navigate to pick up updates
            _navigationService.NavigateToDashboard(_clientDevice, new NavigationArgs(false));
        }
    }
}
