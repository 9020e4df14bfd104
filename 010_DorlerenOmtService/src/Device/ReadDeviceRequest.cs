using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// The request data for ReadDevice.
   /// </summary>
   public class ReadDeviceRequest
   {
      /// <summary> The device's info to read the details of</summary>
      public IDeviceInfo DeviceInfo { get; set; }

      /// <summary> The locale to use for urls, etc</summary>
      public string Locale { get; set; }

      /// <summary> A <see cref="FriendlyClientName"/> used when the software needs to report itself to the Device Service. </summary>
      public string FriendlyClientName { get; set; }
   }
}
