/*
 * Carries one device and the identifier of its target device list.
 */
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
  public  class AddDeviceRequest
    {
        public IDevice Device { get; set; }
        public string DeviceListId { get; set; }
    }
}
