namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// Contains requests parameter of the device service's GetDevices method.
   /// </summary>
   public class GetDevicesRequest
   {
      /// <summary>This id is the specific device list which requests whatever had been added or removed since the last query to the list.</summary>
      public string DeviceListId { get; set; }

      /// <summary>If null, will default to <see cref="System.Globalization.CultureInfo.CurrentCulture"/></summary>
      public string Locale { get; set; }
   }
}
