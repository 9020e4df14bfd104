/*
 * Contract that SyncHelper implements: start sync operations for a compound request and fetch
 * automatic syncables for a device.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Util.Net.OAuth;

namespace Dorleren.Omt.Service.Shared.Sync
{
    public interface ISyncHelper
    {
        IEnumerable<OperationToken> StartSync(CompoundSyncRequest request);
        Task<GetSyncablesResponse> GetAutoSyncablesAsync(IDetailedDevice device, OAuthData oAuthData, string locale);
    }
}
