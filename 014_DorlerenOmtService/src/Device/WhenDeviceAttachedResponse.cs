/*
 * Immutable response listing attached device infos, with a null input stored as an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    public class WhenDeviceAttachedResponse
    {
        readonly List<IDeviceInfo> m_devices;
        public IReadOnlyList<IDeviceInfo> Devices
        {
            get { return m_devices.AsReadOnly(); }
        }
        
        public WhenDeviceAttachedResponse(IEnumerable<IDeviceInfo> devices)
        {
            devices = devices ?? Enumerable.Empty<IDeviceInfo>();

            // ToList always builds a new list, even from a List, so later caller changes do not
            // reach Devices.
            m_devices = devices.ToList();
        }
    }
}
