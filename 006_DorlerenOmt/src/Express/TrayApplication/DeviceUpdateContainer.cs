using System.Collections.Generic;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Update;

namespace Dorleren.Omt.Express.TrayApplication
{
    /// <summary>
    /// A device and the updates found for it, which the tray announces.
    /// </summary>
    public class DeviceUpdateContainer
    {
        public DeviceUpdateContainer(IDevice device, IEnumerable<IUpdate> updates)
        {
            Device = device;
            Updates = updates;
        }

        public IDevice Device { get; }

        public IEnumerable<IUpdate> Updates { get; }
    }
}
