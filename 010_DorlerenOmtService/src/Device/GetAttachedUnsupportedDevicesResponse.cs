using System.Linq;
using System.Collections.Generic;

using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Represents a response containing a list of attached unsupported devices.
    /// </summary>
    public class GetAttachedUnsupportedDevicesResponse
    {
        private readonly List<IUnsupportedDevice> m_devices;

        /// <summary>
        /// A list of attached unsupported devices.
        /// </summary>
        public IReadOnlyList<IUnsupportedDevice> Devices
        {
            get { return m_devices.AsReadOnly(); }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public GetAttachedUnsupportedDevicesResponse(IEnumerable<IUnsupportedDevice> devices)
        {
            // A null input gives an empty list, and the devices are copied into a new list.
            m_devices = (devices ?? Enumerable.Empty<IUnsupportedDevice>()).ToList();
        }
    }
}
