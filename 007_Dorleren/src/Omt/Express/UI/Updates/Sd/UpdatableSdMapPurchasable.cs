/*
 * Wraps shop product details and a priced cart line into a purchasable item for an SD map update.
 * It picks which formatted price to show and, when a sale applies, keeps the list price as the
 * original price. The delivery type is always the download text resource.
 */
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.WhiteLabelCheckout;
using Networking.Omt.Dto.ShopService;

namespace Dorleren.Omt.Express.UI.Updates.Sd
{
    using ProductDetails = Networking.Omt.Dto.ShopService.ProductDetails;

    public class UpdatableSdMapPurchasable : IPurchasableItem
    {
        public UpdatableSdMapPurchasable(ProductDetails details, PricedShoppingCartLine cartLine, bool alreadyPurchased)
        {
            DisplayName = details.Name;
            Description = details.Description;
            DeliveryTypeDescription = Resources.Download;
            PartNumber = cartLine.ProductPartNumber;
            Price = cartLine.ListPrice.FormattedPrice;

            // The sale price is used only when it is present and differs from the list price.
            // Example: list 49.99 and sale 39.99 gives Price 39.99 and OriginalPrice 49.99. With
            // no sale, or an equal sale, OriginalPrice stays null.
            if (cartLine.SalePrice?.Price != null && cartLine.SalePrice.Price != cartLine.ListPrice.Price)
            {
                Price = cartLine.SalePrice.FormattedPrice;
                OriginalPrice = cartLine.ListPrice.FormattedPrice;
            }

            AlreadyPurchased = alreadyPurchased;
            ProductType = details.ProductType;
        }

        public string DisplayName { get; }
        public string Description { get; }
        public string DeliveryTypeDescription { get; }
        public string PartNumber { get; }
        public string OriginalPrice { get; }
        public string Price { get; }
        public bool AlreadyPurchased { get; }
        public ProductType ProductType { get; }
    }
}
