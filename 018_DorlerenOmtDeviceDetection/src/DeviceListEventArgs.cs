using System;
using System.Collections.Generic;
using System.Linq;

using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Device.Detection
{
    /// <summary>
    /// Event arguments for connection and removal of devices
    /// </summary>
    public class DeviceListEventArgs : EventArgs
    {
        /// <summary>
        /// Gets inserted devices
        /// </summary>
        public IEnumerable<IDeviceInfo> Inserted { get; }

        /// <summary>
        /// Gets removed devices
        /// </summary>
        public IEnumerable<IDeviceInfo> Removed { get; }

        /// <summary>
        /// Gets devices which are remountable to Mass Storage Mode
        /// </summary>
        public IEnumerable<IDeviceInfo> Remountable { get; }

        /// <summary>
        /// Gets the unsupported devices which where inserted
        /// </summary>
        public IEnumerable<IUnsupportedDevice> UnsupportedInserted { get; }

        /// <summary>
        /// Gets the unsupported devices which where removed
        /// </summary>
        public IEnumerable<IUnsupportedDevice> UnsupportedRemoved { get; }

        /// <summary>
        /// Initializes a new DeviceListEventArgs.
        /// </summary>
        /// <param name="inserted">The list of inserted devices.</param>
        /// <param name="removed">The list of removed devices.</param>
        /// <param name="remountable">The list of devices remountable to Mass Storage Mode.</param>
        /// <param name="unsupportedInserted">The list of inserted unsupported devices.</param>
        /// <param name="unsupportedRemoved">The list of removed unsupported devices.</param>
        public DeviceListEventArgs(IEnumerable<IDeviceInfo> inserted, IEnumerable<IDeviceInfo> removed, IEnumerable<IDeviceInfo> remountable, IEnumerable<IUnsupportedDevice> unsupportedInserted, IEnumerable<IUnsupportedDevice> unsupportedRemoved)
        {
            // Every null argument becomes an empty sequence, so handlers may enumerate all five
            // properties without null checks.
            Inserted = inserted ?? Enumerable.Empty<IDeviceInfo>();
            // The sequences are not copied, so a caller that later changes a passed collection
            // changes what handlers see.
            Removed = removed ?? Enumerable.Empty<IDeviceInfo>();
            // Remountable devices are reported separately from Inserted, so one event can announce
            // both kinds.
            Remountable = remountable ?? Enumerable.Empty<IDeviceInfo>();
            // Unsupported devices use IUnsupportedDevice rather than IDeviceInfo and stay in their
            // own lists.
            UnsupportedInserted = unsupportedInserted ?? Enumerable.Empty<IUnsupportedDevice>();
            UnsupportedRemoved = unsupportedRemoved ?? Enumerable.Empty<IUnsupportedDevice>();
        }
    }
}
