using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Update;
using System;

namespace Dorleren.Omt.Express.Models
{
    /// <summary>
    /// Combination of a device with a pending install ready to start. This will be consumed
    /// by the progress dialog to know what is being installed, and to which device.
    /// </summary>
    public class DeviceInstall
    {
        /// <summary>
        /// List of updates to be installed.
        /// </summary>
        public UpdateGroup Update { get; }

        /// <summary>
        /// The device to install the updates.
        /// </summary>
        public IClientDevice Device { get; }

        /// <summary>
        /// Both arguments are required, so consumers may read Update and Device without null
        /// checks.
        /// </summary>
        public DeviceInstall(IClientDevice device, UpdateGroup update)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }
            if (update == null)
            {
                throw new ArgumentNullException(nameof(update));
            }

            Update = update;
            Device = device;
        }
    }
}
