using Newtonsoft.Json;

namespace Dorleren.Omt.Service.Consent
{
    /// <summary>
    /// Represents the data of the consent content
    /// </summary>
    public class ConsentCopy
    {
        /// <summary>
        /// Gets or sets the copy
        /// </summary>
        [JsonProperty("copy")]
        public string Copy { get; set; }

        /// <summary>
        /// Gets or sets the headline of this segment, if any
        /// </summary>
        [JsonProperty("headline")]
        public string Headline { get; set; }
    }
}
