/*
 * Message listing attached and detached devices; either list may be passed as null and becomes
 * empty, while a non-null list is kept by reference.
 */
using System.Collections.Generic;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Subscription {
    public class DeviceConnectionChangedMessage : IMessage {
        public IList<IDeviceInfo> Attached { get; }
        public IList<IDeviceInfo> Detached { get; }

        public DeviceConnectionChangedMessage( IList<IDeviceInfo> attached, IList<IDeviceInfo> detached )
        {
            Attached = attached ?? new List<IDeviceInfo>();
            Detached = detached ?? new List<IDeviceInfo>();
        }
    }
}
