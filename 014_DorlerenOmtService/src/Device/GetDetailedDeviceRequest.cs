using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// The request to get the detailed device for a specific device
    /// </summary>
    public class GetDetailedDeviceRequest
    {
        /// <summary>
        /// The active device
        /// </summary>
        public IDevice Device { get; set; }

        /// <summary>
        /// The language to return results
        /// </summary>
        public string Locale { get; set; }
    }
}
