/*
 * Drives the checkout browser. On construction it creates a one-item shop order from the config
 * and writes the returned order id back into that config. It then exposes an auto-login link to
 * the checkout page as Url for the view to load. The view calls CheckoutSucceeded when the browser
 * reaches the confirmation page, which completes with the same config. A failure while creating
 * the order or fetching the link cancels instead. The close and reload events accept subscribers
 * but never raise.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Wizard;
using Networking.Omt;
using Networking.Omt.Dto.ShopService;
using Networking.OAuth;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Sso;
using NLog;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    /// <summary>
    /// View Model for the OCS checkout browser.
    /// </summary>
    public class CheckOutViewModel : Completable<WhiteLabelCheckoutConfig>, IWebWidget, IModalCompletable<WhiteLabelCheckoutConfig>, ICloseableView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private string _url = string.Empty;
        private readonly WhiteLabelCheckoutConfig _config;
        private readonly IShopService _shopService;
        private readonly ISsoRequests _ssoRequests;

        /// <inheritdoc />
        public bool IsProcessing => false;

        /// <inheritdoc />
        public string Url
        {
            get => _url;
            set => Set(() => Url, ref _url, value);
        }

        public bool CanClose => true;

        public event EventHandler<RequestCloseEventArgs> RequestClose
        {
            add { }
            remove { }
        }

        public event EventHandler RequestReload
        {
            add { }
            remove { }
        }

        public CheckOutViewModel(WhiteLabelCheckoutConfig config, IShopService shopService, ISsoRequests ssoRequests)
        {
            _config = config;
            _shopService = shopService;
            _ssoRequests = ssoRequests;

            // Started without awaiting; its outcome arrives through Url, OnCompleted or
            // OnCanceled, and failures from the shop and login calls are caught inside.
            LoadAsync();
        }

        public void CheckoutSucceeded()
        {
            OnCompleted(_config);
        }

        public void OnClose()
        {
        }

        public void OnNavigatedAsync(Uri url)
        {
        }

        private async Task LoadAsync()
        {
            // Quantity 1, so the order holds exactly the one configured purchasable item.
            var product = new Product(_config.PurchasableItem.PartNumber, 1);

            var request = new ShellOrderRequest(_config.Locale, new[] { product }, _config.PromotionCodes?.ToList());

            try
            {
                var response = await _shopService.CreateShellOrderAsync(request);

                // Stored in the shared config before the link is requested, so it stays set even
                // if that request fails and the checkout is canceled.
                _config.OrderId = response.OrderId;

                // Failures here, from creating the order or from getting the link, cancel the
                // checkout instead of leaving the view blank.
                Url = (await _ssoRequests.GetAutoLoginUrlAsync(response.CheckoutUrl)).AbsoluteUri;
            }
            catch (Exception exception)
            {
                Logger.Warn(exception, "Failed to create order or get authenticated link.");
                OnCanceled();
            }
        }
    }
}
