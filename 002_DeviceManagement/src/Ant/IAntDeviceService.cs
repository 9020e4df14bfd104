using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DeviceManagement.Ant
{
    /// <summary>
    /// Interface for ANT deviceservice
    /// </summary>
    public interface IAntDeviceService
	{
        /// <summary>
        /// Controls if device monitoring should keep the device open
        /// </summary>
        /// <param name="enable">Enables/disables keeping the device open</param>
        /// <param name="timeout">Determines the duration before which the device is released after find device</param>
        void KeepAlive(bool enable, TimeSpan timeout);

        /// <summary>
        /// Sets devices that ant manager should be looking for
        /// </summary>
        /// <param name="whitelist">List of the devices that should be monitered for.</param>
        void SetAntWhitelist(IEnumerable<AntDeviceId> whitelist);

        /// <summary>
        /// Returns ant stick presence information
        /// </summary>
        /// <returns>Ant stick status</returns>
        AntStickStatus GetAntStickStatus();

        /// <summary>
        /// Returns the first Ant FS device that is found.
        /// </summary>
        /// <param name="whitelist">Device Id filters</param>
        /// <param name="blacklist">Device Id filters</param>
        /// <param name="token">The CancellationToken</param>
        /// <returns></returns>
        Task<IAntDevice> FindAntDeviceAsync(AntDeviceId[] whitelist = null, AntDeviceId[] blacklist = null, CancellationToken token = default);
	}
}
