/*
 * Keeps the update count and sync state of one client device's hub badge. It counts pending
 * updates from a single background update check, which runs when the badge is built and again
 * whenever the base class sees navigation to the hub page. It also listens to the sync service,
 * but only events for this device's unit id change the badge. A sync start sets Syncing and arms a
 * one-shot two-minute timer that falls back to Default, and a sync completion cancels that timer
 * and sets Default or Error. Dispose must be called to stop the timer and release both
 * subscriptions.
 */
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Sync;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Service.Utility;
using GalaSoft.MvvmLight;
using Networking.Omt.Dto.UniversalMaps;
using NLog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.DeviceHub
{
    public class DeviceHubItemBadgeViewModel : HubItemBadgeViewModelBase, ISyncListener
    {
        private readonly IUpdateChecker _updateChecker;
        private readonly ISyncService _syncService;
        private readonly IClientDevice _device;
        /// <summary>
        /// One-shot fallback timer for the current sync. It is replaced on each sync start and
        /// disposed on completion or Dispose.
        /// </summary>
        private Timer _syncTimer;

        public DeviceHubItemBadgeViewModel(IClientDevice clientDevice,
            ISyncService syncService,
            IUpdateChecker updateChecker,
            INavigationService navigationService)
            : base(navigationService)
        {
            _device = clientDevice ?? throw new ArgumentNullException(nameof(clientDevice));
            _syncService = syncService ?? throw new ArgumentNullException(nameof(syncService));
            _updateChecker = updateChecker ?? throw new ArgumentNullException(nameof(updateChecker));

            // The check starts without being awaited, after the fields it reads are set.
            // Registration comes next, so sync events can arrive while the check is still running.
            RefreshBadgeAsync();
            _syncService.Register(this);
        }

        public override void Dispose()
        {
            _syncTimer?.Dispose();
            // Unregistering keeps the sync service from calling back into a disposed badge.
            _syncService.Unregister(this);
            base.Dispose();
        }

        protected override async Task RefreshBadgeAsync()
        {
            // The count is reset first, so a device without update support, or a failed check,
            // shows 0 instead of a stale count.
            AvailableUpdatesCount = 0;

            if (!_device.Capabilities.SupportsUpdates)
            {
                return;
            }

            try
            {
                var updateRequest = new UpdateCheckRequest(_device, RequestCacheLevel.AllowCache, isBackgroundCheck: true);
                var updateResult = await _updateChecker.CheckForUpdatesAsync(updateRequest, CancellationToken.None);

                // Any part of the response may be null at any level, and a missing part adds 0.
                // Maps the device has rejected are left out, so 3 offered maps with 1 rejected add
                // 2.
                var updatesAvailable = updateResult?.MapUpdateResponse?.Updates?.Count(i => !_device.IsRejectedMap(i)) ?? 0;
                // Only software updates ranked above Optional count. With one Optional update and
                // one above it, this adds 1.
                updatesAvailable += updateResult?.SoftwareUpdateResponse?.Updates?.Count(i => i.ChangeSeverity > SoftwareChangeSeverity.Optional) ?? 0;
                updatesAvailable += updateResult?.IqItemsResponse?.Apps?.Count ?? 0;
                updatesAvailable += updateResult?.ConnectQueueResponse?.Queue?.Count ?? 0;
                updatesAvailable += updateResult?.DlcUpdatesResponse?.SafetyCameraUpdates?.Count ?? 0;
                // Universal maps count unless not installed or offered as a reinstall.
                updatesAvailable += updateResult?.UniversalMapUpdateResponse?.Maps?.Count(i => !i.IsReinstall && i.InstallationState != InstallationState.NotInstalled) ?? 0;

                AvailableUpdatesCount = updatesAvailable;
                // A successful check also replaces a Syncing or Error state with Default.
                BadgeState = BadgeState.Default;
            }
            catch (Exception ex)
            {
                // A failure leaves the count at 0 and the badge state unchanged, and the exception
                // is logged, not rethrown.
                Logger.Warn(ex, $"Failed initial update check for device {_device.UnitId}");
            }
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #region ISyncListener Members

        void ISyncListener.SyncStarted(uint unitId, SyncType syncType)
        {
            if (_device.UnitId != unitId)
            {
                return;
            }

            // Disposing any timer left from an earlier sync means only the newest fallback can
            // fire.
            _syncTimer?.Dispose();

            // Has to be a time based approach since there is no way to determine if a sync is still going
            // if onSyncComplete is never called. This can happen if syncing to vault or logbook happens
            // after syncing to watch. Vault sync can take up to 2 minutes to complete before notifying 
            // clients.
            _syncTimer = new Timer((object state) =>
            {
                // The timer fires once, two minutes in, on a thread-pool thread; its infinite
                // period stops repeats. It resets the badge when no completion arrived first.
                _syncTimer?.Dispose();
                BadgeState = BadgeState.Default;
            }, null, TimeSpan.FromMinutes(2), Timeout.InfiniteTimeSpan);

            // Syncing is set after the timer is armed, so a fallback is always pending while the
            // badge shows Syncing.
            BadgeState = BadgeState.Syncing;
        }

        void ISyncListener.SyncProgress(uint unitId, SyncType syncType, double progress)
        {
        }

        void ISyncListener.SyncComplete(uint unitId, SyncType syncType, SyncResult syncResult)
        {
            if (_device.UnitId != unitId)
            {
                return;
            }

            // Cancelling the fallback stops it from overwriting the result state set below.
            _syncTimer?.Dispose();
            // Any error on the sync result shows Error; otherwise the badge returns to Default.
            BadgeState = syncResult.Error == null ? BadgeState.Default : BadgeState.Error;
        }
        #endregion
    }
}
