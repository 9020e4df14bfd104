using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Express.Models;

namespace Dorleren.Omt.Express.Repositories
{
    /// <summary>
    /// The devices of the repository after a change, with fresh instances for those that changed.
    /// </summary>
    public class DevicesChangedEventArgs : EventArgs
    {
        public DevicesChangedEventArgs(IEnumerable<IClientDevice> devices)
        {
            Devices = devices.ToList();
        }

        public IReadOnlyList<IClientDevice> Devices { get; }

        /// <summary>The device with this unit id, or null when the repository holds none.</summary>
        public IClientDevice Find(uint unitId) => Devices.FirstOrDefault(d => d.UnitId == unitId);
    }
}
