using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Dlc
{
    /// <summary>
    /// Represents a request to discover applicable DLC for a device
    /// and the device locale
    /// </summary>
    public class GetDlcUpdatesRequest : ICacheRequest
    {
        /// <summary>
        /// Gets the device
        /// </summary>
        public IDevice Device
        {
            // Request for DLC that applies to this device in this locale.
            get;
            set;
        }

        /// <summary>
        /// Gets the locale
        /// </summary>
        public string Locale
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies how to cache service results
        /// </summary>
        public RequestCacheLevel CacheLevel
        {
            get;
            set;
        }
    }
}
