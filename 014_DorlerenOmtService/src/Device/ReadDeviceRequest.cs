/*
 * Mutable request holding device info, a friendly client name and a locale, none of them
 * validated.
 */
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    public class ReadDeviceRequest
    {
        public IDeviceInfo DeviceInfo { get; set; }
        public string FriendlyClientName { get; set; }
        public string Locale { get; set; }
    }
}
