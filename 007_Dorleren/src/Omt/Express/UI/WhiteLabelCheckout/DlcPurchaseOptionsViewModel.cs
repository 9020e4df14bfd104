/*
 * Loads, once and starting at construction, the purchase options for one kind of add-on in one
 * country. LoadAsync asks the add-on service for the products compatible with the device, narrowed
 * to one part number when one is given, and keeps those of the wanted kind. It then reads the
 * device's subscriptions and owned contents and prices each product through the shop service.
 * Priced products become region variations, grouped by ProductId, and the injected factory turns
 * each group into an option view model appended to Options. LoadTask wraps the load for the busy
 * indicator, and SelectOptionCommand passes the chosen option on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Util;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Networking.Omt;
using Networking.Omt.Dto.DlcService;
using Networking.Omt.Dto.ShopService;
using NLog;
using DlcProducts = Networking.Omt.IDlcService;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    /// <summary>
    /// The store page for safety camera or traffic subscriptions: the products of that kind the
    /// device can take (or the one part number asked for), priced in the chosen country and grouped
    /// by region. Choosing a region's option hands it to its option view model, which activates a
    /// trial or opens checkout.
    /// </summary>
    public class DlcPurchaseOptionsViewModel : ViewModelBase
    {
        private const string TermsAndConditionsUrl = "https://www.mapmaker.example/terms";
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly ICountry m_country;
        private readonly DlcType m_dlcType;
        private readonly string m_partNumber;
        private readonly IClientDevice m_device;
        private readonly DlcProducts m_dlcProducts;
        private readonly IShopService m_shopService;
        private readonly ILinkProcess m_linkProcess;
        /// <summary>
        /// Arguments in order: the kind, the group key, that group's variations, whether an active
        /// subscription of this kind exists, the country, and a last list that the only call here
        /// passes as null.
        /// </summary>
        private readonly Func<DlcType, string, IEnumerable<RegionVariation>, bool, ICountry, IEnumerable<string>, DlcRegionOptionViewModel> m_optionFactory;

        public ObservableCollection<DlcRegionOptionViewModel> Options { get; } = new ObservableCollection<DlcRegionOptionViewModel>();

        public DlcType DlcType => m_dlcType;

        public string CountryName => m_country.Name;

        public TaskAdapter LoadTask { get; }

        public ICommand SelectOptionCommand { get; }

        public ICommand TermsAndConditionsCommand { get; }

        public DlcPurchaseOptionsViewModel(
            ICountry country,
            DlcType dlcType,
            IClientDevice device,
            DlcProducts dlcProducts,
            IShopService shopService,
            ILinkProcess linkProcess,
            Func<DlcType, string, IEnumerable<RegionVariation>, bool, ICountry, IEnumerable<string>, DlcRegionOptionViewModel> optionFactory,
            string partNumber = null)
        {
            m_country = country ?? throw new ArgumentNullException(nameof(country));
            m_dlcType = dlcType;
            m_partNumber = partNumber;
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_dlcProducts = dlcProducts ?? throw new ArgumentNullException(nameof(dlcProducts));
            m_shopService = shopService ?? throw new ArgumentNullException(nameof(shopService));
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            m_optionFactory = optionFactory ?? throw new ArgumentNullException(nameof(optionFactory));

            // The command only forwards the choice; the option view model decides what choosing
            // does, and the command's token is not passed to it.
            SelectOptionCommand = new AsyncCommand<DlcRegionOptionViewModel>((option, token) => option.OnPurchasableItemChosenAsync());
            TermsAndConditionsCommand = new RelayCommand(() => m_linkProcess.TryStart(TermsAndConditionsUrl, null));
            // The load starts in the constructor, so its service calls begin as soon as the view
            // model is created. The short minimum time from UiConstants goes to the adapter.
            LoadTask = new TaskAdapter(LoadAsync(), UiConstants.MiniumExecutionTimeShort);
        }

        /// <summary>
        /// Safety cameras match one product type; any other kind matches either traffic
        /// subscription type, current or future.
        /// </summary>
        private bool IsOfType(ProductType productType) => m_dlcType == DlcType.SafetyCamera
            ? productType == ProductType.Safetycam
            : productType == ProductType.TrafficSubscription || productType == ProductType.FutureTrafficSubscription;

        private async Task LoadAsync()
        {
            // With no part number, an empty array is passed rather than null.
            var partNumbers = m_partNumber == null ? new string[0] : new[] { m_partNumber };
            var products = (await m_dlcProducts.GetCompatibleProductsAsync(m_device.UnitId, m_country.Locale, partNumbers))
                .Where(p => IsOfType(p.ProductType))
                .ToList();

            // A subscription of this kind that is still active blocks another purchase.
            var status = await m_dlcProducts.GetAssociatedDlcProductsStatusAsync(m_device.UnitId, m_country.Locale);
            // Only active entries of the same kind count; a null status or a null subscription
            // list gives false.
            var hasCurrentSubscription = status?.SafetyCamerasSubscriptions?.Any(s => s.Status == SubscriptionStatus.Active && IsOfType(s.ProductDetails.ProductType)) ?? false;
            // Part numbers the device already has; each variation is flagged as owned when its
            // product's part number is in this set.
            var purchased = new HashSet<string>((status?.DownloadableContents ?? new List<ProductDetails>()).Select(p => p.PartNumber));

            var variations = new List<RegionVariation>();
            foreach (var product in products)
            {
                try
                {
                    // Prices are asked for one product at a time, in order, each with quantity 1.
                    // For example, three products make three price calls after the two lookups
                    // above.
                    var price = await m_shopService.GetProductPriceAsync(new ProductPriceRequest(m_country.Locale, new Product(product.PartNumber, 1), null));
                    // RegionId and PartNumber both take the product's part number.
                    var subscription = new ProductSubscription
                    {
                        RegionId = product.PartNumber,
                        PartNumber = product.PartNumber,
                        Name = product.Name,
                        SubscriptionDescription = product.Description,
                        IsTrial = product.IsTrial,
                    };
                    variations.Add(new RegionVariation(subscription, price, purchased.Contains(product.PartNumber)));
                }
                catch (Exception e)
                {
                    // A product with no price in this country is not offered.
                    Logger.Warn(e, $"No price for {product.PartNumber} in {m_country.Locale}");
                }
            }

            // GroupBy keeps groups in the order their first variation appears, so Options follows
            // the service's product order.
            foreach (var region in variations.GroupBy(v => v.ProductId))
            {
                // Each group becomes one option, and its key goes to the factory as the second
                // argument.
                Options.Add(m_optionFactory(m_dlcType, region.Key, region.ToList(), hasCurrentSubscription, m_country, null));
            }
        }
    }
}
