using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// The request data for GetDetailedDevice.
   /// </summary>
   public class GetDetailedDeviceRequest
   {
      /// <summary> the device to read the details of</summary>
      public IDevice Device { get; set; }

      /// <summary>The locale to use for urls, etc</summary>
      public string Locale { get; set; }
   }
}
