using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Shared.Sync;

namespace Dorleren.Omt.Express.Sync
{
    /// <summary>
    /// Service to handle and wrap calls to proto sync methods
    /// </summary>
    public interface IClientSyncHelper
    {
        /// <summary>
        /// Synchronizes the syncable items to the device, computer, removable media, or a
        /// combination of these based on the input settings.
        /// </summary>
        ///<param name="request"> Includes:
        /// <param name="request.syncingDevice">The device receiving the data</param>
        /// <param name="request.syncablesInfo">The specific items to sync</param>
        /// <param name="request.syncCategory">The category this sync falls into</param>
        /// <param name="request.sourcePath">Optional. Defines a specific place where the syncables are sourced from</param>
        /// <param name="request.installationOptions">Optional. Defines where the data should be sourced, ex: device, computer</param>
        /// <param name="request.installationParameters">Optional. Defines sourcing paths for the installation options, if applicable</param>
        /// <param name="request.tokenReference">Optional. Used for pausing operations</param>
        /// <param name="request.backupOptions">Optional. Defines when and how the backups should be kept</param>
        /// <param name="request.onCompletedCallback">Optional. Allows the sync platform to callback an implementation. Use sparingly. Consider using events instead.
        /// <returns>A list of the asynchronous operation tokens for the various items to sync</returns>
        Task<ReadOnlyCollection<OperationToken>> StartSyncAsync(ClientSyncRequest request);

        /// <summary>
        /// Get any syncables which may be in the auto sync
        /// </summary>
        /// <param name="device">Device in question</param>
        /// <returns>Response body containing the syncables</returns>
        Task<GetSyncablesResponse> GetAutoSyncablesAsync(IClientDevice device);

        /// <summary>
        /// Enables the device to automatically start a sync when it's attached. Currently only
        /// drag and drop devices are supported
        /// </summary>
        /// <param name="device">Device in question</param>
        Task EnableAutoSyncAsync(IClientDevice device);

        /// <summary>
        /// Disables the device from automatically starting a sync when it's attached
        /// </summary>
        /// <param name="device">Device in question</param>
        Task DisableAutoSyncAsync(IDetailedDevice device);

        /// <summary>
        /// Adds the device to a blacklist and subsequently prevents it from being auto synced until
        /// it's removed from the blacklist, or it times out. Currently only drag and drop devices
        /// are supported.
        /// </summary>
        /// <param name="device">Device in question</param>
        /// <param name="timeout">Timeout for how long the blackout period lasts. Default 5 minutes.</param>
        void BlackoutDevice(IDevice device, TimeSpan timeout = default(TimeSpan));

        /// <summary>
        /// Removes the device from a blacklist and allows it to be automatically synced
        /// </summary>
        /// <param name="device">Device in question</param>
        void ClearBlackout(IDevice device);
    }
}
