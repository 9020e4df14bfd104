/*
 * Mutable request pairing a device with a device list id; neither is validated.
 */
namespace Dorleren.Omt.Service.Device
{
    using Dorleren.Omt.Device.DataTypes;

    public class RemoveDeviceRequest
    {
        public IDevice Device { get; set; }

        public string DeviceListId { get; set; }
    }
}
