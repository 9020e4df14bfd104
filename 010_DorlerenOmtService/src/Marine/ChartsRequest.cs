using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Container for settings to query for charts.
    /// </summary>
    public class ChartsRequest : ICacheRequest
    {
        /// <summary>
        /// The globally-unique identifier for the current customer.
        /// </summary>
        public string CustomerGuid { get; set; }

        /// <summary>
        /// Locale to use for images and description
        /// </summary>
        public string Locale { get; set; }

        /// <summary>
        /// The cache level for the request ('None' will force a request to the server).
        /// </summary>
        public RequestCacheLevel CacheLevel { get; set; }
    }
}
