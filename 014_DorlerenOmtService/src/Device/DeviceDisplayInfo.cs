using System.Collections.Generic;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// The request to get required device info based on UnitIDs and language
    /// </summary>
    public class DeviceDisplayInfoRequest : ICacheRequest
    {
        /// <summary>
        /// Gets or sets the collection of UnitIds for which to retrieve device information.
        /// </summary>
        public List<long> UnitIds { get; set; }

        /// <summary>
        /// Gets or sets the locale used to localize the response.
        /// </summary>
        public string Locale { get; set; }

        /// <summary>
        /// Gets or sets the cache level to use
        /// </summary>
        public RequestCacheLevel CacheLevel { get; set; }
    }

    /// <summary>
    /// Result of a display-info lookup: resolved devices plus the unit IDs that could not be
    /// resolved.
    /// </summary>
    public class DeviceDisplayInfoResponse
    {
        private readonly List<DisplayDevice> m_displayDevices;
        private readonly List<long> m_failedDevices;

        public IReadOnlyList<DisplayDevice> DisplayDevices => m_displayDevices.AsReadOnly();
        public IReadOnlyList<long> FailedDevices => m_failedDevices.AsReadOnly();

        /// <summary>
        /// Null lists become empty ones, so callers never have to check the properties for null.
        /// </summary>
        public DeviceDisplayInfoResponse(List<DisplayDevice> displayDevices, List<long> failedDevices)
        {
            m_displayDevices = displayDevices ?? new List<DisplayDevice>();
            m_failedDevices = failedDevices ?? new List<long>();
        }
    }
}
