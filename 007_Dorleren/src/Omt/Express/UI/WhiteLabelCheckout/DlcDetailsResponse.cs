/*
 * JSON response model for downloadable-content details, deserialized with Newtonsoft attributes,
 * in which several property names differ from their JSON keys. Safety camera entries and traffic
 * entries share the `ProductSubscription` shape.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public class DlcDetailsResponse
    {
        [JsonProperty("$id")]
        public string Id { get;  set; }
        
        [JsonProperty("SafetyCamerasDetails")]
        public List<ProductSubscription> SafetyCamerasDetails { get; set;}

        /// <summary>
        /// The JSON key "Products" fills `TrafficDetails`, not a property of the same name.
        /// </summary>
        [JsonProperty("Products")]
        public List<ProductSubscription> TrafficDetails { get; set; }
    }
    
    public class ProductSubscription
    {
        [JsonProperty("$id")]
        public string ProductId { get;  set; }
        
        /// <summary>
        /// The JSON key "ProductId" is stored in `RegionId`, while `ProductId` holds the "$id"
        /// value above.
        /// </summary>
        [JsonProperty("ProductId")]
        public string RegionId { get; set; }
        
        [JsonProperty("SubscriptionDescription")]
        public string SubscriptionDescription { get; set; }
        
        [JsonProperty("Name")]
        public string Name { get; set; }
        
        [JsonProperty("IsTrial")]
        public bool IsTrial { get; set; }
        
        [JsonProperty("PartNumber")]
        public string PartNumber { get; set; }

        /// <summary>
        /// Nullable, so a missing or null JSON value reads as null rather than zero.
        /// </summary>
        [JsonProperty("DurationInDays")]
        public long? DurationInDays { get; set; }
        
        [JsonProperty("ImageUrl")]
        public string ImageUrl { get; set; }
        
        /// <summary>
        /// The JSON key "Description" fills `ProductDescription`, kept apart from
        /// `SubscriptionDescription`.
        /// </summary>
        [JsonProperty("Description")]
        public string ProductDescription { get; set; }
        
        [JsonProperty("ProductType")]
        public long? ProductType { get; set; }
    }
}
