/*
 * Maps one ephemeris list entry: "gpsHours" and the base64 "data" string.
 */
using Newtonsoft.Json;

namespace Dorleren.Omt.Service.Net.Ephemeris
{
    public class EphemerisMtkResponseDto
    {
        [JsonProperty("gpsHours")]
        public long GpsHours { get; set; }

        [JsonProperty("data")]
        public string DataString { get; set; }
    }
}
