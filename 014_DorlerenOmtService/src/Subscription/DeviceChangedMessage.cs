/*
 * Message listing inserted and removed devices; null lists become empty ones so subscribers can
 * iterate without checks.
 */
using System.Collections.Generic;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Subscription {
    public class DeviceChangedMessage : IMessage {
        public IList<IDetailedDevice> Inserted { get; }
        public IList<IDeviceInfo> Removed { get; }

        public DeviceChangedMessage( IList<IDetailedDevice> inserted, IList<IDeviceInfo> removed )
        {
            // A non-null list is kept by reference, not copied.
            Inserted = inserted ?? new List<IDetailedDevice>();
            Removed = removed ?? new List<IDeviceInfo>();
        }
    }
}
