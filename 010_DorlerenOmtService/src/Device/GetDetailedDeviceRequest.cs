using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// The request data for GetDetailedDevice.
   /// </summary>
   [DataContract]
   [KnownType(typeof(DorlerenDevice))]
   [KnownType(typeof(DetailedDevice))]
   public class GetDetailedDeviceRequest
   {
      /// <summary> the device to read the details of</summary>
      [DataMember(Order = 0, Name = "Device")]
      public IDevice Device { get; set; }

      /// <summary>The locale to use for urls, etc</summary>
      [DataMember(Order = 1, Name = "Locale")]
      public string Locale { get; set; }
   }
}
