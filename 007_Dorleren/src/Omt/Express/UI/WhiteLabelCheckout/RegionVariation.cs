/*
 * Holds the display values of one region option of a product with its price, and tells listeners
 * when its selection is set. The constructor rejects a missing cart line or list price, works out
 * the price text from the cart line, then copies the option's name, part number, region ID,
 * description and type.
 */
using System;
using Dorleren.Omt.Express.Properties;
using Networking.Omt.Dto.ShopService;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public class RegionVariation : IPurchasableItem
    {
        #region Properties

        public string DisplayName { get; }
        public string ProductId { get; }
        public string Description { get; }
        public string DeliveryTypeDescription { get; }
        public string PartNumber { get; }
        public string OriginalPrice { get; }
        public string Price { get; }
        private bool m_isSelected;

        // Editable
        public bool IsSelected
        {
            get { return m_isSelected; }
            set
            {
                m_isSelected = value;
                // Raised with null event args on every set, including one that repeats the current
                // value.
                this.RegionOptionSelectionChanged?.Invoke(this, null);
            }
        }

        public event EventHandler RegionOptionSelectionChanged;
        public bool AlreadyPurchased { get; }
        public ProductType ProductType { get; }
        public bool IsTrial { get; }

        #endregion

        #region Public Methods

        public RegionVariation(ProductSubscription option,
                               PricedShoppingCartLine cartLine,
                               bool alreadyPurchased)
        {
            if (cartLine == null)
            {
                throw new ArgumentNullException(nameof(cartLine));
            }

            if (cartLine.ListPrice == null)
            {
                throw new ArgumentException($"{nameof(cartLine)}.{nameof(cartLine.ListPrice)} cannot be null");
            }

            Price = cartLine.ListPrice.FormattedPrice;

            Networking.Omt.Dto.ShopService.ProductPrice salePrice = cartLine.SalePrice;
            // A sale or list price within 0.001 of zero shows the install text instead of a price,
            // and OriginalPrice stays null. For example, list 0.0, or sale 0.0005, gives
            // Resources.Install.
            if ((salePrice != null && Math.Abs(salePrice.Price) < .001d) || Math.Abs(cartLine.ListPrice.Price) < .001d)
            {
                Price = Resources.Install;
            }
            
            else if (cartLine.SalePrice?.Price is double salePriceValue && Math.Abs(salePriceValue - cartLine.ListPrice.Price) > 0.001d)
            {
                Price = cartLine.SalePrice.FormattedPrice;
                OriginalPrice = cartLine.ListPrice.FormattedPrice;
            }

            DisplayName = option.Name;
            DeliveryTypeDescription = Resources.Download;
            PartNumber = option.PartNumber;
            ProductId = option.RegionId;
            Description = option.SubscriptionDescription;
            AlreadyPurchased = alreadyPurchased;
            // A missing product type becomes ProductType.Invalid, and a present value is cast
            // directly to the enum.
            ProductType = option.ProductType.HasValue ? (ProductType)option.ProductType.Value : ProductType.Invalid;
            IsTrial = option.IsTrial;
        }
        #endregion
    }
}
