/*
 * Shapes for shop and downloadable-content calls. Requests are positional records built from
 * products, locales and codes, while responses are property bags filled from the answer.
 * OrderDetails is the one shape fixed at construction. Downloadable content nests through
 * AdditionalDownloads, and an activation answer holds two kinds of unlock information side by
 * side.
 */
using System;
using System.Collections.Generic;

namespace Networking.Omt.Dto.ShopService
{
    /// <summary>
    /// NEW, OPEN and PROCESSING sit beside Pending, InProcess and Completed as distinct values,
    /// numbered 0 to 7 in order, so a status check must list every member it means.
    /// </summary>
    public enum OrderStatus
    {
        NEW,
        OPEN,
        PROCESSING,
        Pending,
        InProcess,
        Completed,
        Failed,
        PaymentFailed
    }

    /// <summary>
    /// A record, so Product("A", 1) equals any other Product("A", 1).
    /// </summary>
    public record Product(string PartNumber, int Quantity);

    /// <summary>
    /// Record equality compares DiscountCodes by reference, so two requests whose codes are equal
    /// but held in different collections are not equal.
    /// </summary>
    public record ProductPriceRequest(string Locale, Product Product, IEnumerable<string> DiscountCodes);

    public record ShellOrderRequest(string Locale, IEnumerable<Product> Products, IEnumerable<string> PromotionCodes);

    public class ShellOrderResponse
    {
        public string OrderId { get; set; }
        public string CheckoutUrl { get; set; }
    }

    public class ScrIdsForOrderResponse
    {
        public OrderStatus OrderStatus { get; set; }
        public List<string> ScrIds { get; set; }
    }

    public class CustomerDisplayInfo
    {
        public string PrimaryEmail { get; set; }
    }

    public class RecommendedProduct
    {
        public string PartNumber { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public string PurchaseUrl { get; set; }
        public ProductType ProductType { get; set; }
    }

    public class ProductPrice
    {
        /// <summary>
        /// Price is a double for arithmetic and FormattedPrice is a ready-made string; the type
        /// does not keep the two in step.
        /// </summary>
        public double Price { get; set; }
        public string FormattedPrice { get; set; }
    }

    public class PricedShoppingCartLine
    {
        public string ProductPartNumber { get; set; }
        public ProductPrice ListPrice { get; set; }
        public ProductPrice SalePrice { get; set; }
    }

    public class ProductDetails
    {
        public string PartNumber { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public ProductType ProductType { get; set; }
        public bool IsTrial { get; set; }
    }

    /// <summary>
    /// Read-only after construction, and the constructor stores its arguments as given, so a null
    /// or shared Products array passes straight through.
    /// </summary>
    public class OrderDetails
    {
        public OrderDetails(Guid customerGuid, string orderId, OrderStatus orderStatus, Product[] products)
        {
            CustomerGuid = customerGuid;
            OrderId = orderId;
            OrderStatus = orderStatus;
            Products = products;
        }

        public Guid CustomerGuid { get; }
        public string OrderId { get; }
        public OrderStatus OrderStatus { get; }
        /// <summary>
        /// Only the property is read-only, so the array's elements can still be replaced.
        /// </summary>
        public Product[] Products { get; }
    }
}

namespace Networking.Omt.Dto.DlcService
{
    using Networking.Omt.Dto.ShopService;

    /// <summary>
    /// NotFound is 0, so a status left unset reads as NotFound.
    /// </summary>
    public enum SubscriptionStatus
    {
        NotFound,
        Active,
        Expired
    }

    public class DlcDownload
    {
        public string PartNumber { get; set; }
        public string DownloadUrl { get; set; }
        public long? SizeInBytes { get; set; }
        public string MD5 { get; set; }
        public List<string> ContentTypes { get; set; }
        public string DestinationFileName { get; set; }
        /// <summary>
        /// Unlike the other lists here, starts as an empty list, so a new DlcDownload can be walked
        /// without a null check unless the list is later set to null.
        /// </summary>
        public List<DlcDownload> AdditionalDownloads { get; set; } = new List<DlcDownload>();
    }

    public class DownloadableContent
    {
        public string PartNumber { get; set; }
        public List<string> EulaUrls { get; set; }
        public List<DlcDownload> DlcDownloads { get; set; }
    }

    public class RegionsUpdateDetail
    {
        public string ContentPartNumber { get; set; }
        public int RegionId { get; set; }
        public List<string> DeviceNodes { get; set; }
        public bool IsReinstall { get; set; }
        /// <summary>
        /// A string, not a Uri, so it must be parsed before it can be used as one.
        /// </summary>
        public string TokenizedDownloadUrl { get; set; }
        public long? SizeInBytes { get; set; }
    }

    public class SafetyCameraUpdateDetails
    {
        public string PartNumber { get; set; }
        public string Name { get; set; }
        public string EulaUrl { get; set; }
        public List<RegionsUpdateDetail> RegionsUpdateDetails { get; set; }
    }

    public class SafetyCameraSubscriptionDetails
    {
        public ProductDetails ProductDetails { get; set; }
        /// <summary>
        /// Nullable, so a subscription without an expiry stays null.
        /// </summary>
        public DateTime? ExpirationDateTimeUtc { get; set; }
        public SubscriptionStatus Status { get; set; }
    }

    public class ProductDownloadDetails
    {
        public List<DownloadableContent> DownloadableContents { get; set; }
        public List<SafetyCameraUpdateDetails> SafetyCameraUpdateDetails { get; set; }
    }

    public class ActivateHuntViewDlcResponse
    {
        public List<Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common.FileUnlockInfo> UnlockInfos { get; set; }
        /// <summary>
        /// Reuses the Common EmbeddedUnlock, whose segments pair offsets with bytes, next to the
        /// file unlock entries.
        /// </summary>
        public List<Networking.Omt.Dto.Common.EmbeddedUnlock> EmbeddedUnlockInfos { get; set; }
    }

    public class DlcProductsStatusResponse
    {
        /// <summary>
        /// ProductDetails serves both DownloadableContents and TrafficSubscriptions, so the two
        /// lists differ only in which property holds them.
        /// </summary>
        public List<ProductDetails> DownloadableContents { get; set; }
        public List<SafetyCameraSubscriptionDetails> SafetyCamerasSubscriptions { get; set; }
        public List<ProductDetails> TrafficSubscriptions { get; set; }
    }
}
