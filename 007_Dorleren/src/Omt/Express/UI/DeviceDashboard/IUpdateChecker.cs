/*
 * Checks for updates asynchronously with cancellation, tracks the last check time and whether a
 * foreground check is running, and clears the cache for one unit.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public interface IUpdateChecker : INotifyPropertyChanged
    {
        DateTime LastUpdateCheck { get; }

        bool IsPerformingForegroundCheck { get; }
        
        Task<UpdateCheckResult> CheckForUpdatesAsync(UpdateCheckRequest request, CancellationToken token);

        void ClearCache(uint unitId);
    }

    /// <summary>
    /// All is -1, so every bit is set; All therefore includes Map and any other flag.
    /// </summary>
    [Flags]
    public enum UpdateCheckType
    {
        None = 0x0,
        Map = 0x1,
        All = -1
    }
}
