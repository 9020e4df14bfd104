/*
 * Builds the shop category page. It holds a list of category pods chosen from what the given
 * device supports, plus recommended products fetched from the shop service. The constructor fixes
 * the pods once, wires the info-link command and immediately starts LoadAsync. The running task is
 * wrapped in a TaskAdapter together with UiConstants.MiniumExecutionTimeLong, and the view binds
 * to that adapter. When loading succeeds, the RecommendedProducts setter raises a property change.
 * Clicking a product passes its purchase URL, with tracking query parameters added by the nested
 * RecommendedProduct class, to the link process.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Util;
using Networking.Omt;
using Networking.Omt.Dto.ShopService;
using NLog;
using Dorleren.Omt.Express.UI.WhiteLabelCheckout;

namespace Dorleren.Omt.Express.UI.Store.Categories
{
    /// <summary>The View Model for shop category page of the shop.</summary>
    /// <remarks>This class is not thread-safe.</remarks>
    public class ShopCategoryViewModel : ViewModelBase, INavigateAware
    {
        /// <summary>
        /// Backing field for RecommendedProducts. Only LoadAsync assigns it, so the field stays
        /// null until loading succeeds.
        /// </summary>
        private IReadOnlyList<IRecommendedProduct> m_recommendedProducts;

        private readonly ILinkProcess m_linkProcess;

        private readonly ICountry m_country;
        /// <summary>
        /// Used only by LoadAsync to request recommended products for the device's unit id and the
        /// country's locale.
        /// </summary>
        private readonly IShopService _shopService;

        /// <summary>
        /// Adapts a shop-service DTO to IRecommendedProduct. It adds a tracked purchase URL and an
        /// HTML-stripped description.
        /// </summary>
        private class RecommendedProduct : IRecommendedProduct
        {
            public string PurchaseUrl { get; set; }

            public string FormattedPurchaseUrl
            {
                get
                {
                    // {0} receives the local date formatted as yyMMdd and {1} the upper-cased
                    // region code, so the campaign value takes the form yyMMdd-DE-pilot.
                    const string trackingQueryPart = "utm_source=express&utm_medium=app&utm_campaign={0}-{1}-pilot";

                    // The region comes from RegionInfo.CurrentRegion, not from the country given
                    // to the view model. Any name that is not exactly two characters long falls
                    // back to US.
                    var trackingCountry = RegionInfo.CurrentRegion.TwoLetterISORegionName;
                    if (trackingCountry.Length != 2)
                    {
                        trackingCountry = "US";
                    }

                    // The value is computed on every read with DateTime.Now, so the date part
                    // follows the local clock when the link is clicked.
                    var trackingParameters =
                        string.Format(trackingQueryPart, DateTime.Now.ToString("yyMMdd"),
                            trackingCountry.ToUpper());

                    // UriBuilder throws when PurchaseUrl is null or cannot be parsed. The caller
                    // filters out only null or whitespace URLs before reading this property.
                    var uriBuilder = new UriBuilder(PurchaseUrl);
                    // UriBuilder.Query includes the leading '?', so Length > 1 means a query
                    // already exists. Substring(1) drops that '?' because assigning Query adds one
                    // back. For example, ?id=5 becomes ?id=5&utm_source=express&...
                    if (uriBuilder.Query != null && uriBuilder.Query.Length > 1)
                    {
                        uriBuilder.Query = uriBuilder.Query.Substring(1) + "&" + trackingParameters;
                    }
                    else
                    {
                        uriBuilder.Query = trackingParameters;
                    }

                    // AbsoluteUri returns the rebuilt address with any needed escaping applied.
                    return uriBuilder.Uri.AbsoluteUri;
                }
            }

            public string Name { get; set; }

            public string PartNumber { get; set; }

            public string ImageUrl { get; set; }

            public string Description { get; set; }

            /// <summary>
            /// Recomputed from the raw Description on every read. Trim removes leading and trailing
            /// whitespace from the stripped text.
            /// </summary>
            public string FormattedDescription =>
                Description.StripHtml().Trim();

            public string ProductType { get; set; }
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <inheritdoc />
        public bool CanGoBack => true;

        /// <inheritdoc />
        public bool CanGoBackToRoot => true;

        /// <inheritdoc />
        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged
        {
            // The accessors are empty, so handlers are discarded and the event is never raised.
            // The page's navigation configuration never changes.
            add { }
            remove { }
        }

        /// <summary>Gets the shop category pods.</summary>
        public IReadOnlyList<IShopCategoryPod> CategoryPods { get; }

        /// <summary>Gets or sets the list of the recommended products.</summary>
        public IReadOnlyList<IRecommendedProduct> RecommendedProducts
        {
            get => m_recommendedProducts;
            // MvvmLight's Set raises PropertyChanged only when the new reference differs, so the
            // view refreshes once LoadAsync assigns the list.
            set => Set(() => RecommendedProducts, ref m_recommendedProducts, value);
        }

        /// <summary>Gets the load task.</summary>
        public TaskAdapter LoadTask { get; }

        /// <summary>Gets The command invoked when a user clicks the recommended product info link.</summary>
        public RelayCommand<IRecommendedProduct> RecommendedInfoCommand { get; }

        /// <summary>Initializes a new instance of the <see cref="ShopCategoryViewModel" /> class.</summary>
        /// <param name="device">The default device</param>
        /// <param name="safetyCameraVmFactory">
        ///     The factory for generating an instance of the
        ///     <see cref="SafetyCameraCategoryViewModel" />
        /// </param>
        /// <param name="trafficVmFactory">
        ///     The factory for generating an instance of the
        ///     <see cref="TrafficCategoryViewModel" />
        /// </param>
        /// <param name="linkProcess">The link process</param>
        /// <param name="country">The user's country</param>
        public ShopCategoryViewModel(
            IClientDevice device,
            Func<ICountry, SafetyCameraCategoryViewModel> safetyCameraVmFactory,
            Func<ICountry, TrafficCategoryViewModel> trafficVmFactory,
            ILinkProcess linkProcess,
            ICountry country,
            IShopService shopService)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            if (safetyCameraVmFactory == null)
            {
                throw new ArgumentNullException(nameof(safetyCameraVmFactory));
            }

            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            m_country = country ?? throw new ArgumentNullException(nameof(country));
            _shopService = shopService;

            var categoryPods = new List<IShopCategoryPod>();

            // HasFlag tests the device's supported DLC categories. Pods are added in a fixed
            // order, with safety camera before traffic.
            if (device.SupportedDlcCategories.HasFlag(DlcCategory.SafetyCamera))
            {
                categoryPods.Add(safetyCameraVmFactory(country));
            }

            // A missing TrafficExtension yields null through ?., and ?? false treats that as no
            // traffic support.
            if (device.XmlDevice.Extensions.TrafficExtension?.SupportsTraffic ?? false)
            {
                categoryPods.Add(trafficVmFactory(country));
            }

            // Fixed at construction. A device that supports neither category gets an empty pod
            // list.
            CategoryPods = categoryPods.AsReadOnly();

            RecommendedInfoCommand = new RelayCommand<IRecommendedProduct>(OnRecommendedInfoLinkClicked);

            // LoadAsync runs synchronously up to its first await, so the service request is issued
            // while the constructor runs.
            var loadTask = LoadAsync(device);

            // The constructor cannot await, so the view observes loading through LoadTask. An
            // exception from LoadAsync is stored in the task and does not escape the constructor.
            LoadTask = new TaskAdapter(loadTask, UiConstants.MiniumExecutionTimeLong);
        }

        /// <inheritdoc />
        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            // Returning true always lets navigation away from this page go ahead.
            return true;
        }

        private async Task LoadAsync(IClientDevice device)
        {
            try
            {
                // A null service result is replaced by an empty array, so the list becomes empty
                // rather than null. The fully qualified DTO name is needed because the nested
                // RecommendedProduct class hides the imported one.
                var recommendedProducts = await _shopService.GetRecommendedProductsAsync(device.UnitId, m_country.Locale) ?? Array.Empty<Networking.Omt.Dto.ShopService.RecommendedProduct>();

                // ToList().AsReadOnly() materializes the projection once, giving the view a fixed
                // snapshot. ProductType is stored as its string form.
                RecommendedProducts = recommendedProducts.Select(i => new RecommendedProduct
                {
                    Description = i.Description,
                    ImageUrl = i.ImageUrl,
                    Name = i.Name,
                    PartNumber = i.PartNumber,
                    ProductType = i.ProductType.ToString(),
                    PurchaseUrl = i.PurchaseUrl
                }).ToList().AsReadOnly();
            }
            catch (Exception ex)
            {
                // Logs with the device's unit id, then rethrows so the failure remains visible
                // through LoadTask.
                Logger.Warn(ex, $"Failed to request recommended products for {device.UnitId}");

                throw;
            }
        }

        private void OnRecommendedInfoLinkClicked(IRecommendedProduct selectedProduct)
        {
            // A null item or a blank URL does nothing, because FormattedPurchaseUrl hands
            // PurchaseUrl to UriBuilder.
            if (selectedProduct == null || string.IsNullOrWhiteSpace(selectedProduct.PurchaseUrl))
            {
                return;
            }

            // Opens the tracked URL, not the raw PurchaseUrl. The result of TryStart is not used.
            m_linkProcess.TryStart(selectedProduct.FormattedPurchaseUrl);
        }
    }
}
