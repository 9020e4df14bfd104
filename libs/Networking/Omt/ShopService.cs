/*
 * Talks to the shop service about countries, product details and prices, orders, the customer's
 * partner account and the products a customer holds, each method being one GET or POST through
 * ServiceClient. The customer GUID, taken from Optional and possibly null, decides whether the
 * customer's sign-in is sent, and with it a 401 becomes ITAuthorizationException. Methods that
 * return lists replace an empty answer with an empty list, while array results stay null on an
 * empty answer.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Networking.ITServices.Dto;
using Networking.Omt.Dto.ShopService;

namespace Networking.Omt
{
    /// <summary>
    /// The maker's shop: products, prices, orders and what a customer has bought.
    /// </summary>
    public interface IShopService
    {
        Task<IReadOnlyList<Country>> GetWhiteLabelCheckoutCountriesAsync();

        Task<RecommendedProduct[]> GetRecommendedProductsAsync(uint unitId, string locale);

        Task<ProductDetails> GetProductDetailsAsync(string partNumber);

        Task<PricedShoppingCartLine> GetProductPriceAsync(ProductPriceRequest request);

        Task AssociatePurchaseToUnitAsync(uint unitId, string partNumber);

        Task<ProductDetails[]> GetCustomerConflictingProductsAsync(string partNumber);

        Task<ShellOrderResponse> CreateShellOrderAsync(ShellOrderRequest request);

        Task<OrderDetails> GetOrderDetailsAsync(string orderId);

        Task<ScrIdsForOrderResponse> GetScrIdsForOrderAsync(string orderNumber);

        Task OptOutOfPartnerAccountAsync();

        Task<CustomerDisplayInfo> GetCustomerDisplayInfoAsync();

        Task<PartnerStatus?> GetCustomerPartnerStatusAsync();

        Task<ProductDetails[]> GetCustomerInactiveProductsAsync();

        Task<IReadOnlyCollection<ProductDetails>> GetPurchasedUnassociatedProductDetailsAsync(string locale);
    }

    public class ShopService : OmtClient, IShopService
    {
        public ShopService(ClientInfo clientInfo, IAuthDataProvider authDataProvider, Optional<CustomerGuid> customerGuid)
            : base(clientInfo, authDataProvider, customerGuid: customerGuid.Value)
        {
        }

        /// <summary>
        /// The answer is read as a List so that an empty body, which is read as null, can be
        /// replaced with an empty list behind the read-only interface.
        /// </summary>
        public async Task<IReadOnlyList<Country>> GetWhiteLabelCheckoutCountriesAsync() =>
            await GetAsync<List<Country>>("shop-service/countries").ConfigureAwait(false) ?? new List<Country>();

        /// <summary>
        /// The unit id in the path is the argument; this client is built with no unit of its own.
        /// </summary>
        public Task<RecommendedProduct[]> GetRecommendedProductsAsync(uint unitId, string locale) =>
            GetAsync<RecommendedProduct[]>($"shop-service/units/{unitId}/recommended-products", ("locale", locale));

        public Task<ProductDetails> GetProductDetailsAsync(string partNumber) =>
            GetAsync<ProductDetails>($"shop-service/products/{partNumber}");

        public Task<PricedShoppingCartLine> GetProductPriceAsync(ProductPriceRequest request) =>
            PostAsync<PricedShoppingCartLine>("shop-service/prices", request);

        /// <summary>
        /// The answer, if any, is read into object and discarded, so only an error status reaches
        /// the caller, as an exception.
        /// </summary>
        public Task AssociatePurchaseToUnitAsync(uint unitId, string partNumber) =>
            PostAsync<object>($"shop-service/units/{unitId}/purchases", new { partNumber });

        /// <summary>
        /// partNumber goes as a query parameter and is left out when null.
        /// </summary>
        public Task<ProductDetails[]> GetCustomerConflictingProductsAsync(string partNumber) =>
            GetAsync<ProductDetails[]>("shop-service/customer/conflicting-products", ("partNumber", partNumber));

        public Task<ShellOrderResponse> CreateShellOrderAsync(ShellOrderRequest request) =>
            PostAsync<ShellOrderResponse>("shop-service/orders", request);

        public Task<OrderDetails> GetOrderDetailsAsync(string orderId) =>
            GetAsync<OrderDetails>($"shop-service/orders/{orderId}");

        public Task<ScrIdsForOrderResponse> GetScrIdsForOrderAsync(string orderNumber) =>
            GetAsync<ScrIdsForOrderResponse>($"shop-service/orders/{orderNumber}/scr-ids");

        /// <summary>
        /// Posts {} as the body, because the opt-out carries no data of its own.
        /// </summary>
        public Task OptOutOfPartnerAccountAsync() =>
            PostAsync<object>("shop-service/customer/partner-account/opt-out", new { });

        public Task<CustomerDisplayInfo> GetCustomerDisplayInfoAsync() =>
            GetAsync<CustomerDisplayInfo>("shop-service/customer");

        /// <summary>
        /// Reading into a nullable enum lets an empty answer body come back as null rather than as
        /// the enum's first value.
        /// </summary>
        public Task<PartnerStatus?> GetCustomerPartnerStatusAsync() =>
            GetAsync<PartnerStatus?>("shop-service/customer/partner-status");

        public Task<ProductDetails[]> GetCustomerInactiveProductsAsync() =>
            GetAsync<ProductDetails[]>("shop-service/customer/inactive-products");

        public async Task<IReadOnlyCollection<ProductDetails>> GetPurchasedUnassociatedProductDetailsAsync(string locale) =>
            await GetAsync<List<ProductDetails>>("shop-service/customer/unassociated-products", ("locale", locale)).ConfigureAwait(false) ?? new List<ProductDetails>();
    }
}
