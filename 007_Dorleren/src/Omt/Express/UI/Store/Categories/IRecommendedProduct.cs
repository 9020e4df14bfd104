/*
 * A recommended store product with settable raw fields, plus two read-only formatted values
 * alongside the purchase URL and the description.
 */
namespace Dorleren.Omt.Express.UI.Store.Categories
{
    public interface IRecommendedProduct
    {
        string PurchaseUrl { get; set; }

        string FormattedPurchaseUrl { get; }

        string Name { get; set; }

        string PartNumber { get; set; }

        string ImageUrl { get; set; }

        string Description { get; set; }

        string FormattedDescription { get; }

        string ProductType { get; set; }
    }
}
