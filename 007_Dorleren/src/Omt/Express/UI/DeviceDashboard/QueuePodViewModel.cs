/*
 * Drives the dashboard's update and sync tile for one device from three sources: update checks
 * through the update checker, sync start and completion through the listener callbacks, and
 * operation status messages from the subscription service. Construction registers and subscribes,
 * and Dispose reverses both. The update count is kept in the sync notification helper, and the
 * title reads it again whenever the check command's state changes. Operation messages for this
 * unit feed two progress aggregators, one for sync and one for a DLC install. The install flag
 * stays set until the DLC service reports that install complete.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Progress;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Sync;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Converters;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Sync;
using Dorleren.Omt.Service.Utility;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// Primary tile of a device's updates and sync: its manual sync sends the device what the
    /// automatic sync would (software, Connect IQ items and direct syncs), started by the user.
    /// It shows the updates that the last check found and when it ran, the last sync and the
    /// progress of a running sync or DLC install, and a low battery.
    /// </summary>
    public class QueuePodViewModel : ViewModelBase, IPrimaryPod, ISyncListener, IDisposable
    {
        private readonly IClientDevice m_device;
        private readonly IClientSyncHelper m_syncHelper;
        private readonly IUpdateChecker m_updateChecker;
        private readonly SyncNotificationHelper m_syncNotificationHelper;
        private readonly IOperationService m_operationService;
        private readonly IDlcService m_dlcService;
        private readonly ISyncService m_syncService;
        private readonly ISubService m_subService;
        /// <summary>
        /// Keeps its default value until the first RefreshLastSyncAsync returns, so LastSyncText
        /// shows the never-set case before then.
        /// </summary>
        private DateTime m_lastSyncTime;
        private bool m_isSyncing;
        /// <summary>
        /// Set by the first InstallDlc status for this unit. It is cleared only when that install's
        /// completion wait ends.
        /// </summary>
        private bool m_isInstallingDlc;

        public AsyncCommand ManualSyncCommand { get; }

        /// <summary>The parameter is the cache level: the view's buttons ask without the cache.</summary>
        public AsyncCommand<RequestCacheLevel> CheckForUpdatesCommand { get; }

        public StandardProgressAggregator SyncProgress { get; }

        public StandardProgressAggregator DlcInstallProgress { get; }

        public QueuePodViewModel(IClientDevice device, IClientSyncHelper syncHelper, IUpdateChecker updateChecker,
            SyncNotificationHelper syncNotificationHelper, IOperationService operationService, IDlcService dlcService,
            ISyncService syncService, ISubService subService, IOperationEstimationCalculator estimationCalculator)
        {
            m_device = device;
            m_syncHelper = syncHelper;
            m_updateChecker = updateChecker;
            m_syncNotificationHelper = syncNotificationHelper;
            m_operationService = operationService;
            m_dlcService = dlcService;
            m_syncService = syncService;
            m_subService = subService;
            ManualSyncCommand = new AsyncCommand(ManualSyncAsync);
            CheckForUpdatesCommand = new AsyncCommand<RequestCacheLevel>(CheckForUpdatesAsync);
            // The title reads the checking text while the check runs.
            CheckForUpdatesCommand.PropertyChanged += (o, e) => RaisePropertyChanged(() => UpdatesTitle);
            SyncProgress = new StandardProgressAggregator(estimationCalculator, device);
            DlcInstallProgress = new StandardProgressAggregator(estimationCalculator, device, false);

            // Dispose undoes both registrations, so each constructed tile needs to be disposed to
            // stop receiving callbacks.
            m_syncService.Register(this);
            m_subService.SubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);
        }

        public string UpdatesTitle
        {
            get
            {
                if (CheckForUpdatesCommand.IsExecuting)
                {
                    return Resources.CheckingForUpdates;
                }

                // Example: a count of 3 falls to the default branch and formats UpdatesAvailable
                // with 3, while 0 and 1 have texts of their own.
                var count = m_syncNotificationHelper.GetAvailableUpdates(m_device.UnitId);
                switch (count)
                {
                    case 0:
                        return Resources.NoUpdatesAvailable;
                    case 1:
                        return Resources.OneUpdateAvailable;
                    default:
                        return string.Format(Resources.UpdatesAvailable, count);
                }
            }
        }

        /// <summary>
        /// Reads the checker's last check time on each get. The check raises this property after it
        /// stores its result.
        /// </summary>
        public string LastUpdateCheckText => FormatTime(Resources.LastChecked, m_updateChecker.LastUpdateCheck);

        public string LastSyncText => FormatTime(Resources.LastSync, m_lastSyncTime);

        /// <summary>
        /// Read live from the device on each get. Nothing in this class raises a change for it or
        /// for IsBatteryLow.
        /// </summary>
        public BatteryStatus BatteryStatus => m_device.Device.BatteryStatus;

        /// <summary>
        /// Only Low and Critical count as low; every other status does not.
        /// </summary>
        public bool IsBatteryLow => BatteryStatus == BatteryStatus.BatteryStatus_Low || BatteryStatus == BatteryStatus.BatteryStatus_Critical;

        public bool IsSyncing
        {
            get => m_isSyncing;
            private set => Set(() => IsSyncing, ref m_isSyncing, value);
        }

        public bool IsInstallingDlc
        {
            get => m_isInstallingDlc;
            private set => Set(() => IsInstallingDlc, ref m_isInstallingDlc, value);
        }

        public void OnAppear()
        {
            // On appearing, the check may use a cached answer. The refresh of the last sync time
            // is not awaited.
            CheckForUpdatesCommand.Execute(RequestCacheLevel.AllowCache);
            _ = RefreshLastSyncAsync();
        }

        public void Dispose()
        {
            m_syncService.Unregister(this);
            m_subService.UnsubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);
        }

        private async Task ManualSyncAsync(CancellationToken token)
        {
            // The manual sync sends the same syncables that the automatic sync would gather; only
            // IsAutomatic differs.
            var syncables = await m_syncHelper.GetAutoSyncablesAsync(m_device);
            await m_syncHelper.StartSyncAsync(new ClientSyncRequest
            {
                Device = m_device,
                IsAutomatic = false,
                Software = syncables.Softwares,
                IqItems = syncables.IqItems,
                DirectSyncs = syncables.DirectSyncs,
            });
        }

        /// <summary>
        /// The count is kept by the sync notification helper, where the hub's badge reads it too.
        /// </summary>
        private async Task CheckForUpdatesAsync(RequestCacheLevel cacheLevel, CancellationToken token)
        {
            var result = await m_updateChecker.CheckForUpdatesAsync(new UpdateCheckRequest(m_device, cacheLevel, false), token);
            // The result is stored before the changes are raised, so UpdatesTitle reads the new
            // count.
            m_syncNotificationHelper.SetAvailableUpdates(m_device, result);
            RaisePropertyChanged(() => UpdatesTitle);
            RaisePropertyChanged(() => LastUpdateCheckText);
        }

        private async Task RefreshLastSyncAsync()
        {
            var details = await m_operationService.GetSyncDetailsAsync(new GetSyncDetailsRequest { Device = m_device.Device });
            // Runs on appear and after each completed sync of this unit, replacing the time with
            // the service's last sync timestamp.
            m_lastSyncTime = details.LastSyncTimestamp;
            RaisePropertyChanged(() => LastSyncText);
        }

        /// <summary>
        /// A time that was never set (MinValue) reads as unknown.
        /// </summary>
        private static string FormatTime(string format, DateTime time)
        {
            // The converter turns the time into display text, which then fills the resource
            // format's slot.
            return string.Format(format, new TimeCompletedConverter().Convert(time, typeof(string), null, null));
        }

        /// <summary>
        /// The device's sync operations move the sync progress; its DLC install moves the DLC
        /// progress, which shows until the install's operation completes.
        /// </summary>
        private async Task OnOperationStatusMessageAsync(OperationStatusMessage message)
        {
            var status = message.OperationStatus;
            // Messages for other devices are ignored, so the tile reacts only to its own unit.
            if (status.Token.UnitId != m_device.UnitId)
            {
                return;
            }

            // Operation types other than the listed ones pass through the switch with no effect.
            switch (status.Type)
            {
                case OperationType.SyncUpload:
                case OperationType.SyncDownload:
                case OperationType.SyncTrueUp:
                    await SyncProgress.UpdateProgressAsync(status);
                    break;
                case OperationType.InstallDlc:
                    // Only the first InstallDlc message starts the completion wait. Later messages
                    // only move the progress, so one wait runs per install while the flag is set.
                    if (!IsInstallingDlc)
                    {
                        IsInstallingDlc = true;
                        _ = WhenDlcInstallCompleteAsync(status.Token);
                    }

                    await DlcInstallProgress.UpdateProgressAsync(status);
                    break;
            }
        }

        private async Task WhenDlcInstallCompleteAsync(OperationToken token)
        {
            try
            {
                await m_dlcService.WhenCompleteAsync(new OperationsRequest { Tokens = new List<OperationToken> { token } });
            }
            finally
            {
                // The finally clears the flag even if the completion wait throws, so the DLC
                // progress does not stay shown.
                IsInstallingDlc = false;
            }
        }

        void ISyncListener.SyncStarted(uint unitId, SyncType syncType)
        {
            // Only this device's syncs set the flag.
            if (unitId == m_device.UnitId)
            {
                IsSyncing = true;
            }
        }

        /// <summary>
        /// Sync progress reaches the tile through operation status messages, so this callback does
        /// nothing.
        /// </summary>
        void ISyncListener.SyncProgress(uint unitId, SyncType syncType, double progress)
        {
        }

        void ISyncListener.SyncComplete(uint unitId, SyncType syncType, SyncResult syncResult)
        {
            // Completions for other devices leave this tile's state alone.
            if (unitId != m_device.UnitId)
            {
                return;
            }

            // Clears the flag and refreshes the last sync time whatever the SyncResult is.
            IsSyncing = false;
            _ = RefreshLastSyncAsync();
        }
    }
}
