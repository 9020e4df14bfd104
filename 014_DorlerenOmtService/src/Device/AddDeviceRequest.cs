using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Add device request.
    /// </summary>
    public class AddDeviceRequest
    {
        /// <summary>
        /// The device in question.
        /// </summary>
        public IDevice Device { get; set; }

        /// <summary>
        /// Device list ID.
        /// </summary>
        public string DeviceListId { get; set; }
    }
}
