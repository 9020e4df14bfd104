/*
 * Immutable description of one update check: the device, the cache level, whether the check runs
 * in the background, and which kinds of update to check, defaulting to all.
 */
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public class UpdateCheckRequest
    {
        public IClientDevice Device { get; }

        public RequestCacheLevel CacheLevel { get; }

        public bool IsBackgroundCheck { get; }

        public UpdateCheckType UpdateCheckType { get; }

        public UpdateCheckRequest(
            IClientDevice device,
            RequestCacheLevel cachelevel,
            bool isBackgroundCheck,
            UpdateCheckType updateCheckType = UpdateCheckType.All)
        {
            Device = device;
            CacheLevel = cachelevel;
            IsBackgroundCheck = isBackgroundCheck;
            UpdateCheckType = updateCheckType;
        }
    }
}
