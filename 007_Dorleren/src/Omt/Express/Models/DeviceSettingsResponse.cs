/*
 * JSON shapes for device settings, mapped to properties by Newtonsoft attribute names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Dorleren.Omt.Express.Models
{
    public class DeviceSettingsResponse
    {
        [JsonProperty("supportedLanguages")]
        public List<DeviceSettingsLanguageResponse> SupportedLanguages { get; set; }

        /// <summary>
        /// Filled from the JSON "mountingSide" field, whatever the property name says.
        /// </summary>
        [JsonProperty("mountingSide")]
        public string Wrist { get; set; }

        [JsonProperty("screenOrientation")]
        public string ScreenOrientation { get; set; }
    }

    public class DeviceSettingsLanguageResponse
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
