using Newtonsoft.Json;

namespace Dorleren.Omt.Service.Consent
{
    /// <summary>
    /// Represents the data of the consent content links
    /// </summary>
    public class ConsentLink
    {
        /// <summary>
        /// Gets or sets the text of the consent link
        /// </summary>
        [JsonProperty("text")]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the url of the consent link
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
