/*
 * Holds the key and boolean value the service returns after the consent is stored.
 */
using Newtonsoft.Json;

namespace Dorleren.Omt.Service.Net.Connect
{
    public class SetAccountDeviceSyncResponse
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("value")]
        public bool Value { get; set; }
    }
}
