using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Specifies settings for the function to query chart information.
    /// </summary>
    public class ChartManifestRequest : ICacheRequest
    {
        public string CustomerGuid { get; set; }
        public string SellableChartRegionId { get; set; }
        public string Locale { get; set; }
        /// <summary>
        /// Carries the cache level required by ICacheRequest; the other settings pick customer,
        /// region and locale.
        /// </summary>
        public RequestCacheLevel CacheLevel { get; set; }
    }
}
