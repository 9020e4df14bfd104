using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// The response from GetAttachedDevices
   /// </summary>
   [DataContract]
   public class GetAttachedDevicesResponse : IExtensibleDataObject
   {
      /// <summary>
      /// Serialized through the interface type, so concrete device info types must be resolvable by
      /// the serializer.
      /// </summary>
      [DataMember(Order = 0, Name = "Devices")]
      private readonly List<IDeviceInfo> m_devices;

      /// <summary>The devices which were found.</summary>
      public IReadOnlyList<IDeviceInfo> Devices
      {
         get { return m_devices.AsReadOnly(); }
      }

      /// <summary>Support for round-tripping versioned protocol buffer classes.</summary>
      public ExtensionDataObject ExtensionData { get; set; }

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="devices">the devices found.</param>
      public GetAttachedDevicesResponse(IEnumerable<IDeviceInfo> devices)
      {
         // A null input becomes an empty list, so Devices is never null.
         devices = devices ?? Enumerable.Empty<IDeviceInfo>();
         // An incoming List is stored by reference, so later changes made by the caller show
         // through Devices; any other sequence is materialized once.
         m_devices = devices as List<IDeviceInfo> ?? devices.ToList();
      }
   }
}
