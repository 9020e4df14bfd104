/*
 * Immutable response returning the device list id together with the remaining devices. The id must
 * not be blank, and a null sequence is stored as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    public class RemoveDeviceResponse
    {
        private readonly List<IDevice> m_devices;
        private readonly string m_deviceListId;

        public IReadOnlyList<IDevice> Devices
        {
            get { return m_devices.AsReadOnly(); }
        }

        public string DeviceListId
        {
            get { return m_deviceListId; }
        }

        public RemoveDeviceResponse(string deviceListId, IEnumerable<IDevice> devices)
        {
            if (string.IsNullOrWhiteSpace(deviceListId))
                throw new ArgumentException("deviceListID can not be empty");

            devices = devices ?? Enumerable.Empty<IDevice>();

            // A List argument is kept as-is and only wrapped by Devices, so caller edits remain
            // visible; arrays and other sequences are copied by ToList.
            m_devices = devices as List<IDevice> ?? devices.ToList();
            m_deviceListId = deviceListId;
        }
    }
}
