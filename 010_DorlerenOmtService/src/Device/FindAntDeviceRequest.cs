using System.Collections.Generic;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
   /// <summary> Find ANT device request object </summary>
   public class FindAntDeviceRequest
   {
      /// <summary> Allow find only from this set of capabilities </summary>
      public List<IDeviceIdentifier> Whitelist { get; set; }

      /// <summary> Allow finding device from all capabilities except from the range </summary>
      public List<IDeviceIdentifier> Blacklist { get; set; }
   }
}
