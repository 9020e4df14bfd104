using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// The request data for RemoveDevice.
   /// </summary>
   public class RemoveDeviceRequest
   {
      /// <summary>The device to remove</summary>
      public IDevice Device { get; set; }

      /// <summary> The device list to remove from.</summary>
      public string DeviceListId { get; set; }
   }
}
