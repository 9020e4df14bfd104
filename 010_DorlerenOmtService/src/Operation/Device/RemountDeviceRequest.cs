using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Operation.Device
{
    /// <summary>
    /// Holds a request detail for a device remount request.
    /// </summary>
    public class RemountDeviceRequest
    {
        /// <summary>
        /// The device to be remounted.
        /// </summary>
        public IDevice Device { get; set; }
    }
}
