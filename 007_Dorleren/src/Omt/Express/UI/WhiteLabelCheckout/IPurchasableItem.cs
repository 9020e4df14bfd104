/*
 * Read-only view of a product offered at checkout, carrying display text, part number, prices as
 * strings, purchase state and product type.
 */
using Networking.Omt.Dto.ShopService;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public interface IPurchasableItem
    {
        string DisplayName { get; }
        string Description { get; }
        string DeliveryTypeDescription { get; }
        string PartNumber { get; }
        string OriginalPrice { get; }
        string Price { get; }
        bool AlreadyPurchased { get; }
        ProductType ProductType { get; }
    }
}
