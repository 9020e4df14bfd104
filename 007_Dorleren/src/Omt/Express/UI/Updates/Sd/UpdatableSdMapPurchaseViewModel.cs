/*
 * View model for buying map updates for an updatable SD card, built on the shared DLC purchasables
 * base. Its part numbers come from each map's purchasable update in the response. Product details
 * and prices for all of them are fetched together and joined into display items, and a warning
 * banner with a Refresh link is shown when some are missing. Picking an item opens a white-label
 * checkout modal. Signing out returns to the card's dashboard.
 */
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.UI.WhiteLabelCheckout;
using Networking;
using Networking.Omt;
using Networking.Omt.Dto.SdCardUpdateService;
using Networking.Omt.Dto.ShopService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Dorleren.Omt.Express.UI.Updates.Sd
{
    public class UpdatableSdMapPurchaseViewModel : DlcPurchasablesViewModel, INotificationConsumer
    {
        /// <summary>
        /// One tag is used for the page's filter, for clearing old pricing banners and for posting
        /// new ones. This keeps the page's banners separate from others.
        /// </summary>
        private const string PricingNotifications = "Dorleren.Omt.Express.UI.Updates.Sd." + nameof(UpdatableSdMapPurchaseViewModel) + "." + nameof(PricingNotifications);

        private readonly IShopService _shopService;
        private readonly UpdatableSdCard _updatableSdCard;
        private readonly WhiteLabelCheckoutViewModel.Factory _wlcFactory;
        private readonly INotificationManager _notificationManager;

        public UpdatableSdMapPurchaseViewModel(
            INavigationService navigationService,
            ILinkProcess linkProcess,
            PricesAndPaymentOptionsViewModel.Factory pricesAndPaymentOptionsVmFactory,
            UpdatableSdCard updatableSdCard,
            SdCardUpdateResponse sdCardUpdateResponse,
            IShopService shopService,
            Optional<CustomerGuid> customerGuid,
            WhiteLabelCheckoutViewModel.Factory wlcFactory,
            INotificationManager notificationManager,
            ILogger<UpdatableSdMapPurchaseViewModel> logger) :
            base(logger, navigationService, linkProcess, pricesAndPaymentOptionsVmFactory)
        {
            _updatableSdCard = updatableSdCard;
            _shopService = shopService;
            _wlcFactory = wlcFactory;
            _notificationManager = notificationManager;
            // Signed-in state depends only on whether a customer GUID value is present.
            IsSignedIn = customerGuid.Value != null;
            PartNumbers = sdCardUpdateResponse.Maps.Select(i => i.PurchasableUpdate.PartNumber).ToArray();
        }

        protected override string[] PartNumbers { get; }

        public IEnumerable<NotificationFilter> NotificationFilters => new[]
        {
            NotificationFilter.CreateFilter(PricingNotifications)
        };

        protected override async Task<IPurchasableItem[]> GetPurchasablesAsync(IList<string> discountCodes)
        {
            // Clears any banner left from an earlier load, so a successful refresh removes the
            // warning.
            _notificationManager.ClearNotifications(PricingNotifications);

            Exception ex = null;
            var tasks = new List<Task>();
            // All detail and price requests start at once and run in parallel before being awaited
            // together.
            var prodDetailsTasks = PartNumbers.Select(x => _shopService.GetProductDetailsAsync(x)).ToList();
            tasks.AddRange(prodDetailsTasks);
            var prodPricesTasks = PartNumbers.Select(x => _shopService.GetProductPriceAsync(new ProductPriceRequest(Country.Locale, new Product(x, 1), discountCodes))).ToList();
            tasks.AddRange(prodPricesTasks);

            try
            {
                // Awaiting WhenAll throws one exception if any request failed. It is kept so that
                // partial results can still be shown.
                await Task.WhenAll(tasks);
            }
            catch (Exception e)
            {
                ex = e;
            }

            // Faulted requests are dropped, then prices are matched to details by part number. A
            // null price result gives a null key, which matches nothing. Example: three part
            // numbers with one failed price request gives two items.
            var displayableInfo = prodPricesTasks
                    .Where(x => !x.IsFaulted)
                    .Join(
                        prodDetailsTasks.Where(x => !x.IsFaulted),
                        o => o.Result?.ProductPartNumber,
                        i => i.Result.PartNumber,
                        (o, i) => new UpdatableSdMapPurchasable(i.Result, o.Result, false))
                .ToArray();

            // The error is raised only when nothing could be shown at all. Partial results are
            // returned with a banner instead.
            if (ex != null && !displayableInfo.Any())
            {
                // If there is an exception and we couldn't get any information, we'll throw
                throw ex;
            }

            // If we couldn't get all of the items' pricing info, we'll put in a banner
            if (displayableInfo.Length != PartNumbers.Length)
            {
                var pricingNotAvailableNotification = NotificationBanner.CreateNotification(
                    NotificationType.WorkStatus,
                    NotificationDisplayType.Warning,
                    Resources.SomePricingNotAvailableBanner,
                    PricingNotifications,
                    new NotificationLink(Resources.Refresh, () => DiscountCodeCommand.Execute(discountCodes ?? new List<string>())),
                    NotificationPriorityLevel.Normal);
                _notificationManager.AddNotification(pricingNotAvailableNotification);
            }

            return displayableInfo;
        }

        /// <summary>
        /// Signing in is not supported on this page; calling this throws NotSupportedException.
        /// </summary>
        protected override Task SignInAsync(CancellationToken _)
        {
            throw new NotSupportedException();
        }

        protected override Task SignOutAsync(CancellationToken _)
        {
            _navigationService.NavigateToDashboard(_updatableSdCard);
            return Task.CompletedTask;
        }

        /// <summary>
        /// A non-null modal result leaves the purchase page. A null result keeps the user here.
        /// </summary>
        protected override Task ItemSelectedAsync(IPurchasableItem item, CancellationToken _)
        {
            var result = _wlcFactory(new WhiteLabelCheckoutViewModel.WlcRequest(item, Country.Locale, null));
            if (_navigationService.ShowModal(result, true, ModalType.WLC) !=
                null)
            {
                _navigationService.GoBack();
            }
            return Task.CompletedTask;
        }

        public delegate Owned<UpdatableSdMapPurchaseViewModel> Factory(
            SdCardUpdateResponse sdCardUpdateResponse);
    }
}
