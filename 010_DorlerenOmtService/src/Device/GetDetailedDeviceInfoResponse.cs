using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// The response from GetDetailedDeviceInformation
   /// </summary>
   [DataContract]
   [KnownType(typeof(DetailedDeviceInfo))]
   [KnownType(typeof(DetailedDevice))]
   public class GetDetailedDeviceInfoResponse
   {
      /// <summary>
      /// The device may be null because the constructor does not check it.
      /// </summary>
      [DataMember(Order = 0, Name = "Device")]
      private readonly IDetailedDeviceInfo m_device;

      [DataMember(Order = 1, Name = "IsConnectAvailable")]
      private readonly bool m_isConnectAvailable;
      /// <summary>The DetailedDevice which was found.</summary>
      public IDetailedDeviceInfo Device
      {
         get { return m_device; }
      }

      /// <summary> Whether connect is available or not. True if contact is able to contact connect </summary>
      public bool IsConnectAvailable
      {
         get { return m_isConnectAvailable; }
      }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="device">the DetailedDevice found.</param>
      /// <param name="isConnectAvailable">whether connect service is available or not</param>
      public GetDetailedDeviceInfoResponse(IDetailedDeviceInfo device, bool isConnectAvailable)
      {
         // No validation, so a null device with isConnectAvailable true is allowed.
         m_device = device;
         m_isConnectAvailable = isConnectAvailable;
      }
   }
}
