using Newtonsoft.Json;

namespace Dorleren.Omt.Express.Models
{
    /// <summary>
    /// The outer JSON object is ignored. Most fields are removed since we don't need them, but available in the file.
    /// </summary>
    public sealed class GeolocationCountries
    {
        /// <summary>
        /// List of the two letter country codes.
        /// </summary>
        [JsonProperty("countries")]
        public string[] Countries { get; set; }
    }
}
