/*
 * Holds the result of adding devices: a device list identifier and its devices, both fixed in the
 * constructor. The data contract serializes the private fields as "Devices" and "DeviceListId",
 * and the getters expose them read-only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
  /// <summary>
  /// KnownType lets the serializer handle DorlerenDevice and DetailedDevice instances held as
  /// IDevice.
  /// </summary>
  [DataContract]
  [KnownType(typeof(DorlerenDevice))]
  [KnownType(typeof(DetailedDevice))]
  public  class AddDeviceResponse
    {
        [DataMember(Order = 0, Name = "Devices")]
        private readonly List<IDevice> m_devices;
        public IReadOnlyList<IDevice> Devices
        {
                    get
                    {
                        return m_devices.AsReadOnly();
                    }
        }

        [DataMember(Order = 1, Name = "DeviceListId")]
        private readonly string m_deviceListId;
        public string DeviceListId { get { return m_deviceListId; } }

        public AddDeviceResponse(string deviceListId, IEnumerable<IDevice> devices)
        {
            if (string.IsNullOrWhiteSpace(deviceListId)) { throw new ArgumentException("deviceListID can not be empty"); }

            devices = devices ?? Enumerable.Empty<IDevice>();
            // A List argument is kept without copying, so later caller changes to it show through
            // Devices.
            m_devices = devices as List<IDevice> ?? devices.ToList();

            m_deviceListId = deviceListId;
        }
    }
}
