using System.Collections.Generic;

using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Request for display details of the given unit ids.
    /// </summary>
    public class DeviceDisplayInfoRequest : ICacheRequest
    {
        /// <summary>
        /// Gets a list of unitIDs to perform a lookup for
        /// </summary>
        public List<long> UnitIds
        {
            get;
            set;
        }

        /// <summary>
        /// The device locale
        /// </summary>
        public string Locale
        {
            get;
            set;
        }

        /// <summary>
        /// The cache level for this request instance
        /// </summary>
        public RequestCacheLevel CacheLevel
        {
            get;
            set;
        }
    }
}
