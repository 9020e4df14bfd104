/*
 * Pairs a required device list id with a list of devices exposed read-only. The KnownType
 * attributes let the IDevice entries serialize as either concrete device class.
 */
using Dorleren.Omt.Device.DataTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Contains the Response information after attempting to remove device by Device List ID
    /// </summary>
    [DataContract]
    [KnownType(typeof(DorlerenDevice))]
    [KnownType(typeof(DetailedDevice))]
    public class RemoveDeviceResponse
    {
        [DataMember(Order = 0, Name = "Devices")]
        private readonly List<IDevice> m_devices;

        [DataMember(Order = 1, Name = "DeviceListId")]
        private readonly string m_deviceListId;

        public IReadOnlyList<IDevice> Devices
        {
            get { return m_devices.AsReadOnly(); }
        }

        public string DeviceListId
        {
            get { return m_deviceListId;}
        }

        public RemoveDeviceResponse(string deviceListId, IEnumerable<IDevice> devices )
        {
            // Null, empty or whitespace-only ids throw; for example, "  " fails here.
            if (string.IsNullOrWhiteSpace(deviceListId))
            {
                throw new ArgumentException("deviceListID can not be empty");
            }

            devices = devices ?? System.Linq.Enumerable.Empty<IDevice>();

            // An incoming List is stored itself rather than copied, so the caller's later changes
            // show through Devices. Any other sequence is copied with ToList.
            m_devices = devices as System.Collections.Generic.List<IDevice>
                         ?? devices.ToList();

            m_deviceListId = deviceListId;
        }
    }
}
