/*
 * Turns a product's details and its priced cart line into the display values of one map update
 * offer. The constructor rejects missing details, a missing cart line or a missing list price. It
 * then copies the name, part number and type, and picks the price text and description.
 */
using System;
using Dorleren.Omt.Express.Properties;
using Networking.Omt.Dto.ShopService;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public class PurchasableItem : IPurchasableItem
    {
        public string DisplayName { get; }
        public string Description { get; }
        public string DeliveryTypeDescription { get; }
        public string PartNumber { get; }
        public string OriginalPrice { get; }
        public string Price { get; }
        public bool AlreadyPurchased { get; }
        public ProductType ProductType { get; }

        public PurchasableItem(ProductDetails details, PricedShoppingCartLine cartLine, bool alreadyPurchased)
        {
            if (details == null)
            {
                throw new ArgumentNullException(nameof(details));
            }

            if (cartLine == null)
            {
                throw new ArgumentNullException(nameof(cartLine));
            }

            if (cartLine.ListPrice == null)
            {
                throw new ArgumentException($"{nameof(cartLine)}.{nameof(cartLine.ListPrice)} cannot be null");
            }

            DisplayName = details.Name;
            PartNumber = details.PartNumber;
            DeliveryTypeDescription = Resources.Download;
            AlreadyPurchased = alreadyPurchased;
            ProductType = details.ProductType;
            
            Price = cartLine.ListPrice.FormattedPrice;
            // A sale price is shown only when it exists and differs exactly from the list price.
            // In that case OriginalPrice keeps the list price for display. For example, list 99.99
            // with sale 79.99 gives Price from the sale and OriginalPrice from the list. A sale
            // equal to the list price, or no sale, leaves OriginalPrice null.
            if (cartLine.SalePrice?.Price is double salePriceValue && salePriceValue != cartLine.ListPrice.Price)
            {
                Price = cartLine.SalePrice.FormattedPrice;
                OriginalPrice = cartLine.ListPrice.FormattedPrice;
            }

            // Subscription and Lifetime types get fixed resource text, and any other type shows
            // the details' own description.
            switch (details.ProductType)
            {
                case ProductType.Subscription:
                    Description = Resources.WlcOnetimeDescription;
                    break;
                case ProductType.Lifetime:
                    Description = Resources.WlcLifetimeDescription;
                    break;
                default:
                    Description = details.Description;
                    break;
            }
        }
    }
}
