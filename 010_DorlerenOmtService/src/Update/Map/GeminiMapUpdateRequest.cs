using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Update.Map
{
	/// <summary>
	/// Record profiling a request which gets a list of available maps.  This information is local for the attached device.
	/// </summary>
    public class GeminiMapUpdateRequest
	{
		/// <summary>
		/// Get or sets the device to get the update information for
        /// May be null.
		/// </summary>
		public IDevice Device { get; set; }

        /// <summary>
        /// Gets or sets the locale to request.
        /// </summary>
        public string Locale { get; set; }

        /// <summary>
        /// Gets or sets the level of caching.
        /// </summary>
        public RequestCacheLevel CacheLevel { get; set; }
	}
}
