/*
 * Runs one combined update check per device. A cached result is returned when the request allows
 * it. Otherwise the map, universal map, DLC, software, Connect queue and Connect IQ requests start
 * together and are awaited as a group. The finished result replaces the device's cache entry,
 * keyed by UnitId, and LastUpdateCheck records when that happened. ClearCache drops one device's
 * entry, so the next cache-allowing call checks again. IsPerformingForegroundCheck is raised while
 * a non-background check runs and is cleared when a check ends.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Dlc;
using IDlcService = Dorleren.Omt.Service.Dlc.IDlcService;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Connect;
using Dorleren.Omt.Service.Update.ConnectIq;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Service.Utility;
using GalaSoft.MvvmLight;
using Networking.Omt;
using Networking.Omt.Dto.UniversalMaps;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// Asks the update services what a device can install: maps, software, Connect queue items,
    /// Connect IQ apps, DLC and universal maps. The last result of each device is kept until its
    /// cache is cleared, and is given back to a request that allows the cache.
    /// </summary>
    public class UpdateChecker : ObservableObject, IUpdateChecker
    {
        private readonly IUpdateService m_updateService;
        private readonly IDlcService m_dlcService;
        private readonly IUniversalMaps m_universalMaps;
        /// <summary>
        /// Holds the last result for each device UnitId; every read and write takes a lock on the
        /// dictionary itself.
        /// </summary>
        private readonly Dictionary<uint, UpdateCheckResult> m_cache = new Dictionary<uint, UpdateCheckResult>();
        private DateTime m_lastUpdateCheck;
        private bool m_isPerformingForegroundCheck;

        public UpdateChecker(IUpdateService updateService, IDlcService dlcService, IUniversalMaps universalMaps)
        {
            m_updateService = updateService;
            m_dlcService = dlcService;
            m_universalMaps = universalMaps;
        }

        public DateTime LastUpdateCheck
        {
            get => m_lastUpdateCheck;
            private set => Set(ref m_lastUpdateCheck, value);
        }

        public bool IsPerformingForegroundCheck
        {
            get => m_isPerformingForegroundCheck;
            private set => Set(ref m_isPerformingForegroundCheck, value);
        }

        public async Task<UpdateCheckResult> CheckForUpdatesAsync(UpdateCheckRequest request, CancellationToken token)
        {
            var device = request.Device;
            lock (m_cache)
            {
                // A cache hit returns at once and leaves IsPerformingForegroundCheck and
                // LastUpdateCheck unchanged. Any cache level other than AllowCache always goes to
                // the services, and that level is also passed on to them.
                if (request.CacheLevel == RequestCacheLevel.AllowCache && m_cache.TryGetValue(device.UnitId, out var cached))
                {
                    return cached;
                }
            }

            // This is set before any request starts; a background check leaves it false.
            IsPerformingForegroundCheck = !request.IsBackgroundCheck;
            try
            {
                var locale = LocaleHelper.GetDorlerenLocale();
                // Map, universal map and DLC updates are fetched on every check. Software, Connect
                // queue and Connect IQ are fetched only when UpdateCheckType is All; for any other
                // type they become placeholders, a software response built from nulls and
                // DateTime.Now and null for the other two.
                var all = request.UpdateCheckType == UpdateCheckType.All;
                var maps = m_updateService.GetMapUpdatesAsync(new MapUpdateRequest { Device = device.Device, Locale = locale, CacheLevel = request.CacheLevel });
                var universalMaps = m_universalMaps.GetUpdatesAsync(new GetUpdatesRequest(device.Device.DeviceXml, new UpdateOptions(MapGroupingMode.Product, MapExtractionOption.Files)));
                // Only a device that takes safety cameras is asked for them; the others have no DLC updates.
                var dlc = device.SupportedDlcCategories.HasFlag(Models.DlcCategory.SafetyCamera)
                    ? m_dlcService.GetSafetyCameraUpdatesAsync(new GetDlcUpdatesRequest { Device = device.Device, Locale = locale, CacheLevel = request.CacheLevel })
                    : Task.FromResult(new GetDlcUpdatesResponse(null, null));
                var software = all
                    ? m_updateService.GetSoftwareUpdatesAsync(new SoftwareUpdateRequest { Device = device.Device, Locale = locale, CacheLevel = request.CacheLevel })
                    : Task.FromResult(new SoftwareUpdateResponse(null, null, null, DateTime.Now));
                var connectQueue = all ? GetConnectQueueAsync(device.Device) : Task.FromResult<ConnectQueueResponse>(null);
                var iqItems = all ? m_updateService.GetConnectIqUpdatesAsync(device.Device) : Task.FromResult<IqItemsResponse>(null);
                // All the requests run at once. If any one of them throws, the await rethrows it,
                // nothing is cached and LastUpdateCheck keeps its old value.
                await Task.WhenAll(maps, universalMaps, dlc, software, connectQueue, iqItems);
                // The token is never passed to the services, so cancellation is only seen here,
                // after every request has finished; the result is then thrown away and not cached.
                token.ThrowIfCancellationRequested();

                // Reading Result does not block here, because WhenAll has already completed every
                // task.
                var result = new UpdateCheckResult(device, maps.Result, software.Result, connectQueue.Result, iqItems.Result, dlc.Result, universalMaps.Result, null);
                lock (m_cache)
                {
                    // The indexer overwrites, so a check that bypassed the cache replaces the
                    // older entry for this unit.
                    m_cache[device.UnitId] = result;
                }

                LastUpdateCheck = DateTime.Now;
                return result;
            }
            finally
            {
                // This is cleared in finally, so a failed or cancelled check does not leave the
                // flag raised.
                IsPerformingForegroundCheck = false;
            }
        }

        /// <summary>
        /// Connect refuses the queue to a device with no signed-in account: the check goes on without it.
        /// </summary>
        private async Task<ConnectQueueResponse> GetConnectQueueAsync(Dorleren.Omt.Device.DataTypes.IDevice device)
        {
            try
            {
                return await m_updateService.GetConnectQueueAsync(device);
            }
            catch (Service.Faults.UnauthorizedException)
            {
                return null;
            }
        }

        /// <summary>
        /// After removal, the next AllowCache request for this unit runs a full check. Removing a
        /// unit that is not cached does nothing.
        /// </summary>
        public void ClearCache(uint unitId)
        {
            lock (m_cache)
            {
                m_cache.Remove(unitId);
            }
        }
    }
}
