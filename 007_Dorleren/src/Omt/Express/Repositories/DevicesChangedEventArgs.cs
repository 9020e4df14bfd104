using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Express.Models;

namespace Dorleren.Omt.Express.Repositories
{
    /// <summary>
    /// The devices that a change of the repository added or changed, and those it removed.
    /// </summary>
    public class DevicesChangedEventArgs : EventArgs
    {
        public DevicesChangedEventArgs(IEnumerable<IClientDevice> newDevices, IEnumerable<IClientDevice> removedDevices = null)
        {
            NewDevices = newDevices.ToList();
            RemovedDevices = (removedDevices ?? Enumerable.Empty<IClientDevice>()).ToList();
        }

        /// <summary>Devices added or changed.</summary>
        public IReadOnlyList<IClientDevice> NewDevices { get; }

        public IReadOnlyList<IClientDevice> RemovedDevices { get; }

        /// <summary>The added or changed device with this unit id, or null when the change holds none.</summary>
        public IClientDevice Find(uint unitId) => NewDevices.FirstOrDefault(d => d.UnitId == unitId);
    }
}
