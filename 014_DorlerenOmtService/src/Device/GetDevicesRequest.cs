/*
 * Plain mutable request holding a device list id and a locale; neither is validated.
 */
namespace Dorleren.Omt.Service.Device
{
    public class GetDevicesRequest
    {
        public string DeviceListId { get; set; }
        public string Locale { get; set; }
    }
}
