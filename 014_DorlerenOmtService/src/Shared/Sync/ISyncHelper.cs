using System.Collections.Generic;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Util.Net.OAuth;

namespace Dorleren.Omt.Service.Shared.Sync
{
    /// <summary>
    /// Starts syncs and works out which files a device still needs, from what is on the user's disk
    /// and on the device.
    /// </summary>
    public interface ISyncHelper
    {
        /// <summary>
        /// Starts syncing a set of data.
        /// </summary>
        /// <param name="request">A compound request that knows all the services and all their requests.</param>
        IEnumerable<OperationToken> StartSync(CompoundSyncRequest request);

        /// <summary>
        /// Get all files that need to be pulled onto that particular device provided what is on USER disk and what is already on device disk.
        /// </summary>
        Task<GetSyncablesResponse> GetAutoSyncablesAsync(IDetailedDevice device, OAuthData oAuthData, string locale);
    }
}
