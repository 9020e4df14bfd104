using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// The request to get the detailed device info for a specific device
    /// </summary>
    public class GetDetailedDeviceInfoRequest
    {
        /// <summary>
        /// The basic device info
        /// </summary>
        public IDeviceInfo DeviceInfo { get; set; }

        /// <summary>
        /// The language to return results
        /// </summary>
        public string Locale { get; set; }

        /// <summary>
        /// How the service should use caching for a request
        /// </summary>
        public RequestCacheLevel CacheLevel { get; set; }
    }

    /// <summary>
    /// Device may be null, since the constructor accepts it without a check.
    /// </summary>
    public class GetDetailedDeviceInfoResponse
    {
        private readonly IDetailedDeviceInfo m_device;

        private readonly bool m_isConnectAvailable;

        public IDetailedDeviceInfo Device => m_device;

        public bool IsConnectAvailable => m_isConnectAvailable;

        public GetDetailedDeviceInfoResponse(IDetailedDeviceInfo device, bool isConnectAvailable)
        {
            m_device = device;
            m_isConnectAvailable = isConnectAvailable;
        }
    }
}
