/*
 * Keeps the name and part number copied from a shop product record; the purchase view model
 * matches PartNumber against the item being bought.
 */
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Shop;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public class UnassociatedPurchasedMap
    {
        public string MapName { get; }

        public string PartNumber { get; }

        public UnassociatedPurchasedMap(ProductDetails productDetails)
        {
            MapName = productDetails.Name;
            PartNumber = productDetails.PartNumber;
        }
    }
}
