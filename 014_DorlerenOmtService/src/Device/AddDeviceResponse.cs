using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Contains a list of devices
    /// </summary>
    public class AddDeviceResponse
    {
        private readonly List<IDevice> m_devices;
        private readonly string m_deviceListId;

        /// <summary>
        /// Devices
        /// </summary>
        public IReadOnlyList<IDevice> Devices => m_devices.AsReadOnly();

        /// <summary>
        /// The ID of the device list associated with this device.
        /// </summary>
        public string DeviceListId => m_deviceListId;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceListId">ID of the device list.</param>
        /// <param name="devices">List of devices accompanying this response.</param>
        public AddDeviceResponse(string deviceListId, IEnumerable<IDevice> devices)
        {
            // Whitespace-only IDs are rejected like null or empty ones; the message names the
            // argument but the type is ArgumentException, not ArgumentNullException.
            if (string.IsNullOrWhiteSpace(deviceListId))
                throw new ArgumentException("deviceListID can not be empty");

            devices = devices ?? Enumerable.Empty<IDevice>();
            // A List argument is kept as is rather than copied, so the caller's later changes to
            // that list show through Devices; any other sequence is copied.
            m_devices = devices as List<IDevice>
                        ?? devices.ToList();

            m_deviceListId = deviceListId;
        }
    }
}
