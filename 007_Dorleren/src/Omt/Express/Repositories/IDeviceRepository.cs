using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.Repositories
{
    /// <summary>
    /// Reads and Writes device data to disk.
    /// </summary>
    public interface IDeviceRepository
    {
        /// <summary>
        /// Subscribe to event to know when the collection changes.
        /// </summary>
        event EventHandler<DevicesChangedEventArgs> DevicesChanged;

        /// <summary>
        /// Must call this after making modifications to the device
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        Task AddDeviceAsync(Models.IClientDevice device);

        /// <summary>
        /// Tries to read the device from disk and write it to the cache
        /// </summary>
        /// <param name="unitId"></param>
        /// <returns></returns>
        Task<Models.IClientDevice> ReadDeviceAsync(uint unitId);

        /// <summary>
        /// Updates the device on disk
        /// </summary>
        /// <param name="device">Device to persist</param>
        /// <returns></returns>
        Task UpdateDeviceAsync(Models.IClientDevice device);

        /// <summary>
        /// Removes the device from cache and disk
        /// </summary>
        /// <param name="device">Device to remove</param>
        /// <returns></returns>
        Task RemoveDeviceAsync(Models.IClientDevice device);

        /// <summary>
        /// Reads all data from disk
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<Models.IClientDevice>> GetAllDevicesAsync();
    }
}
