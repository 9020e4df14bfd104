using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// The request data for GetAttachedDevice.
   /// </summary>
   public class GetAttachedDeviceRequest
   {
      /// <summary> The Unit ID of the target device. </summary>
      public uint UnitId { get; set; }
   }
}
