using System.Collections.Generic;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Notifications
{
    /// <summary>
    /// A simple request class that holds a reference to the locale we want to retrieve
    /// Notifications for.
    /// </summary>
    public class NotificationRequest
    {
        /// <summary>
        /// Gets the Locale.
        /// </summary>
        public string Locale { get; set; }

        /// <summary>
        /// Gets the Devices.
        /// </summary>
        public IEnumerable<IDetailedDevice> Devices { get; set; }

        /// <summary>
        /// Controls server request for cached or fresh result.
        /// </summary>
        public RequestCacheLevel CacheLevel { get; set; }
    }
}
