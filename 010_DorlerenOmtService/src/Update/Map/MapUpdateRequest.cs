using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Update.Map
{
    /// <summary>
    /// DTO which represents a request to retrieve information about updateable maps
    /// </summary>
    public class MapUpdateRequest
    {
        /// <summary>
        /// Gets the device mapProduct for which to get updates
        /// </summary>
        public IDevice Device { get; set; }

        /// <summary>
        /// Gets the locale to request updates for
        /// </summary>
        public string Locale { get; set; }

        /// <summary>
        /// Gets the level of cachability of the request.
        /// </summary>
        public RequestCacheLevel CacheLevel { get; set; }
    }
}
