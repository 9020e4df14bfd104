/*
 * Abstract base for a mounted device, holding an identifier, a device type and a mount time. Two
 * devices are equal only when all three values match, and the hash combines the same three so
 * equal devices hash alike.
 */
using System;

namespace DeviceManagement
{
    internal abstract class Device : IDevice
    {
        internal Device(string id, DeviceType deviceType, DateTime mountTime)
        {
            Id = id;
            DeviceType = deviceType;
            MountTime = mountTime;
        }

        internal string Id { get; }
        public DeviceType DeviceType { get; }
        public DateTime MountTime { get; }

        public override bool Equals(object obj)
        {
            return obj is Device device &&
                   Id == device.Id &&
                   DeviceType == device.DeviceType &&
                   MountTime == device.MountTime;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Id, DeviceType, MountTime);
        }
    }
}
