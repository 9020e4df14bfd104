/*
 * Pairs a region part number with a map section part number.
 */
namespace Dorleren.Omt.Service.Operation.Map
{
    using Newtonsoft.Json;

    public class GeminiMapSectionIdentifier
    {
        public string RegionPartNumber { get; set; }

        /// <summary>
        /// Read and written in JSON under the key MapImagePartNumber.
        /// </summary>
        [JsonProperty("MapImagePartNumber")]
        public string MapSectionPartNumber { get; set; }
    }
}
