using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Util
{
    public interface IDownloadUtil
    {
        /// <summary>Attempts to clear map cache.</summary>
        /// <remarks>Faults: UnauthorizedFault</remarks>
        /// <param name="spaceNeeded">space needed for downloading update</param>
        /// <param name="diskFreeSpace">free space of disk</param>
        /// <param name="token">task cancellation token</param>
        Task TryClearMapCacheAsync(long spaceNeeded, long diskFreeSpace, CancellationToken token);
    }
}
