/*
 * Runs a checkout dialog for one purchasable item. Construction creates a shell order and
 * publishes an auto-login checkout address through Uri. When Uri changes to an address containing
 * "/checkout/confirmation/", the order details are fetched and then polled every five seconds
 * until the order is OPEN or the dialog closes. HeaderText, BodyText and CanInstall are derived
 * from OrderDetails, and Complete hands OrderDetails back as the dialog result. LoadAsync writes
 * _orderId, which LoadOrderAsync and its error log read later.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Shared;
using GalaSoft.MvvmLight.Command;
using Networking;
using Networking.OAuth;
using Networking.Omt;
using Networking.Omt.Dto.ShopService;
using Polly;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public class WhiteLabelCheckoutViewModel : DialogViewModelBase<OrderDetails>
    {
        public delegate WhiteLabelCheckoutViewModel Factory(WlcRequest request);

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private readonly ISsoRequests _ssoRequests;
        private readonly IShopService _shopService;
        private readonly ILinkProcess _linkProcess;
        private readonly WlcRequest _request;
        private readonly CustomerGuid _customerGuid;
        private NotificationBanner _notificationBanner;
        private TaskAdapter _loadTask;
        private Uri _uri;
        private OrderDetails _orderDetails;
        private string _emailAddress;
        private string _orderId;
        /// <summary>
        /// Cancelled only by OnClose; its token is passed only to the polling policy in
        /// LoadOrderAsync.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// PromotionCodes defaults to null and is passed unchanged into the shell order request.
        /// </summary>
        public record WlcRequest(IPurchasableItem PurchasableItem, string Locale, string[] PromotionCodes = null);

        public WhiteLabelCheckoutViewModel(ISsoRequests ssoRequests, IShopService shopService, ILinkProcess linkProcess, WlcRequest request, CustomerGuid customerGuid)
        {
            _ssoRequests = ssoRequests;
            _shopService = shopService;
            _linkProcess = linkProcess;
            _request = request;
            _customerGuid = customerGuid;
            var notificationString = Properties.Resources.Purchasing + " " + _request.PurchasableItem.DisplayName;
            _notificationBanner = NotificationBanner.Create(NotificationType.WorkStatus, NotificationDisplayType.Cart, notificationString);
            _cancellationTokenSource = new CancellationTokenSource();
            // The order-creation load starts here. LoadTask is replaced when a confirmation Uri
            // arrives, so it exposes whichever load is currently running.
            _loadTask = new TaskAdapter(LoadAsync());
            ViewOrderCommand = new AsyncCommand(ViewOrderAsync);
            ViewAccountCommand = new AsyncCommand(ViewAccountAsync);
            CompleteCommand = new RelayCommand(Complete);
        }

        public ICommand ViewOrderCommand { get; }
        public ICommand ViewAccountCommand { get; }
        public ICommand CompleteCommand { get; }

        public string PurchasableItemDisplayName
        {
            get { return _request.PurchasableItem.DisplayName; }
        }

        public string HeaderText
        {
            get
            {
                // Before a confirmation has loaded, OrderDetails is null, which compares unequal
                // to OPEN, so the processing header is shown.
                return OrderDetails?.OrderStatus == OrderStatus.OPEN
                    ? Dorleren.Omt.Express.Properties.Resources.WlcJustPurchased
                    : Dorleren.Omt.Express.Properties.Resources.WlcOrderProcessingHeader;
            }
        }

        public string BodyText
        {
            get
            {
                return OrderDetails?.OrderStatus == OrderStatus.OPEN
                    ? PurchasableItemDisplayName
                    : string.Format(Dorleren.Omt.Express.Properties.Resources.OrderProcessingFormat, PurchasableItemDisplayName);
            }
        }

        public bool CanInstall
        {
            // False while OrderDetails is null, NEW, PROCESSING or any other non-OPEN status.
            get { return OrderDetails?.OrderStatus == OrderStatus.OPEN; }
        }

        public NotificationBanner NotificationBanner
        {
            get { return _notificationBanner; }
            set { Set(ref _notificationBanner, value); }
        }

        public TaskAdapter LoadTask
        {
            get { return _loadTask; }
            set { Set(ref _loadTask, value); }
        }

        public Uri Uri
        {
            get { return _uri; }
            set
            {
                // Set returns true only when the value actually changes, so assigning the same
                // address again does not start a second load. For example, a checkout page address
                // only updates the property, while a ".../checkout/confirmation/..." address
                // starts LoadOrderAsync.
                if (Set(ref _uri, value) && _uri?.AbsoluteUri.Contains("/checkout/confirmation/") == true)
                {
                    LoadTask = new TaskAdapter(LoadOrderAsync());
                }
            }
        }

        public OrderDetails OrderDetails
        {
            get { return _orderDetails; }
            set
            {
                // These three properties are computed from OrderDetails and have no setters of
                // their own, so bindings would not refresh without these notifications.
                if (Set(ref _orderDetails, value))
                {
                    RaisePropertyChanged(nameof(HeaderText));
                    RaisePropertyChanged(nameof(BodyText));
                    RaisePropertyChanged(nameof(CanInstall));
                }
            }
        }

        public string EmailAddress
        {
            get { return _emailAddress; }
            set { Set(ref _emailAddress, value); }
        }

        public override void OnClose()
        {
            // Cancelling the token stops the unlimited polling loop.
            _cancellationTokenSource.Cancel();
        }

        private async Task LoadAsync()
        {
            var product = new Product(_request.PurchasableItem.PartNumber, 1);
            // The order always contains a single product with quantity 1.
            var request = new ShellOrderRequest(_request.Locale, [product], _request.PromotionCodes);

            var response = await _shopService.CreateShellOrderAsync(request);
            // Stored before Uri is set, so the order id is already available if the address that
            // is set triggers LoadOrderAsync.
            _orderId = response.OrderId;
            Uri = await _ssoRequests.GetAutoLoginUrlAsync(response.CheckoutUrl);
        }

        private async Task LoadOrderAsync()
        {
            try
            {
                // The success banner is shown as soon as a confirmation page is reached, before
                // the order status is known.
                NotificationBanner = NotificationBanner.Create(NotificationType.WorkStatus, NotificationDisplayType.Success, Resources.WlcOrderCompleteBanner);

                // Start getting the customer info in parallel
                var getCustomerTask = _shopService.GetCustomerDisplayInfoAsync();

                // If this first fetch throws, a placeholder NEW order is built from the customer
                // guid, the order id and the requested product, so the UI shows the processing
                // texts.
                try
                {
                    // Try to get the order details immediately first
                    OrderDetails = await _shopService.GetOrderDetailsAsync(_orderId);
                }
                catch
                {
                    // We may not be able to catch this immediately after checkout - fall back to these details temporarily until we get it.
                    OrderDetails = new OrderDetails(_customerGuid.Guid, _orderId, OrderStatus.NEW, [new Product(_request.PurchasableItem.PartNumber, 1)]);
                }

                // Retry until we get the order details if we don't have them
                if (OrderDetails.OrderStatus != OrderStatus.OPEN)
                {
                    // The policy retries on any exception or on a NEW or PROCESSING result,
                    // waiting five seconds each time with no retry limit. A result with any other
                    // status ends the loop without updating OrderDetails.
                    await Policy<OrderDetails>.Handle<Exception>()
                        .OrResult(i => i.OrderStatus is OrderStatus.NEW or OrderStatus.PROCESSING)
                        .WaitAndRetryForeverAsync(_ => TimeSpan.FromSeconds(5))
                        .ExecuteAsync(async (_) =>
                        {
                            var orderDetails = await _shopService.GetOrderDetailsAsync(_orderId);

                            // Only an OPEN result is published. Intermediate results are returned
                            // to the policy but do not replace the placeholder.
                            if (orderDetails.OrderStatus == OrderStatus.OPEN)
                            {
                                OrderDetails = orderDetails;
                            }

                            return orderDetails;
                        }, _cancellationTokenSource.Token);
                }

                // The customer lookup was started earlier and is awaited only after polling
                // finishes, so the email appears once the order is settled. A failure in the
                // lookup is raised here.
                var customerDisplayInfo = await getCustomerTask;
                EmailAddress = customerDisplayInfo.PrimaryEmail;
            }
            catch (Exception e)
            {
                // The exception is logged together with the order id and then rethrown, so the
                // task held by LoadTask faults.
                Logger.Error(e, $"Failed to handle WLC order result for OrderId {_orderId}");
                throw;
            }
        }

        private void Complete()
        {
            // The result can be the placeholder, or null if Complete is invoked before any
            // confirmation has loaded.
            Result = OrderDetails;
            CloseDialog();
        }

        private async Task ViewOrderAsync(CancellationToken _)
        {
            // With locale "en-US", the orders page resolves to the base URL plus
            // "en-US/account/orders/". Because this uses relative URI resolution, a base URL
            // without a trailing slash loses its last path segment.
            var ordersUri = new Uri(new Uri(Overrides.DorlerenBaseUrl), $"{_request.Locale}/account/orders/");
            var ssoOrdersUri = await _ssoRequests.GetAutoLoginUrlAsync(ordersUri.AbsoluteUri);
            _linkProcess.Start(ssoOrdersUri.AbsoluteUri);
        }

        private async Task ViewAccountAsync(CancellationToken _)
        {
            // The account page is opened through an auto-login URL, in the same way as the orders
            // page.
            var myDorlerenUri = await _ssoRequests.GetAutoLoginUrlAsync(Overrides.MyDorlerenBaseUrl);
            _linkProcess.Start(myDorlerenUri.AbsoluteUri);
        }
    }
}
