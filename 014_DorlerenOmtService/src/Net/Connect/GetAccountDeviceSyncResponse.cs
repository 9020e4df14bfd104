/*
 * Holds the device-sync preference read back from the service as a key and boolean value.
 */
using Newtonsoft.Json;

namespace Dorleren.Omt.Service.Net.Connect
{
    public class GetAccountDeviceSyncResponse
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("value")]
        public bool Value { get; set; }
    }
}
