using System.Net.Http;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Utility;
using NLog;

namespace Dorleren.Omt.Service.Update.Map {
    /// <summary>
    /// Get available map updates for the given Gemini device
    /// </summary>
    public class GeminiMapUpdateRequest {
        /// <summary>
        /// Device to check for available map updates
        /// </summary>
        public IDevice Device { get; set; }
        /// <summary>
        /// Desired locale for the response
        /// </summary>
        public string Locale { get; set; }
        /// <summary>
        /// Level of caching for this request
        /// </summary>
        public RequestCacheLevel CacheLevel { get; set; }
    }
}
