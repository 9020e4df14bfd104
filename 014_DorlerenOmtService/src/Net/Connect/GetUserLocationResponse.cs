/*
 * Maps the profile location JSON. It holds the country code, whether that code is verified, and
 * the profile id.
 */
using Newtonsoft.Json;

namespace Dorleren.Omt.Service.Net.Connect
{
    public class GetUserLocationResponse
    {
        [JsonProperty("countryCode")]
        public string CountryCode { get; set; }

        [JsonProperty("countryCodeVerified")]
        public bool CountryCodeVerified { get; set; }

        /// <summary>
        /// Typed as object, so it keeps whatever JSON value arrives, including null.
        /// </summary>
        [JsonProperty("countryCodeVerifiedTimestamp")]
        public object CountryCodeVerifiedTimestamp { get; set; }
        
        [JsonProperty("userProfileId")]
        public int UserProfileId { get; set; }
    }
}
