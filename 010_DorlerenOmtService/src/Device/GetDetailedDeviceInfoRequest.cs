using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// The request data for GetDetailedDeviceInfo.
   /// </summary>
   public class GetDetailedDeviceInfoRequest
   {
      /// <summary>The device's info to read the details of</summary>
      public IDeviceInfo DeviceInfo { get; set; }

      /// <summary>The locale to use for urls, etc</summary>
      public string Locale { get; set; }

      /// <summary>Specifies whether to use disk or network for the device details</summary>
      public RequestCacheLevel CacheLevel { get; set; }
   }
}
