/*
 * Carries the attached devices as a read-only list. The KnownType attributes name the four
 * concrete info and device classes that the interface-typed entries may be.
 */
using Dorleren.Omt.Device.DataTypes;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Device
{
    [DataContract]
    [KnownType(typeof(Dorleren.Omt.Device.Detection.DeviceInfo))]
    [KnownType(typeof(DorlerenDevice))]
    [KnownType(typeof(DetailedDeviceInfo))]
    [KnownType(typeof(DetailedDevice))]
    public class WhenDeviceAttachedResponse
    {
        /// <summary>
        /// List of devices that have been attached
        /// </summary>
        [DataMember(Order = 0, Name = "Devices")]
        private readonly List<IDeviceInfo> m_devices;

        public IReadOnlyList<IDeviceInfo> Devices
        {
            get
            {
                return m_devices.AsReadOnly();
            }
        }

        public WhenDeviceAttachedResponse(IEnumerable<IDeviceInfo> devices)
        {
            devices = devices ?? Enumerable.Empty<IDeviceInfo>();
            // ToList always makes a fresh copy, so later changes to the caller's sequence don't
            // reach Devices; a null argument gives an empty list.
            m_devices = devices.ToList();
        }
    }
}
