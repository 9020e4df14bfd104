using System.Collections.Generic;

using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Dlc
{
    /// <summary>
    /// Represents a request to query details on associated downloads for the given product
    /// </summary>
    public class ProductDownloadDetailsRequest : ICacheRequest
    {
        /// <summary>
        /// The device connected
        /// </summary>
        public IDevice Device
        {
            // Request for details of downloads tied to the given part numbers for this device and
            // locale.
            get;
            set;
        }

        /// <summary>
        /// The device locale string
        /// </summary>
        public string Locale
        {
            get;
            set;
        }

        /// <summary>
        /// Part numbers to fetch details for
        /// </summary>
        public IEnumerable<string> PartNumbers
        {
            get;
            set;
        }

        /// <summary>
        /// How items of the request will be cached
        /// </summary>
        public RequestCacheLevel CacheLevel
        {
            // Controls whether results for this request may come from or go into the cache.
            get;
            set;
        }
    }
}
