/*
 * Carries one scan's result as two read-only sequences: devices currently mounted and devices that
 * could be remounted.
 */
using System.Collections.Generic;

using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Device.Detection
{
    public class AttachedDeviceInfosDto
    {
        public IEnumerable<IDeviceInfo> CurrentlyMounted { get; }
        public IEnumerable<IDeviceInfo> Remountable { get; }

        public AttachedDeviceInfosDto(IEnumerable<IDeviceInfo> devices, IEnumerable<IDeviceInfo> remountable)
        {
            // Stored as given, so null stays null and a lazy query runs again each time it is
            // enumerated.
            this.CurrentlyMounted = devices;
            this.Remountable = remountable;
        }
    }
}
