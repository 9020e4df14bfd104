using System.Collections.Generic;
using Dorleren.Omt.Service.WhiteLabelCheckout;
using Networking.Omt.Dto.ShopService;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    /// <summary>
    /// Mutable state passed between checkout steps; each step completes with this same object.
    /// </summary>
    public class WhiteLabelCheckoutConfig
    {
        public string OrderId { get; set; }
        public IPurchasableItem PurchasableItem { get; set; }

        /// <summary>
        /// <see cref="UI.WhiteLabelCheckout.WhiteLabelCheckoutRequest.Locale"/>
        /// </summary>
        public string Locale { get; set; }
        /// <summary>
        /// Copied from WhiteLabelCheckoutRequest.PromotionCodes, which may be null.
        /// </summary>
        public IEnumerable<string> PromotionCodes { get; set; }
        /// <summary>
        /// <see cref="UI.WhiteLabelCheckout.WhiteLabelCheckoutRequest.Country"/>
        /// </summary>
        public ICountry Country { get; set; }
        
        /// <summary>
        /// GraphQL Dlc ProductTypes do not map 1-1 across the platform.
        /// During purchase flow, keep track of the ProductType assigned to the product we are searching for.
        ///
        /// Purchaseable Dlc ProductTypes:
        /// SafetyCamera
        /// TrafficSubscription
        /// FutureTrafficSubscription
        /// </summary>
        public ProductType ProductType { get; set; }
        public OrderStatus OrderStatus { get; set; }
        public WhiteLabelCheckoutRequest.WlcFlowType FlowType { get; set; }
    }
}
