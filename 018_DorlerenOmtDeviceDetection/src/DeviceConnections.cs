using System.Collections.Generic;
using System.Linq;

using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Device.Detection
{
    /// <summary>
    /// Holds one change set: devices that appeared and devices that disappeared since the previous
    /// scan.
    /// </summary>
    public class DeviceConnections
    {
        /// <summary>
        /// Gets the new set of found attached devices
        /// </summary>
        public IEnumerable<IDeviceInfo> AttachedDevices { get; private set; }

        /// <summary>
        /// Gets the new set of found detached devices
        /// </summary>
        public IEnumerable<IDeviceInfo> DetachedDevices { get; private set; }

        /// <summary>
        /// Initializes an instance of DeviceConnections
        /// </summary>
        /// <param name="attached">New set of found connected devices</param>
        /// <param name="detached">New set of found disconnected devices</param>
        public DeviceConnections(IEnumerable<IDeviceInfo> attached, IEnumerable<IDeviceInfo> detached)
        {
            // Stored as passed with no null substitution, so either property can be null when this
            // overload is used.
            AttachedDevices = attached;
            DetachedDevices = detached;
        }

        /// <summary>
        /// Initializes an instance of DeviceConnections with single device newly attached.
        /// </summary>
        /// <param name="attachedDevice">Newly attached device</param>
        public DeviceConnections(IDeviceInfo attachedDevice)
        {
            // A single-element list; the attached device itself is not checked for null, so the
            // list may hold a null entry.
            this.AttachedDevices = new List<IDeviceInfo>() { attachedDevice };
            this.DetachedDevices = Enumerable.Empty<IDeviceInfo>();
        }

        /// <summary>
        /// Initializes an empty instance of DeviceConnections.
        /// </summary>
        public DeviceConnections()
        {
            // Empty sequences rather than null, so consumers can enumerate both properties without
            // checks.
            this.AttachedDevices = Enumerable.Empty<IDeviceInfo>();
            this.DetachedDevices = Enumerable.Empty<IDeviceInfo>();
        }
    }
}
