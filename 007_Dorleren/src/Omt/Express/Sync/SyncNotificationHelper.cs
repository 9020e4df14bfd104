using System.Collections.Concurrent;
using System.Linq;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Service.Update.Software;
using Networking.Omt.Dto.UniversalMaps;

namespace Dorleren.Omt.Express.Sync
{
    /// <summary>
    /// Holds, for each device by unit id, the number of available updates that its last update
    /// check found, so hub badges can show it without checking again.
    /// </summary>
    public class SyncNotificationHelper
    {
        private readonly ConcurrentDictionary<uint, int> m_availableUpdates = new ConcurrentDictionary<uint, int>();

        /// <summary>
        /// The count stored for the device, 0 when none was stored.
        /// </summary>
        public int GetAvailableUpdates(uint unitId)
        {
            return m_availableUpdates.TryGetValue(unitId, out var count) ? count : 0;
        }

        /// <summary>
        /// Stores the updates that the check found: map updates the device has not rejected,
        /// software updates above Low severity, Connect IQ apps, Connect queue items, safety
        /// camera updates and universal maps that are installed and not offered as a reinstall.
        /// </summary>
        public void SetAvailableUpdates(IClientDevice device, UpdateCheckResult result)
        {
            var count = result?.MapUpdateResponse?.Updates?.Count(i => !device.IsRejectedMap(i)) ?? 0;
            count += result?.SoftwareUpdateResponse?.Updates?.Count(i => i.ChangeSeverity > SoftwareChangeSeverity.Optional) ?? 0;
            count += result?.IqItemsResponse?.Apps?.Count ?? 0;
            count += result?.ConnectQueueResponse?.Queue?.Count ?? 0;
            count += result?.DlcUpdatesResponse?.SafetyCameraUpdates?.Count ?? 0;
            count += result?.UniversalMapUpdateResponse?.Maps?.Count(i => !i.IsReinstall && i.InstallationState != InstallationState.NotInstalled) ?? 0;

            m_availableUpdates[device.UnitId] = count;
        }
    }
}
