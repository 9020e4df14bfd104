using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// The response from GetDetailedDevice.
   /// </summary>
   [DataContract]
   [KnownType(typeof(DetailedDevice))]
   public class GetDetailedDeviceResponse
   {
      /// <summary>
      /// Unlike ReadDeviceResponse, this type accepts a null device.
      /// </summary>
      [DataMember(Order = 0, Name = "Device")]
      private readonly IDetailedDevice m_device;

      // ReSharper disable once UnusedMember.Global
      /// <summary>The DetailedDevice which was found.</summary>
      public IDetailedDevice Device
      {
         get { return m_device; }
      }

      /// <summary>Creates a new instance of GetDetailedDeviceResponse</summary>
      public GetDetailedDeviceResponse(IDetailedDevice device)
      {
         // Stored without checking for null.
         m_device = device;
      }
   }
}
