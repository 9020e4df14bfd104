using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
   /// <summary>
   /// The response contract from the GetDevices method in the DeviceService.
   /// </summary>
   [DataContract]
   [KnownType(typeof(DorlerenDevice))]
   [KnownType(typeof(DetailedDevice))]
   public class GetDevicesResponse
   {
      [DataMember(Order = 0, Name = "Devices")]
      private readonly List<IDevice> m_devices;
      [DataMember(Order = 1, Name = "DeviceListId")]
      private readonly string m_deviceListId;

      /// <summary>The list of devices detected. These will be detailed DorlerenDevices</summary>
      public IReadOnlyList<IDevice> Devices
      {
         get { return m_devices.AsReadOnly(); }
      }

      /// <summary>The id of the device list the devices belong to.</summary>
      public string DeviceListId
      {
         get
         {
            return m_deviceListId;
         }
      }

      /// <summary>
      /// Default constructor
      /// </summary>
      /// <param name="deviceListId"></param>
      /// <param name="devices"></param>
      public GetDevicesResponse(string deviceListId, IEnumerable<IDevice> devices)
      {
         // A null, empty or whitespace list id is rejected, since the id identifies the list on
         // which later change queries are based.
         if (string.IsNullOrWhiteSpace(deviceListId))
         {
            throw new ArgumentException("deviceListID can not be empty");
         }

         // A null device sequence becomes empty, so Devices is never null.
         devices = devices ?? Enumerable.Empty<IDevice>();
         //must cache devices in a list to ensure enumerables are not reenumerated
         m_devices = devices as List<IDevice> ?? devices.ToList();
         // The id is kept exactly as passed, with no trimming.
         m_deviceListId = deviceListId;
      }
   }
}
