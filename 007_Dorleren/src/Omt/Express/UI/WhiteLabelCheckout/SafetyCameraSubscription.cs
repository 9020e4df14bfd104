/*
 * Newtonsoft.Json models for a safety camera details response: a top-level object holds an id and
 * a list of subscription entries. Each entry describes one product, with its trial flag, duration,
 * image and product type. Some C# names differ from their JSON keys, so the JsonProperty
 * attributes, not the property names, decide the mapping.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public class SafetyCameraDetailsResponse
    {
        [JsonProperty("$id")]
        public string Id { get; set; }

        [JsonProperty("SafetyCamerasDetails")]
        public List<SafetyCameraSubscription> SafetyCamerasDetails { get; set; }

    }

    public class SafetyCameraSubscription
    {
        [JsonProperty("$id")]
        public string SafetyCameraId { get; set; }

        /// <summary>
        /// Filled from the JSON ProductId key.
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
        /// Nullable, so an absent or null duration stays null instead of becoming zero.
        /// </summary>
        [JsonProperty("DurationInDays")]
        public long? DurationInDays { get; set; }

        [JsonProperty("ImageUrl")]
        public string ImageUrl { get; set; }

        /// <summary>
        /// The JSON Description key fills this property, separate from SubscriptionDescription.
        /// </summary>
        [JsonProperty("Description")]
        public string SafetyCameraDescription { get; set; }

        [JsonProperty("ProductType")]
        public long? ProductType { get; set; }
    }
}
