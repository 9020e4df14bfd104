/*
 * Wraps a marine chart that has an available update as a purchasable list item, exposing its name,
 * versions, free-update details and price text. The price text comes from a priced cart line that
 * is set after construction. That setter raises change notifications for each property derived
 * from the cart line so the view refreshes. Construction fails unless both the chart and its
 * update exist.
 */
using Dorleren.Omt.Express.UI.WhiteLabelCheckout;
using Networking.Omt.Dto.MarineChartService;
using Resx = Dorleren.Omt.Express.Properties.Resources;

using System;
using System.Linq;

using System.Windows.Media;

using GalaSoft.MvvmLight;

using Networking.Omt.Dto.ShopService;

namespace Dorleren.Omt.Express.UI.Marine
{
    public class MarinePurchaseOptionModel
        : ViewModelBase, IPurchasableItem
    {
        #region Fields

        private readonly Chart m_chart;

        private PricedShoppingCartLine m_pricedCartLine;

        private bool m_isLoading;

        #endregion

        #region Properties

        public string Description
        {
            get { return this.m_chart.ShortDescription; }
        }

        public string DeliveryTypeDescription
        {
            get { return this.m_chart.ShortDescription; }
        }

        public ProductType ProductType
        {
            get { return ProductType.NotActivatable; }
        }

        public string DisplayName
        {
            get { return this.m_chart.ProductName; }
        }

        public string Price
        {
            get
            {
                // Free items show the download label regardless of any cart line. Otherwise the
                // see-pricing label is shown until a cart line arrives, and after that the sale
                // price is preferred over the list price.
                if (this.IsFree)
                {
                    return Resx.Download;
                }

                if (this.m_pricedCartLine == null)
                {
                    return Resx.SeePricing;
                }

                return this.m_pricedCartLine?.SalePrice?.FormattedPrice ?? this.m_pricedCartLine?.ListPrice?.FormattedPrice;
            }
        }

        public string OriginalPrice
        {
            get
            {
                // This seems sorta fart-y, but we actually do want to display empty string for free items
                double? salePrice = this.m_pricedCartLine?.SalePrice?.Price;
                // Example: a sale price of 8.00 with a list price of 10.00 returns the list
                // price's formatted text. A sale price equal to the list price, or no sale price
                // at all, returns empty.
                if (!salePrice.HasValue || salePrice == this.m_pricedCartLine?.ListPrice.Price)
                {
                    return string.Empty;
                }

                return this.m_pricedCartLine?.ListPrice?.FormattedPrice;
            }
        }

        public bool IsFree => this.m_chart.Update?.IsFree ?? false;
        public bool HasPrice => this.m_pricedCartLine != null;
        public DateTime? ExpirationDate => this.m_chart.Update?.FreeUpdateExpirationDate;

        /// <summary>
        /// Null when there is no expiration date; otherwise the date is formatted with the current
        /// culture's short date pattern.
        /// </summary>
        public string ExpirationDateString =>
            this.ExpirationDate?.ToShortDateString();

        /// <summary>
        /// Gives major.minor, for example "3.1"; NewVersion builds the same form from the update.
        /// </summary>
        public string CurrentVersion =>
            $"{this.m_chart.MajorVersion}.{this.m_chart.MinorVersion}";

        public string NewVersion =>
            $"{this.m_chart.Update?.MajorVersion}.{this.m_chart.Update?.MinorVersion}";

        public Brush ItemBackground =>
            this.IsFree ? Brushes.White : Brushes.Transparent;

        public string SellableChartRegionId =>
            this.m_chart.Update?.SellableChartRegionId;

        public string PartNumber =>
            this.m_chart.Update?.DownloadPartNumber;

        public bool AlreadyPurchased => false;

        // The actual priced cart line returned from the shop service
        public PricedShoppingCartLine PricedCartLine
        {
            get => this.m_pricedCartLine;
            set
            {
                // Price, OriginalPrice and HasPrice are computed from the cart line, so each needs
                // an explicit notification whenever the cart line changes.
                this.Set(() => this.PricedCartLine, ref this.m_pricedCartLine, value);
                this.RaisePropertyChanged(() => this.Price);
                this.RaisePropertyChanged(() => this.OriginalPrice);
                this.RaisePropertyChanged(() => this.HasPrice);
            }
        }

        public bool IsLoading
        {
            get => this.m_isLoading;
            set => this.Set(() => this.IsLoading, ref this.m_isLoading, value);
        }

        #endregion

        #region Constructor

        public MarinePurchaseOptionModel(
            Chart chart)
        {
            if (chart == null)
            {
                throw new ArgumentNullException(nameof(chart));
            }

            // An update is required because the pricing, version, region and part-number
            // properties are read from it.
            if (chart.Update == null)
            {
                throw new ArgumentException("chart must have an update");
            }

            this.m_chart = chart;
        }

        #endregion
    }
}
