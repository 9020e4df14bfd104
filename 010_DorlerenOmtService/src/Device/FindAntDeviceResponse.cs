using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// Respose from the FindAntDevice method in the Device Service.
   /// </summary>
   public class FindAntDeviceResponse
   {
      /// <summary>
      /// A null info is accepted and passed through as is.
      /// </summary>
      private readonly IDeviceInfo m_deviceInfo;

      /// <summary> Device info found through ant </summary>
      public IDeviceInfo DeviceInfo
      {
         get{ return m_deviceInfo; }
      }

      /// <summary>
      /// Constructor
      /// </summary>
      public FindAntDeviceResponse(IDeviceInfo info)
      {
         // No null check, so DeviceInfo can be null.
         m_deviceInfo = info;
      }
   }
}
