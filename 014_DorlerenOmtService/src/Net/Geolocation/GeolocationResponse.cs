/*
 * Maps the geolocation JSON field "country" to CountryCode.
 */
using Newtonsoft.Json;

namespace Dorleren.Omt.Service.Net.Geolocation
{
    public class GeolocationResponse
    {
        [JsonProperty("country")]
        public string CountryCode { get; set; }
    }
}
