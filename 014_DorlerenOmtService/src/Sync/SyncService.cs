/*
 * Start subscribes to connection changes. When a unit with an auto-sync entry attaches,
 * StartSyncAsync is called for it, and it can also be called directly. StartSyncAsync checks the
 * blackout table, tells listeners and subscribers, then starts the upload, each software update
 * and the download in that order. An unawaited task waits on their tokens, saves the last sync
 * time on full success, turns any failures into one SyncError and announces the end. State is
 * shared across concurrent calls: two concurrent dictionaries keyed by unit ID, and a listener
 * list guarded by locking on itself.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Software;
using Dorleren.Omt.Service.Operation.Sync;
using Dorleren.Omt.Service.Shared.Sync;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Software;
using NLog;

namespace Dorleren.Omt.Service.Sync
{
    /// <summary>
    /// The sync service: a sync of a device is its upload, the software updates asked for and its download, started as
    /// operations through the operation service. Devices set to sync automatically are synced when they attach, unless
    /// their sync is blacked out. Listeners and subscribers hear when a sync starts and ends.
    /// </summary>
    [System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple)]
    public class SyncService : ISyncService, IStartable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IOperationService m_operationService;
        private readonly IUpdateService m_updateService;
        private readonly IDeviceService m_deviceService;
        private readonly ISubService m_subService;
        /// <summary>
        /// Holds one request per unit ID, and a later setting for the same unit replaces the
        /// earlier one. At attach time only its SuppressActiveTrackerError and Locale are read.
        /// </summary>
        private readonly ConcurrentDictionary<uint, SyncDeviceRequest> m_autoSync = new ConcurrentDictionary<uint, SyncDeviceRequest>();
        /// <summary>
        /// Holds each unit's blackout end in UTC; an entry whose time has passed stays here but no
        /// longer blocks, because StartSyncAsync compares it with the current time.
        /// </summary>
        private readonly ConcurrentDictionary<uint, DateTime> m_blackouts = new ConcurrentDictionary<uint, DateTime>();
        private readonly List<ISyncListener> m_listeners = new List<ISyncListener>();

        public SyncService(IOperationService operationService, IUpdateService updateService, IDeviceService deviceService, ISubService subService)
        {
            m_operationService = operationService ?? throw new ArgumentNullException(nameof(operationService));
            m_updateService = updateService ?? throw new ArgumentNullException(nameof(updateService));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_subService = subService ?? throw new ArgumentNullException(nameof(subService));
        }

        /// <summary>
        /// Autofac calls Start when the container is built; the task returned by SubscribeAsync is
        /// not awaited.
        /// </summary>
        public void Start() => m_subService.SubscribeAsync<DeviceConnectionChangedMessage>(OnDeviceConnectionChangedAsync);

        public Task<bool> InitAsync() => Task.FromResult(true);

        public Task SetAutoSyncAsync(SyncDeviceRequest request)
        {
            if (request.ShouldAutoSync)
            {
                m_autoSync[request.Device.UnitID] = request;
            }
            else
            {
                m_autoSync.TryRemove(request.Device.UnitID, out _);
            }

            return Task.CompletedTask;
        }

        public void Blackout(SyncBlackoutRequest request)
        {
            if (request.ShouldBlackout)
            {
                // The end is counted from the moment of the call, so a two-hour blackout set at
                // 10:00 UTC blocks syncs until 12:00 UTC, and a repeated request restarts the
                // count.
                m_blackouts[request.Device.UnitID] = DateTime.UtcNow + request.BlackoutDuration;
            }
            else
            {
                m_blackouts.TryRemove(request.Device.UnitID, out _);
            }
        }

        public Task<ReadOnlyCollection<OperationToken>> StartSyncAsync(CompoundSyncRequest request)
        {
            var device = request.Device;
            // The comparison is strict, so a sync at exactly the end time goes ahead. A blocked
            // sync publishes only SyncProhibitedMessage, returns an empty list and starts nothing.
            if (m_blackouts.TryGetValue(device.UnitID, out var until) && until > DateTime.UtcNow)
            {
                m_subService.Publish(new SyncProhibitedMessage(device.UnitID));
                return Task.FromResult(new List<OperationToken>().AsReadOnly());
            }

            // The upload and the download share this one request.
            var syncRequest = new SyncRequest
            {
                Device = device,
                IsAutomatic = request.IsAutomatic,
                SuppressActiveTrackerError = request.SuppressActiveTrackerError,
                IqItemsToInstall = request.IqItems,
                DirectSyncDownloads = request.DirectDownloads,
            };

            Notify(l => l.SyncStarted(device.UnitID, SyncType.Full));
            m_subService.Publish(new SyncStartedMessage(device));

            // The upload is always at index 0 and the download is always last, with the software
            // updates between them in request order, and ToSyncError relies on this. With two
            // updates there are four tokens, and the download is at index 3.
            var tokens = new List<OperationToken> { m_operationService.StartSyncUpload(syncRequest).Token };
            foreach (var software in request.Software ?? Enumerable.Empty<ISoftwareUpdate>())
            {
                tokens.Add(m_operationService.StartSoftwareUpdate(new UpdateSoftwareRequest { Device = device, Update = software, IsAutomatic = request.IsAutomatic }).Token);
            }
            tokens.Add(m_operationService.StartSyncDownload(syncRequest).Token);

            // The completion task runs on its own, so callers get the tokens at once, before any
            // part has finished.
            _ = WhenSyncCompleteAsync(device, tokens);
            return Task.FromResult(tokens.AsReadOnly());
        }

        public async Task<GetSyncablesResponse> GetAutoSyncablesAsync(IDetailedDevice device, string locale)
        {
            var software = await m_updateService.GetSoftwareUpdatesAsync(new SoftwareUpdateRequest { Device = device, Locale = locale }).ConfigureAwait(false);
            // Only software updates are returned; the other two parts of the response are null.
            return new GetSyncablesResponse(software.Updates, null, null);
        }

        public void Register(ISyncListener syncListener)
        {
            lock (m_listeners)
            {
                m_listeners.Add(syncListener);
            }
        }

        public void Unregister(ISyncListener syncListener)
        {
            lock (m_listeners)
            {
                m_listeners.Remove(syncListener);
            }
        }

        /// <summary>
        /// Waits for every part, then reports one result. Listeners and subscribers hear the end
        /// whether the parts succeeded or failed.
        /// </summary>
        private async Task WhenSyncCompleteAsync(IDetailedDevice device, List<OperationToken> tokens)
        {
            SyncResult result;
            try
            {
                // Each part (the upload first, the download last) is awaited on its own, so the result names the part that failed.
                var failures = new List<(int Part, Exception Error)>();
                // The parts are awaited one after another, and a failed part does not stop the
                // wait for the later ones, so every failure is collected.
                for (var part = 0; part < tokens.Count; part++)
                {
                    try
                    {
                        await m_operationService.WhenCompleteAsync(new OperationsRequest(tokens[part])).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        Logger.Warn(e, "Sync of device {0} failed", device.UnitID);
                        failures.Add((part, e));
                    }
                }

                if (failures.Any())
                {
                    result = new SyncResult(ToSyncError(failures, tokens.Count));
                }
                else
                {
                    // The last sync time, in local time, is saved only when no part failed.
                    var settings = await Settings.SettingsManager.GetAsync<Settings.DeviceSettings>(device.UnitID).ConfigureAwait(false);
                    settings.LastSyncTime = DateTime.Now;
                    await Settings.SettingsManager.SetAsync(settings).ConfigureAwait(false);
                    result = new SyncResult(null);
                }
            }
            catch (Exception e)
            {
                // A failure while reading or saving the settings ends here and is reported as
                // Other.
                Logger.Warn(e, "Sync of device {0} failed", device.UnitID);
                result = new SyncResult(SyncError.Other);
            }

            Notify(l => l.SyncComplete(device.UnitID, SyncType.Full, result));
            // Subscribers get success exactly when the result holds no error.
            m_subService.Publish(new SyncCompleteMessage(result.Error == null, device));
        }

        /// <summary>
        /// The fault that the tray and the dashboard read: UnauthorizedFault when Connect refused every part for want of
        /// an account; else the first failed part's, by its error (the computer's clock, a Connect IQ install, the
        /// true-up) or by the part (the upload's or the download's; a software update's is Other).
        /// </summary>
        private static SyncError ToSyncError(List<(int Part, Exception Error)> failures, int parts)
        {
            // Parts counts the upload and download, so it is at least two. With three parts that
            // all failed unauthorized, the result is UnauthorizedFault; if only the upload failed
            // that way, the checks below give SyncUploadFault.
            if (failures.Count == parts && failures.All(f => f.Error is Faults.UnauthorizedException))
            {
                return SyncError.UnauthorizedFault;
            }

            // Failures were added in part order, so this is the failure with the lowest index.
            var (part, error) = failures[0];
            switch (error)
            {
                case Faults.ComputerTimeException _: return SyncError.ComputerTimeFault;
                case ConnectIq.IqInstallException _: return SyncError.IqInstallFault;
                case SyncTrueUpException _: return SyncError.SyncTrueUpFault;
            }

            // With four parts, part 0 gives SyncUploadFault, part 3 gives SyncDownloadFault, and
            // parts 1 and 2 (software updates) give Other.
            return part == 0 ? SyncError.SyncUploadFault : part == parts - 1 ? SyncError.SyncDownloadFault : SyncError.Other;
        }

        /// <summary>
        /// Attached units are handled one at a time. An automatic sync asks for no software
        /// updates, Connect IQ items or direct downloads, and StartSyncAsync still applies any
        /// blackout.
        /// </summary>
        private async Task OnDeviceConnectionChangedAsync(DeviceConnectionChangedMessage message)
        {
            foreach (var attached in message.Attached)
            {
                if (!m_autoSync.TryGetValue(attached.UnitID, out var setting))
                {
                    continue;
                }

                // The full device is fetched again by its unit ID, because the request needs the
                // detailed device.
                var device = await m_deviceService.GetAttachedDeviceAsync(attached.UnitID).ConfigureAwait(false);
                await StartSyncAsync(new CompoundSyncRequest
                {
                    Device = device,
                    IsAutomatic = true,
                    SuppressActiveTrackerError = setting.SuppressActiveTrackerError,
                    Locale = setting.Locale,
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The listeners are copied under the lock and called outside it, so a listener that
        /// registers or unregisters during the call changes only later notifications.
        /// </summary>
        private void Notify(Action<ISyncListener> action)
        {
            ISyncListener[] listeners;
            lock (m_listeners)
            {
                listeners = m_listeners.ToArray();
            }

            foreach (var listener in listeners)
            {
                action(listener);
            }
        }
    }
}
