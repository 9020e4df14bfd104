/*
 * Drives a batch of high-severity or primary-firmware updates onto a connected device, with one
 * UpdateSoftwareOperation per update part number, released one at a time in priority order.
 * RunAsync starts every sub-operation and waits for the resource and any requisite task. It then
 * either installs directly (ANT or RenbeDex mode) or projects free space and picks a strategy:
 * plain install, deleting eligible files, deleting activities or tagged data, offering golf-map
 * choices, or backing files up to a host folder. When a user answer or a device restart is needed,
 * it returns a status response. ContinueAsync then resumes from the stored state: pending updates,
 * backed-up files and the previous connection time. Sub-operations read the device through
 * ProvideDeviceAsync, which can hand them a device object captured before a device XML file was
 * deleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DeviceManagement;
using DeviceXmlUtil;
using Dorleren.Omt.Device;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Util;
using Dorleren.Omt.Util.Progress;
using Dorleren.Omt.Util.IO;
using NLog;
using IDevice = Dorleren.Omt.Device.DataTypes.IDevice;
using IDeviceService = Dorleren.Omt.Service.Device.IDeviceService;
using StorageLocation = Dorleren.Omt.Device.DataTypes.StorageLocation;

namespace Dorleren.Omt.Service.Operation.Software
{
    /// <summary>
    /// Handles updating software that is considered important enough that the user should
    /// be notified before updating.
    /// </summary>
    public class UpdateImportantSofwareOperation :
        ContinuableOperationBase<ContinueUpdateImportantSoftwareRequest, UpdateImportantSoftwareResponse>, IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// File names excluded from backup candidates in EnumerateMostFiles. They are matched
        /// against Path.GetFileName with the default case-sensitive string comparison, so a name
        /// with different casing is not excluded.
        /// </summary>
        private static readonly HashSet<string> BackupFileBlacklist = new HashSet<string>
            { "feat_unlk.dat", "evidf.dat", "air_sport.gpi", "fbo.gpi", "avtn_cfg.gca", "DorlerenDevice.xml" };

        /// <summary>
        /// Extensions excluded from backup candidates. Path.GetExtension includes the leading dot,
        /// which is why the entry is written as ".fpl".
        /// </summary>
        private static readonly HashSet<string> BackupExtensionBlacklist = new HashSet<string> { ".fpl" };

        /// <summary>
        /// Data type descriptions treated as user activities. They are used to ask the device
        /// whether it supports them, and DeleteActivitiesAndInstallAsync looks each one up to
        /// collect its files for deletion.
        /// </summary>
        private static readonly IReadOnlyList<string> DeletableActivityTypes = new List<string>
            { "FIT_TYPE_4", "FIT_TYPE_32", "FitnessHistory" };

        private readonly IDeviceIO m_deviceIO;
        private readonly IProgress<IOperationStatus> m_progress;
        private readonly ICapabilities m_capabilities;
        /// <summary>
        /// When true, GetConnectedDeviceAsync throws instead of waiting for the device to be
        /// attached.
        /// </summary>
        private readonly bool m_failOnMissingDevice;
        /// <summary>
        /// One sub-operation per update, keyed by part number; DeleteFilesAndInstallUpdatesAsync
        /// looks each update up here to release and await it. Two updates with the same part number
        /// share one key, and the later sub-operation replaces the earlier one.
        /// </summary>
        private readonly IReadOnlyDictionary<string, UpdateSoftwareOperation> m_ops;
        /// <summary>
        /// Created in RunAsync and linked to the caller's token. It is passed to every
        /// sub-operation and cancelled when this operation fails, so the sub-operations stop as
        /// well.
        /// </summary>
        private CancellationTokenSource m_opCancellationTokenSource;

        private readonly OperationStatus m_status;
        /// <summary>
        /// Updates not yet written to the device, in PriorityComparer order. Entries are removed as
        /// each sub-operation completes, so an empty list after a restart means the whole batch is
        /// done.
        /// </summary>
        private readonly List<ISoftwareUpdate> m_pendingUpdates;
        /// <summary>
        /// Updates written in the last pass that ended with DeviceRestartRequired. After the
        /// restart, CleanUpInstalledUpdatesAsync may delete their files on the unit to regain
        /// space.
        /// </summary>
        private List<ISoftwareUpdate> m_installedUpdates;
        /// <summary>
        /// Set once the user answers ConfirmActivityDelete; from then on
        /// DeleteActivitiesAndInstallAsync deletes files without asking again.
        /// </summary>
        private bool m_hasPermissionToDeleteActivities;
        /// <summary>
        /// The last response returned. ContinueAsync accepts a request only if its OriginalStatus
        /// equals this response's status.
        /// </summary>
        private UpdateImportantSoftwareResponse m_previousResponse;
        /// <summary>
        /// Mount connection time recorded when a restart was requested. A later connection whose
        /// time is not after this one is taken to mean the device was not restarted.
        /// </summary>
        private DateTime m_previousConnectionTime;
        private readonly Task m_requisiteOperationsTask;
        /// <summary>
        /// Files moved off the device into the host backup folder by BackupAndInstallAsync. After
        /// the restart they are copied back, and their total size decides how much space must be
        /// freed first.
        /// </summary>
        private IReadOnlyList<BasicFileInfo> m_filesToRestore;
        /// <summary>
        /// Host folder holding the backup copies, named from the UTC time of the backup;
        /// RestoreBackupAsync reads from it and then deletes it.
        /// </summary>
        private string m_backupRoot;
        /// <summary>
        /// An device that should be used to override <see cref="ContinuableOperationBase{TCont,TRes}.GetDeviceAsync" /> after a
        /// write
        /// cache file is deleted.
        /// </summary>
        private IDevice m_deviceOverride;

        /// <summary>
        /// Updates that have been completed within this operation
        /// </summary>
        public IReadOnlyList<ISoftwareUpdate> CompletedUpdatesForAnalytics { get; private set; }

        /// <summary>
        /// Manages software updates that are of High severity
        /// </summary>
        /// <param name="request">The request object</param>
        /// <param name="deviceService">A service that can provide the device being updated</param>
        /// <param name="deviceIO">The I/O subsystem</param>
        /// <param name="firmwareHelper">The helper for firmware relavant questions</param>
        /// <param name="softwareFactory">A method that creates a subordinate operation for each update</param>
        public UpdateImportantSofwareOperation(ImportantSoftwareOperationRequest request,
            IDeviceService deviceService, IDeviceIO deviceIO, IFirmwareHelper firmwareHelper,
            Func<SoftwareOperationRequest, UpdateSoftwareOperation> softwareFactory)
            : base(request, deviceService, null, OperationType.RequiredSoftwareUpdate)
        {
            #region parameter checks

            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // An empty update list is rejected here, which also makes the First() call on the
            // pending list below safe to reach.
            if (!request.Updates.Any())
            {
                throw new ArgumentException("At least one update must be supplied");
            }

            // Every update must be primary firmware or at least Critical severity. A single
            // lower-severity, non-primary update rejects the whole request.
            if (request.Updates.Any(x => !(x.IsPrimaryFirmware || x.ChangeSeverity >= SoftwareChangeSeverity.Critical)))
            {
                throw new ArgumentException("Non-important updates found.");
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }

            if (deviceIO == null)
            {
                throw new ArgumentNullException(nameof(deviceIO));
            }

            if (softwareFactory == null)
            {
                throw new ArgumentNullException(nameof(softwareFactory));
            }

            if (firmwareHelper == null)
            {
                throw new ArgumentNullException(nameof(firmwareHelper));
            }

            #endregion

            m_deviceIO = deviceIO;
            m_progress = request.Progress;
            m_requisiteOperationsTask = request.RequisiteTask;
            m_capabilities = request.Device.Capabilities;
            m_failOnMissingDevice = request.FailOnMissingDevice;

            // device is rebooted in between updates, and this can cause activity downloads to break
            // so update the most important ones first
            m_pendingUpdates = request.Updates.OrderBy(x => x, new PriorityComparer()).ToList();

            #region ProgressAggregator setup

            // The initial status shows the highest-priority update's name.
            // DeleteFilesAndInstallUpdatesAsync replaces it with each update's name as that update
            // is installed.
            m_status = new OperationStatus(Token, OperationType.RequiredSoftwareUpdate,
                m_pendingUpdates.First()
                    .DisplayName,
                "changeTotakeTheLogger", request.IsAutomatic);
            // The same aggregator instance is passed into every sub-operation request built in the
            // loop below.
            var aggregator = new OperationStatusAggregator(m_status, m_progress);
            var ops = new Dictionary<string, UpdateSoftwareOperation>();
            long totalSize = 0;

            foreach (var update in m_pendingUpdates)
            {
                // create a download request for this item only
                var req = new SoftwareOperationRequest(
                    new UpdateSoftwareRequest
                    {
                        Device = request.Device,
                        FailOnDisconnectedDevice = request.FailOnMissingDevice,
                        IsAutomatic = request.IsAutomatic,
                        Update = update
                    },
                    request.RequisiteTask,
                    aggregator,
                    ProvideDeviceAsync);

                // Each sub-operation gets ProvideDeviceAsync as its device source, so it sees
                // m_deviceOverride whenever one is set.
                var op = softwareFactory(req);
                ops[update.PartNumber] = op;
                // totalSize is the sum of the update sizes; for example, updates of 40 MB and 10
                // MB give a 50 MB total, shown for both the Downloading and Copying phases.
                totalSize += update.Size();
            }

            // set up initial progress info
            var transferProgress = new TransferProgressBytes(0, totalSize, 0);
            // The same TransferProgressBytes object, starting at 0 of totalSize, seeds both
            // phases.
            m_status.UpdatePhaseProgress(Phase.Downloading,
                new PhaseProgress(Phase.Downloading, transferProgress, null));
            m_status.UpdatePhaseProgress(Phase.Copying,
                new PhaseProgress(Phase.Copying, transferProgress, null));

            #endregion

            m_ops = ops;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Only the linked token source is owned here, and it stays null until RunAsync has
            // run.
            m_opCancellationTokenSource?.Dispose();
        }

        /// <inheritdoc />
        protected override async Task<UpdateImportantSoftwareResponse>
            RunAsync(CancellationToken cancelToken)
        {
            m_opCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancelToken);

            // start the sub operations
            foreach (var subOp in m_ops.Values)
            {
                // Sub-operations are started but not awaited here.
                // DeleteFilesAndInstallUpdatesAsync later releases them one at a time through
                // ResourceAcquired.
                subOp.StartAsync(m_opCancellationTokenSource.Token);
            }

            // WaitingForResource is reported only while acquisition is still pending, so a
            // resource that is available at once shows no waiting state.
            var acquireTask = WhenAcquiredAsync();

            if (!acquireTask.IsCompleted)
            {
                m_status.SetPhase(Phase.WaitingForResource)
                    .ReportTo(m_progress);
            }

            await acquireTask.ConfigureAwait(false);

            // Requisite operations must finish before the device is read. A faulted requisite task
            // rethrows here and ends the run.
            await WaitForRequisiteTaskAsync()
                .ConfigureAwait(false);

            // get the device
            var device = await GetConnectedDeviceAsync(cancelToken)
                .ConfigureAwait(false);

            try
            {
                // force a restart if the device is in ANT or RenbeDex for some reason
                // this operation can also be run on startup if it didn't finish the last time,
                // so this needs to be able to restore state even if the device is in ANT/RenbeDex
                Task<UpdateImportantSoftwareResponse> task;
                // In ANT or RenbeDex the free space is not projected. Updates are installed by
                // priority and then by size, and the device is not asked to restart afterwards.
                if (device.IsAnt() || device.IsRenbeDex())
                {
                    // Priority ties are broken by smaller size first. No projection is passed on
                    // this path, so no files are deleted before copying.
                    var ordered = m_pendingUpdates.OrderBy(x => x, new PriorityThenSizeComparer());
                    task = InstallUpdatesAsync(ordered, cancelToken, false);
                }
                else
                {
                    // On a normal device, the space projection decides between installing,
                    // deleting files, asking the user or backing files up.
                    task = PreparePendingUpdatesAsync(device, cancelToken);
                }

                var ret = await task.ConfigureAwait(false);
                // Stored so that ContinueAsync can check that a continue request answers this
                // status.
                m_previousResponse = ret;
                return m_previousResponse;
            }
            catch (Exception)
            {
                // if this fails, cancel the upstreams ops to clean up temp files
                m_opCancellationTokenSource.Cancel();
                throw;
            }
        }

        /// <inheritdoc />
        protected override async Task<UpdateImportantSoftwareResponse> ContinueAsync(
            ContinueUpdateImportantSoftwareRequest req, CancellationToken cancelToken)
        {
            if (req == null)
            {
                throw new ArgumentNullException(nameof(req));
            }

            // The token ties a continue request to this operation instance, so a token from
            // another operation is rejected.
            if (!Token.Equals(req.Token))
            {
                throw new ArgumentException("Invalid token to continue this operation");
            }

            // A continue request must answer the exact status last returned. For example, a
            // ConfirmActivityDelete reply is refused while DeviceRestartRequired is outstanding.
            if (req.OriginalStatus != m_previousResponse.UpdateStatus)
            {
                throw new InvalidOperationException($"Incorrect continue type returned: {req.OriginalStatus} " +
                    $"expected: {m_previousResponse.UpdateStatus}");
            }

            try
            {
                m_previousResponse = await ContinueUpdatesAsync(req, cancelToken);
                return m_previousResponse;
            }
            catch (Exception)
            {
                // if this fails, cancel the upstreams ops to clean up temp files
                m_opCancellationTokenSource.Cancel();
                throw;
            }
        }

        /// <summary>
        /// Dispatches on the status being answered. A restart reply frees space and restores
        /// backups, an activity reply records permission, and golf replies pick a map file to
        /// remove. Restart and activity replies then fall through to a fresh projection of the
        /// remaining updates.
        /// </summary>
        private async Task<UpdateImportantSoftwareResponse> ContinueUpdatesAsync(
            ContinueUpdateImportantSoftwareRequest req, CancellationToken ct)
        {
            var device = await GetConnectedDeviceAsync(ct);

            // ok, we have permission to install, proceed...
            if (req.OriginalStatus == UpdateSoftwareStatus.DeviceRestartRequired)
            {
                // A ConnectionTime no later than the one recorded before the restart means the
                // same connection. The same restart request is returned and no state changes, so
                // the caller can continue again.
                if (device.MountPoint.ConnectionTime <= m_previousConnectionTime)
                {
                    Logger.Warn("Device restart required, but device does not appear to have been restarted.");
                    Logger.Warn($"Previous connection ticks: {m_previousConnectionTime.Ticks}");
                    Logger.Warn($"Current connection ticks: {device.MountPoint.ConnectionTime.Ticks}");
                    return new UpdateImportantSoftwareResponse(UpdateSoftwareStatus.DeviceRestartRequired,
                        Token, 0, 0);
                }

                long bytesToFree;
                // Space to free after the restart. It is unlimited when the device can delete
                // files for updates or supports the activity types. Otherwise it is the backed-up
                // files' total size minus current free space: 300 MB of backups with 120 MB free
                // gives 180 MB. It is zero when there is nothing to restore.
                if (m_capabilities.CanDeleteFilesForUpdates || device.SupportsDataTypes(DeletableActivityTypes))
                {
                    // just free as much as we can once the device is restarted
                    bytesToFree = long.MaxValue;
                }
                else if (m_filesToRestore != null && m_filesToRestore.Any())
                {
                    // A negative overage, meaning more free space than the backups need, leaves
                    // bytesToFree below one, so no cleanup runs below.
                    var overage = m_filesToRestore.Sum(x => x.Size) -
                        m_deviceIO.FreeInternalSpace(device.MountPoint);

                    bytesToFree = overage;
                }
                else
                {
                    bytesToFree = 0;
                }

                if (bytesToFree > 0)
                {
                    // With long.MaxValue, every eligible update file still present is deleted,
                    // because the freed total never exceeds it.
                    await CleanUpInstalledUpdatesAsync(device, m_installedUpdates, bytesToFree)
                        .ConfigureAwait(false);
                }

                // restore the previous PROM file backup if there is one
                if (m_filesToRestore != null && m_filesToRestore.Any())
                {
                    // Restoring only after cleanup lets the space freed above hold the restored
                    // files.
                    await RestoreBackupAsync(device, m_filesToRestore)
                        .ConfigureAwait(false);
                }

                // Updates written before the restart were already removed from m_pendingUpdates,
                // so an empty list here means the restart finished the batch.
                if (m_pendingUpdates.Count == 0)
                {
                    Logger.Info("Device restart complete, and no updates left to run. Success.");
                    // yay, the current device state got us here. we are done!
                    return new UpdateImportantSoftwareResponse(UpdateSoftwareStatus.Complete, Token, 0, 0);
                }
            }
            else if (req.OriginalStatus == UpdateSoftwareStatus.ConfirmActivityDelete)
            {
                // remove the current list and try again
                Logger.Info("User gave permission to delete activities.");
                // Falls through to PreparePendingUpdatesAsync, which reaches
                // DeleteActivitiesAndInstallAsync again and now deletes without asking.
                m_hasPermissionToDeleteActivities = true;
            }
            else if (req.OriginalStatus == UpdateSoftwareStatus.ConfirmGolfLossOfRegion)
            {
                if (string.IsNullOrWhiteSpace(req.GolfMapPartNumber))
                {
                    throw new ArgumentException("Golf Map part number cannot be empty.");
                }

                // The part number must name update files known to the device; the indexer's result
                // is checked for any entries.
                if (!device.UpdateFiles[req.GolfMapPartNumber].Any())
                {
                    throw new InvalidOperationException(
                        "Golf map part number does not correspond to any update files on the device.");
                }

                // PrepareGolfDeviceAsync throws for a loss-of-region reply if that map cannot free
                // enough space. A map-update reply may instead fall back to choosing another map
                // file.
                return await PrepareGolfDeviceAsync(device, req.GolfMapPartNumber, req.OriginalStatus, ct);
            }
            else if (req.OriginalStatus == UpdateSoftwareStatus.ConfirmGolfMapUpdate)
            {
                return await PrepareGolfDeviceAsync(device, req.GolfMapPartNumber, req.OriginalStatus, ct);
            }

            return await PreparePendingUpdatesAsync(device, ct)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Installs without deleting any files first, since no projection is passed.
        /// </summary>
        private Task<UpdateImportantSoftwareResponse> InstallUpdatesAsync(IEnumerable<ISoftwareUpdate> updates,
            CancellationToken cancelToken, bool forceRestart)
        {
            return DeleteFilesAndInstallUpdatesAsync(updates, null, cancelToken, forceRestart);
        }

        /// <summary>
        /// Downloads every sub-operation's content, optionally deletes files listed by the
        /// projection until enough space is freed, then releases and awaits each update's
        /// sub-operation in the given order. On a normal device it returns DeviceRestartRequired
        /// when a restart is forced or needed, or when updates remain pending; otherwise it returns
        /// Complete.
        /// </summary>
        private async Task<UpdateImportantSoftwareResponse> DeleteFilesAndInstallUpdatesAsync(
            IEnumerable<ISoftwareUpdate> updates,
            SoftwareUpdateProjection projection, CancellationToken token, bool forceRestart)
        {
            // A copy is required because the argument is often m_pendingUpdates itself, which the
            // install loop modifies. Iterating that list directly would throw when an item is
            // removed.
            var updatesList = updates.ToList();
            m_status.PreparationComplete = true;
            m_status.ReportTo(m_progress);

            // wait for them to download the updates that don't align to the current device
            var downloadTask =
                Task.WhenAll(
                    m_ops.Values.Select(
                        x => x.DownloadAndStripAsync()));

            // Downloads are awaited for every sub-operation, not only those in updatesList. The
            // Downloading phase is reported only if they are not already finished.
            if (!downloadTask.IsCompleted)
            {
                m_status.SetPhase(Phase.Downloading)
                    .ReportTo(m_progress);
            }

            await downloadTask;

            var device = await GetConnectedDeviceAsync(token)
                .ConfigureAwait(false);

            var needsRestart = forceRestart;

            m_status.SetPhase(Phase.Copying)
                .ReportTo(m_progress);

            // remove deletable (import speed) files as needed
            bool deletedXml = false;
            if (projection != null)
            {
                // Example: 500 MB total, 300 MB free and 50 MB of SizeOfFilesToRemove give 150 MB
                // to free. Deleting eligible files of 100 MB and then 80 MB leaves -30 MB, which
                // stops the loop.
                var bytesToFree = projection.TotalSize - projection.FreeSpace
                    - projection.SizeOfFilesToRemove;

                // Largest files come first, so the fewest deletions reach the target.
                var deletable = projection.FilesEligibleForDeletion.OrderByDescending(x => x.Size);
                foreach (var info in deletable)
                {
                    Logger.Info($"Removing deletable file {info.Path}");
                    // A file that fails to delete is logged and skipped. Its size is not
                    // subtracted, so the loop moves on to the next candidate.
                    try
                    {
                        m_deviceIO.DeleteFileInternal(device.MountPoint, info.Path);
                        bytesToFree -= info.Size;

                        if (info.Path == "Dorleren\\DorlerenDevice.xml")
                        {
                            deletedXml = true;
                        }
                    }
                    catch (IOException ex)
                    {
                        Logger.Warn(ex, $"Error removing file {info.Path}");
                    }

                    if (bytesToFree <= 0)
                    {
                        Logger.Info("Sufficient space cleared, proceeding with installation.");
                        break;
                    }
                }
            }

            // An EjectAfterFirmwareTransfer device extension forces a restart when this pass
            // contains primary firmware; a missing extension counts as false.
            if (DeviceXmlUtil.Serializer.Deserialize(device.DeviceXml).Extensions.DeviceExtension?.EjectAfterFirmwareTransfer ??
                false)
            {
                if (updatesList.Any(i => i.IsPrimaryFirmware))
                {
                    needsRestart = true;
                }
            }

            // Any update flagged as needing a restart forces the restart response below, even when
            // nothing remains pending.
            if (updatesList.Any(x => x.IsRestartRequired))
            {
                needsRestart = true;
            }

            // store original device before write
            foreach (var update in updatesList)
            {
                // The status name tracks the update currently being written.
                m_status.DisplayName = update.DisplayName;
                var op = m_ops[update.PartNumber];

                // While deletedXml is set, m_deviceOverride makes ProvideDeviceAsync return the
                // device object read before the deletion, so sub-operations do not query the
                // device again.
                if (deletedXml)
                {
                    // we deleted devicexml and wrote to SWBackup and no other device commands have been run
                    m_deviceOverride = device;
                }

                // start the op
                op.ResourceAcquired();
                // Each sub-operation is released and awaited before the next one starts, so
                // updates are written one at a time in list order.
                await op.WhenCompleteAsync();
                // An update is removed only after its sub-operation completes; if awaiting throws,
                // the update stays pending.
                m_pendingUpdates.Remove(update);
            }

            // Records only this pass's updates, replacing any earlier pass.
            CompletedUpdatesForAnalytics = updatesList.AsReadOnly();

            if (!(device.IsAnt() || device.IsRenbeDex()))
            {
                // restart if some update requires it or if there are remaining updates that we
                // can't fit to the device
                if (needsRestart || m_pendingUpdates.Any())
                {
                    // Kept so that the continue after the restart knows which files may be cleaned
                    // up and can compare connection times.
                    m_installedUpdates = updatesList;
                    m_previousConnectionTime = device.MountPoint.ConnectionTime;
                    // updates are written to SWBackup folder, user must restart the device for them
                    // to be installed
                    return new UpdateImportantSoftwareResponse(UpdateSoftwareStatus.DeviceRestartRequired,
                        Token, 0, 0);
                }
            }

            // Reached on ANT or RenbeDex devices, and on normal devices when nothing forced a
            // restart and no updates remain pending.
            return new UpdateImportantSoftwareResponse(UpdateSoftwareStatus.Complete, Token, 0, 0);
        }

        /// <summary>
        /// Projects the pending updates against the device's space and deletes the projection's
        /// temporary files. It then picks the first strategy that applies: plain install, install
        /// after deleting eligible files, activity or tagged-data deletion, golf map choices, or
        /// backing files up.
        /// </summary>
        private async Task<UpdateImportantSoftwareResponse> PreparePendingUpdatesAsync(IDevice device,
            CancellationToken ct)
        {
            var projection = await SoftwareUpdateProjection.ProjectSoftwareAsync(m_pendingUpdates,
                device, m_capabilities, m_deviceIO, ct);

            // Temporary files are deleted before any fit check, whatever strategy follows. A
            // failed deletion is logged and does not stop the operation.
            foreach (var file in projection.AdditionalFilesToRemove)
            {
                Logger.Info($"Deleting temporary file {file}");

                try
                {
                    m_deviceIO.DeleteFileInternal(device.MountPoint, file);
                }
                catch (IOException ex)
                {
                    Logger.Error(ex, $"Error deleting file {file}");
                }
            }

            // WillFit(0) asks whether the updates fit with no extra deletions.
            if (projection.WillFit(0))
            {
                Logger.Info("All remaining updates will fit on the device. Installing.");

                // just install what we have and deal with space later
                return await InstallUpdatesAsync(m_pendingUpdates, ct, false)
                    .ConfigureAwait(false);
            }

            // The updates fit only if all files eligible for deletion are counted.
            // DeleteFilesAndInstallUpdatesAsync then deletes only as many as the projection needs.
            if (projection.WillFit(projection.SizeOfFilesEligibleForDeletion))
            {
                Logger.Info("All remaining updates will fit on the device after removing deletable files.");

                // we can fit the rest after deleting the files we identified
                return await DeleteFilesAndInstallUpdatesAsync(m_pendingUpdates, projection, ct,
                    false)
                    .ConfigureAwait(false);
            }

            ////////////////////////////////////////////////////////////////
            //// we don't have enough space, start resolution strategies
            ////////////////////////////////////////////////////////////////
            var anyTaggedData =
                device.DataTypes.SelectMany(x => x)
                    .Any(y => y.CanDelete());

            // Activity deletion is chosen when the device supports the activity types or any of
            // its data types is deletable. This check comes before the golf and backup strategies.
            if (device.SupportsDataTypes(DeletableActivityTypes) || anyTaggedData)
            {
                // we have various meta data types we can delete on this unit, get user input about deleting these...
                return await DeleteActivitiesAndInstallAsync(projection, device, ct);
            }

            // Returns a confirmation status instead of installing. The user's reply comes back
            // through ContinueUpdatesAsync to PrepareGolfDeviceAsync.
            if (m_capabilities.CanDeleteFilesForUpdates)
            {
                // check if replacing one or more map files could free enough space
                return GetGolfInstallOptions(projection);
            }

            // build a list of all of our PROM files for backup...
            return await DefaultPrepareUpdatesAsync(projection, device, ct);
        }

        /// <summary>
        /// Device source for sub-operations: the override set after a device XML deletion, or else
        /// a fresh GetDeviceAsync result.
        /// </summary>
        private async Task<IDevice> ProvideDeviceAsync(CancellationToken cancelToken)
        {
            return m_deviceOverride ?? await GetDeviceAsync(cancelToken);
        }

        /// <summary>
        /// Returns the device. When none is found, it either throws (when FailOnMissingDevice is
        /// set) or reports WaitingForDeviceConnection, waits for an attach matching the token's
        /// client id, and then reports Preparing again.
        /// </summary>
        private async Task<IDevice> GetConnectedDeviceAsync(CancellationToken cancelToken)
        {
            var device = await GetDeviceAsync(cancelToken);

            if (device == null)
            {
                if (m_failOnMissingDevice)
                {
                    throw new IOException(
                        "The device is not connected. UpdateImportantSoftwareOperation requires device connection");
                }

                m_status.SetPhase(Phase.WaitingForDeviceConnection)
                    .ReportTo(m_progress);
                device = await WhenDeviceAttachedAsync(Convert.ToUInt32(Token.ClientId), cancelToken)
                    .ConfigureAwait(false);
                // restore state
                m_status.SetPhase(Phase.Preparing)
                    .ReportTo(m_progress);
            }

            return device;
        }

        /// <summary>
        /// With no requisite task there is nothing to wait for. Awaiting a faulted or cancelled
        /// requisite task rethrows its exception into RunAsync.
        /// </summary>
        private async Task WaitForRequisiteTaskAsync()
        {
            if (m_requisiteOperationsTask != null)
            {
                if (!m_requisiteOperationsTask.IsCompleted)
                {
                    m_status.SetPhase(Phase.WaitingForRequisiteOperations)
                        .ReportTo(m_progress);
                }

                await m_requisiteOperationsTask;
            }
        }

        /// <summary>
        /// Copies the chosen files from the device to a timestamped host folder, deletes them on
        /// the device and records them for restoring. It then installs all pending updates with a
        /// forced restart so the files can be copied back after the restart.
        /// </summary>
        private async Task<UpdateImportantSoftwareResponse> BackupAndInstallAsync(IDevice device,
            List<BasicFileInfo> filesToBackup, CancellationToken ct)
        {
            await Task.Run(() =>
            {
                var time = DateTime.UtcNow;
                // The folder name has one-second precision, so two backups made within the same
                // second share a folder.
                var backupFolder = time.ToString("yyyyMMdd-HH.mm.ss");
                var backupPath = Path.Combine(NonVol.GetDevicePath(device.UnitID), "SWBackup",
                    backupFolder);

                m_status.SetPhase(Phase.Backup)
                    .ReportTo(m_progress);

                // backup the existing prom(s) to the SWBackup folder
                var backupTransfers = new List<TransferObject>();
                foreach (var info in filesToBackup)
                {
                    Logger.Info(
                        $"Backing up file {info.Path} to free {info.Size} bytes.");
                    // only create folders in SWBackup that have files to backup
                    var dir = Path.GetDirectoryName(info.Path) ?? string.Empty;
                    // Each file's relative directory is recreated under the backup folder, so the
                    // copy keeps its path for RestoreBackupAsync.
                    Directory.CreateDirectory(Path.Combine(backupPath, dir));

                    var backup = TransferObject.CreateFileTransferObject(Path.Combine(backupPath, info.Path),
                        info.Path,
                        StorageLocation.Internal,
                        TransferObject.TransferDirection.FromDevice);
                    backupTransfers.Add(backup);
                }

                ProgressDelegate copyProgress = x =>
                {
                    Logger.Trace($"Backup: {x.Completed / x.Total:P} complete");
                    m_status.UpdatePhaseProgress(Phase.Backup, x);
                    m_status.ReportTo(m_progress);
                };
                // Cancellation is checked before the copy and again before deletion. After that,
                // cancel is disabled because the device no longer holds those files.
                ct.ThrowIfCancellationRequested();
                m_deviceIO.TransferFiles(device.MountPoint, backupTransfers, copyProgress);

                ct.ThrowIfCancellationRequested();
                m_status.CanBeCanceled = false;
                m_status.ReportTo(m_progress);
                // delete the original prom
                foreach (var file in filesToBackup)
                {
                    // Deletion runs only after TransferFiles has returned.
                    m_deviceIO.DeleteFileInternal(device.MountPoint, file.Path);
                }

                // record this for restoration later
                m_backupRoot = backupPath;
                // These two fields drive RestoreBackupAsync in ContinueUpdatesAsync after the
                // restart.
                m_filesToRestore = filesToBackup;
            }, ct).ConfigureAwait(false);

            // forceRestart set to true makes the result DeviceRestartRequired on a normal device,
            // which is what later triggers the restore.
            return await InstallUpdatesAsync(m_pendingUpdates, ct, true);
        }

        /// <summary>
        /// Deletes the on-unit files of installed updates that may be removed after a restart,
        /// stopping once more than spaceNeeded bytes are freed. For example, needing 100 MB and
        /// deleting 60 MB then 50 MB stops at 110 MB. Files that do not exist are skipped and free
        /// nothing.
        /// </summary>
        private Task CleanUpInstalledUpdatesAsync(IDevice device, IEnumerable<ISoftwareUpdate> updates,
            long spaceNeeded)
        {
            return Task.Run(() =>
            {
                // remove the cache file from the prom download
                long freed = 0;

                // Sorting PriorityThenSizeComparer in descending order puts the lowest-priority
                // updates first and, among equal priority, the largest first, so files of
                // high-priority updates are deleted last.
                foreach (var update in updates.Where(x => x.CanDeleteAfterRestart(m_capabilities))
                    .OrderByDescending(x => x, new PriorityThenSizeComparer()))
                {
                    // delete the cache file to free space
                    if (m_deviceIO.FileExistsInternal(device.MountPoint, update.FilePathOnUnit))
                    {
                        long fileSize = m_deviceIO.FileSizeInternal(device.MountPoint, update.FilePathOnUnit);
                        freed += fileSize;
                        Logger.Info($"Deleting {update.FilePathOnUnit} to free {fileSize} bytes.");
                        m_deviceIO.DeleteFileInternal(device.MountPoint, update.FilePathOnUnit);

                        if (freed > spaceNeeded)
                        {
                            break;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Reports Finalizing, copies every backed-up file from m_backupRoot back to its relative
        /// path on the device, then deletes the host backup folder. A failure to delete the folder
        /// is logged and rethrown.
        /// </summary>
        private Task RestoreBackupAsync(IDevice device, IReadOnlyList<BasicFileInfo> filesToRestore)
        {
            m_status.SetPhase(Phase.Finalizing)
                .ReportTo(m_progress);

            return Task.Run(() =>
            {
                var restore = new List<TransferObject>();
                foreach (var info in filesToRestore)
                {
                    Logger.Info($"Restoring file {info.Path} from backup.");
                    var fromBackup =
                        TransferObject.CreateFileTransferObject(Path.Combine(m_backupRoot, info.Path),
                            info.Path,
                            StorageLocation.Internal,
                            TransferObject.TransferDirection.ToDevice);
                    restore.Add(fromBackup);
                }

                ProgressDelegate copyProgress = x =>
                {
                    Logger.Trace($"Restoring Backup: {x.Completed / x.Total:P} complete");
                    m_status.UpdatePhaseProgress(Phase.Finalizing, x);
                    m_status.ReportTo(m_progress);
                };
                m_deviceIO.TransferFiles(device.MountPoint, restore, copyProgress);

                // delete backup dir
                try
                {
                    Directory.Delete(m_backupRoot, true);
                }
                catch (Exception)
                {
                    Logger.Error("Failed to delete backup folder.");
                    throw;
                }
            });
        }

        /// <summary>
        /// Fails early when free space plus pending removals cannot hold the updates' size after
        /// the restart; otherwise it backs up enough non-PROM files to cover the shortfall. For
        /// example, 500 MB total, 300 MB free and 50 MB of removals give a spaceNeeded of 150 MB.
        /// </summary>
        private async Task<UpdateImportantSoftwareResponse> DefaultPrepareUpdatesAsync(
            SoftwareUpdateProjection projection, IDevice device, CancellationToken ct)
        {
            if (projection.FreeSpace + projection.SizeOfFilesToRemove < projection.SizeOnDiskAfterRestart)
            {
                throw new NotEnoughSpaceException(
                    "All updates will not fit. Changing to a smaller map region may free enough space to install");
            }

            var spaceNeeded = projection.TotalSize - (projection.FreeSpace + projection.SizeOfFilesToRemove);
            var files = await GetDefaultFilesToBackup(device, spaceNeeded);
            // An empty list means that neither a single large file nor a set of smaller files
            // covers the need.
            if (files.Count == 0)
            {
                throw new NotEnoughSpaceException(
                    $"Could not free enough space for remaining software. Space needed: {spaceNeeded} bytes");
            }

            return await BackupAndInstallAsync(device, files, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Chooses files to move off the device. In order it tries: one file bigger than
        /// spaceNeeded but at most twice it; the largest smaller files until their sum exceeds
        /// spaceNeeded; the smallest file bigger than spaceNeeded; and finally an empty list.
        /// </summary>
        private async Task<List<BasicFileInfo>> GetDefaultFilesToBackup(IDevice device, long spaceNeeded)
        {
            var promList = device.GetPromFiles()
                .ToList();

            var files = await EnumerateMostFiles(device, promList);

            // Finds the smallest file strictly bigger than the need. Example: with a need of 100
            // and files of 250, 60, 50 and 30, 250 is over 200, so the smaller files are tried; 60
            // then 50 reach 110, and both are returned.
            var closestExceed = files.Where(x => x.Size > spaceNeeded)
                .OrderBy(x => x.Size)
                .FirstOrDefault();
            // With files of 150 and 300 and a need of 100, 150 is within twice the need and is
            // returned alone.
            if (closestExceed != null && closestExceed.Size <= spaceNeeded * 2)
            {
                // 2x ehh...
                // return immediately, one file can solve our problem!
                return new List<BasicFileInfo> { closestExceed };
            }

            // largest files first so we only need enough of them to solve our space problem
            var filesToBackup = files.Where(x => x.Size < spaceNeeded)
                .OrderByDescending(x => x.Size);

            var retval = new List<BasicFileInfo>();
            long sizeOnDisk = 0;
            // A file exactly equal to spaceNeeded falls in neither the larger set nor the smaller
            // set.
            foreach (var info in filesToBackup)
            {
                sizeOnDisk += info.Size;
                retval.Add(info);
                if (sizeOnDisk > spaceNeeded)
                {
                    break;
                }
            }

            // ok, we are able to free enough from multiple files
            if (sizeOnDisk > spaceNeeded)
            {
                return retval;
            }

            // if we can't free enough from backing up .prm files, try one of the big ones
            retval.Clear();
            // Fallback for when the smaller files sum to no more than the need, such as 60 and 30
            // against 100. The oversized file is used even beyond twice the need, or nothing is
            // returned if no such file exists.
            if (closestExceed != null)
            {
                retval.Add(closestExceed);
            }

            return retval;
        }


        /// <summary>
        /// Lists files on internal storage that may be backed up. It scans the root and the
        /// enumerated directories except two excluded ones, and skips blacklisted names and
        /// extensions, the active voice path and PROM files. Each result carries its size and
        /// creation date.
        /// </summary>
        private async Task<List<BasicFileInfo>> EnumerateMostFiles(IDevice device, List<DeviceUpdateFile> promFiles)
        {
            // gather all directories except .system/avtn and rasters
            // because none of those can be removed to allow updating prom files
            // also exclude the folder with voice guidance because there's another function
            var allDirs = new List<string> { string.Empty };
            // The root itself is included as the empty path.
            allDirs.AddRange(m_deviceIO.EnumerateDirectoriesInternal(device.MountPoint, string.Empty,
                true));

            // Paths are resolved to full form the same way on both sides, so the comparison below
            // can match relative device paths.
            var promPaths = promFiles.Select(x => Path.GetFullPath(x.BuildFullPath()))
                .ToList();

            var voices = new List<string>();
            // The voice location comes from the active item named Voice; SingleOrDefault throws if
            // more than one such item exists.
            var voiceDir = device.XmlDevice.Extensions.DeviceExtension?.ActiveItems
                .SingleOrDefault(i => i.Name == "Voice")
                ?.Location.BaseName;
            if (!string.IsNullOrWhiteSpace(voiceDir))
            {
                voices.Add(Path.GetFullPath(voiceDir));
            }

            var files = new List<BasicFileInfo>();

            foreach (var dir in allDirs)
            {
                // This is an exact, case-sensitive comparison of the relative directory string.
                if (dir.Equals(".System\\AVTN") ||
                    dir.Equals("rasters"))
                {
                    // GCA and raster files can't be removed without wider consequences...
                    continue;
                }

                var fileList = await m_deviceIO.EnumerateFilesAsync(StorageLocation.Internal, device.MountPoint, dir,
                    false);
                foreach (var file in fileList)
                {
                    if (BackupFileBlacklist.Contains(Path.GetFileName(file)) ||
                        BackupExtensionBlacklist.Contains(Path.GetExtension(file)) ||
                        voices.Any(x => x.Equals(Path.GetFullPath(file),
                            StringComparison.InvariantCultureIgnoreCase)) ||
                        promPaths.Any(z => z.Equals(Path.GetFullPath(file),
                            StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // bypass this since it's already in the prom list or on the blacklist
                        continue;
                    }

                    var size = m_deviceIO.FileSizeInternal(device.MountPoint, file);
                    var att = await m_deviceIO.GetFileAttributes(StorageLocation.Internal, device.MountPoint, file);
                    files.Add(new BasicFileInfo(file, size, att.CreationDate));
                }
            }

            return files;
        }

        /// <summary>
        /// Capacity is free space plus files already due for removal, and showMapImpact is the
        /// shortfall against the full update size: 500 total, 300 free and 50 of removals give a
        /// capacity of 350 and an impact of 150. If capacity is below the size after restart, the
        /// user must give up a region; otherwise only a map update is asked for.
        /// </summary>
        private UpdateImportantSoftwareResponse GetGolfInstallOptions(SoftwareUpdateProjection projection)
        {
            var capacity = projection.FreeSpace + projection.SizeOfFilesToRemove;
            var showMapImpact = projection.TotalSize - capacity;
            if (capacity < projection.SizeOnDiskAfterRestart)
            {
                Logger.Warn("Not enough space to install updates. User much choose a region to delete.");
                // inform user of golf capacity and size impacts...
                return new UpdateImportantSoftwareResponse(
                    UpdateSoftwareStatus.ConfirmGolfLossOfRegion,
                    Token, showMapImpact,
                    capacity);
            }

            Logger.Info("Need to backup golf map to fit software. Ask user if one can be deleted instead.");
            // inform user of golf capacity and size impacts...
            return new UpdateImportantSoftwareResponse(UpdateSoftwareStatus.ConfirmGolfMapUpdate,
                Token, showMapImpact,
                capacity);
        }

        /// <summary>
        /// Re-projects the pending updates, then removes a map file big enough to cover the
        /// shortfall. It first tries the user's chosen part number, whose file is deleted outright
        /// without a backup; otherwise it takes the smallest fitting PROM file, which is backed up
        /// before deletion.
        /// </summary>
        private async Task<UpdateImportantSoftwareResponse> PrepareGolfDeviceAsync(IDevice device,
            string mapPartNumber, UpdateSoftwareStatus status, CancellationToken ct)
        {
            var projection = await SoftwareUpdateProjection.ProjectSoftwareAsync(m_pendingUpdates, device,
                    m_capabilities, m_deviceIO, ct)
                .ConfigureAwait(false);

            var spaceNeeded = projection.TotalSize - (projection.FreeSpace + projection.SizeOfFilesToRemove);

            // check to see if any map files we have is sufficient
            BasicFileInfo promFile = null;

            // An empty part number skips straight to choosing a PROM file, unless the reply was a
            // loss-of-region one, which then throws.
            if (!string.IsNullOrWhiteSpace(mapPartNumber))
            {
                var mapFiles = device.UpdateFiles[mapPartNumber];

                foreach (var file in mapFiles)
                {
                    var candidate = await GetFileInfo(file, device);

                    // The first file of the map that is larger than the need is taken, not the
                    // smallest one.
                    if (candidate != null && candidate.Size > spaceNeeded)
                    {
                        promFile = candidate;
                        break;
                    }
                }
            }

            // back up the requested golf map so we can free enough space for the sw update
            if (promFile != null)
            {
                Logger.Info($"Removing prom from pending map update ({promFile.Path}) and installing.");
                // This file is deleted without a backup, so nothing is restored for it after the
                // restart.
                m_deviceIO.DeleteFileInternal(device.MountPoint, promFile.Path);

                // just install what we have and deal with space later
                return await InstallUpdatesAsync(m_pendingUpdates, ct, true)
                    .ConfigureAwait(false);
            }

            if (status == UpdateSoftwareStatus.ConfirmGolfLossOfRegion)
            {
                Logger.Error($"Supplied region to delete is not big enough to fit all software updates.");
                throw new NotEnoughSpaceException(
                    "Supplied region to delete is not big enough to fit all software updates.");
            }

            Logger.Info("Supplied map isn't big enough to fit the firmware. Choosing another");

            // no map supplied or supplied map wasn't big enough, choose
            var promSize = long.MaxValue;
            // Keeps the smallest PROM bigger than the need. promSize starts at long.MaxValue, so
            // the first candidate always qualifies; for example, a need of 100 with PROMs of 400,
            // 150 and 90 chooses 150.
            foreach (var prom in device.GetPromFiles())
            {
                var candidate = await GetFileInfo(prom, device);

                if (candidate != null && candidate.Size > spaceNeeded && candidate.Size < promSize)
                {
                    promFile = candidate;
                    promSize = candidate.Size;
                }
            }

            if (promFile != null)
            {
                return await BackupAndInstallAsync(device, new List<BasicFileInfo> { promFile }, ct)
                    .ConfigureAwait(false);
            }

            throw new NotEnoughSpaceException("Could not free enough space to install map update.");
        }

        /// <summary>
        /// Returns the size and creation date for an update file's relative path on internal
        /// storage. It returns null if both path parts are blank or the file does not exist.
        /// </summary>
        private async Task<BasicFileInfo> GetFileInfo(DeviceUpdateFile duf, IDevice device)
        {
            if (string.IsNullOrWhiteSpace(duf.FilePath) &&
                string.IsNullOrWhiteSpace(duf.FileName))
            {
                return null;
            }

            string relPath = PathUtil.SafeCombine(duf.FilePath, duf.FileName);
            if (m_deviceIO.FileExistsInternal(device.MountPoint, relPath))
            {
                var size = m_deviceIO.FileSizeInternal(device.MountPoint, relPath);
                var createTime = (await m_deviceIO.GetFileAttributes(StorageLocation.Internal, device.MountPoint, relPath))
                    .CreationDate;
                return new BasicFileInfo(relPath, size, createTime);
            }

            return null;
        }

        /// <summary>
        /// Frees space by deleting activity files and other deletable tagged data, asking the user
        /// once first. If deleting all of them lets every update fit, only the oldest files needed
        /// are deleted. Otherwise everything is deleted, together with existing on-unit files of
        /// some updates, and only a size-limited subset of updates is installed in this pass.
        /// </summary>
        private async Task<UpdateImportantSoftwareResponse> DeleteActivitiesAndInstallAsync(
            SoftwareUpdateProjection projection, IDevice device, CancellationToken ct)
        {
            var deletableActivityTypes = new List<DeviceDataType>();
            foreach (var description in DeletableActivityTypes)
            {
                // Only the first data type registered under each description is used, and missing
                // ones are skipped.
                var dataType = device.DataTypes[description].FirstOrDefault();
                if (dataType is not null)
                {
                    // data type support can vary by XML, check for it...
                    deletableActivityTypes.Add(dataType);
                }
            }

            List<BasicFileInfo> activityFiles = await GetFilesByType(device, deletableActivityTypes);
            var actSize = activityFiles.Sum(x => x.Size);
            Logger.Info($"Up to {actSize} bytes could be freed by deleting some activities.");

            // The other deletable types exclude the activity types already counted, so those types
            // are not counted twice.
            var dataTypes = device.DataTypes.SelectMany(x => x)
                .Where(y => y.CanDelete() && !deletableActivityTypes.Contains(y));
            var files = await GetFilesByType(device,
                dataTypes);
            var otherDataTypeFilesSize = files.Sum(x => x.Size);
            Logger.Info($"Up to {otherDataTypeFilesSize} bytes could be freed by deleting other tagged data types.");
            var allfiles = activityFiles.Concat(files)
                .ToList();

            var spaceFromActsAndTagged = actSize + otherDataTypeFilesSize;

            // If even deleting every such file leaves too little space after the restart, the
            // operation fails before asking the user.
            if (projection.FreeSpace + projection.SizeOfFilesToRemove + spaceFromActsAndTagged <
                projection.SizeOnDiskAfterRestart)
            {
                throw new NotEnoughSpaceException(
                    "All updates will not fit. Removing user generated files may free enough space to install");
            }

            // Permission is asked for only when there is something to delete. Like the golf
            // responses, the response carries the shortfall and the current capacity.
            if (!m_hasPermissionToDeleteActivities && allfiles.Any())
            {
                // we have to get user approval to start deleting files...
                var freedBytes = projection.FreeSpace + projection.SizeOfFilesToRemove;
                var showMapImpact = projection.TotalSize - freedBytes;
                Logger.Info("User permission is required before deleting activities.");
                return new UpdateImportantSoftwareResponse(
                    UpdateSoftwareStatus.ConfirmActivityDelete, Token, showMapImpact,
                    freedBytes);
            }

            List<BasicFileInfo> filesToDelete = null;
            List<ISoftwareUpdate> otherFilesToDelete = null;
            List<ISoftwareUpdate> updatesToInstall;

            if (projection.WillFit(spaceFromActsAndTagged))
            {
                Logger.Info("All remaining updates will fit if activities are deleted.");
                var filesToRemove = new List<BasicFileInfo>();
                // valueAdd is the shortfall, and files are deleted oldest first until their total
                // exceeds it. For example, a shortfall of 100 with files of 40, 30 and 50 in date
                // order deletes all three, freeing 120.
                var valueAdd = projection.TotalSize - (projection.FreeSpace + projection.SizeOfFilesToRemove);
                long totalFreed = 0;

                foreach (var file in allfiles.OrderBy(x => x.CreationDate))
                {
                    // free only enough of the files to satisfy the update
                    totalFreed += file.Size;
                    filesToRemove.Add(file);

                    if (totalFreed > valueAdd)
                    {
                        // we freed enough, end the loop
                        break;
                    }
                }

                updatesToInstall = m_pendingUpdates;
                filesToDelete = filesToRemove;
            }
            else
            {
                Logger.Info(
                    "All remaining updates will fit if activities are deleted and updates are applied in multiple passes.");
                var fitDontDelete = new List<ISoftwareUpdate>();
                var fitAfterDelete = new List<ISoftwareUpdate>();
                // Capacity for multiple passes: free space, all deletable files, and the existing
                // on-unit files of updates that already have one, which are deleted too. For
                // example, 100 free, 200 of activities and one existing file of 50 give 350.
                long remainingUpdatesOrigSize = projection.FreeSpace + spaceFromActsAndTagged;

                foreach (var update in m_pendingUpdates.Where(x => projection.ExistingFileSizes[x.PartNumber] > 0))
                {
                    remainingUpdatesOrigSize += projection.ExistingFileSizes[update.PartNumber];
                    fitAfterDelete.Add(update);
                }

                long runningSize = 0;
                // Updates deletable after a restart come first, then smaller sizes. Updates are
                // taken in this order until one no longer fits, and the loop stops at that update;
                // with a capacity of 350 and sizes 120, 150 and 200, the first two are installed.
                foreach (var update in m_pendingUpdates.OrderBy(x => x, new CanDeleteThenSizeComparer(m_capabilities)))
                {
                    var size = update.Size();
                    if (runningSize + size > remainingUpdatesOrigSize)
                    {
                        break;
                    }

                    runningSize += size;

                    fitDontDelete.Add(update);
                }

                // If nothing fits even across multiple passes, the operation fails.
                if (!fitDontDelete.Any())
                {
                    Logger.Info("No updates will fit, failing operation.");
                    throw new NotEnoughSpaceException(
                        "Removing user generated files may free enough space to install");
                }

                filesToDelete = allfiles;
                updatesToInstall = fitDontDelete;
                otherFilesToDelete = fitAfterDelete;
                Logger.Info(
                    $"filesToDelete:{filesToDelete.Count} updatesToInstall:{fitDontDelete.Count} otherFilesToDelete:{fitAfterDelete.Count}");
            }

            // Deletion cannot be cancelled from here on, and the status is reported before it
            // starts.
            m_status.CanBeCanceled = false;
            m_status.ReportTo(m_progress); // inform connect ui that deletion is running...

            await Task.Run(() =>
            {
                // filesToDelete is set on both branches above.
                foreach (var file in filesToDelete!)
                {
                    Logger.Info($"Deleting file {file.Path} to free {file.Size} bytes.");
                    m_deviceIO.DeleteFileInternal(
                        device.MountPoint, file.Path);
                }

                // Deletes the existing on-unit files of updates in fitAfterDelete; their sizes
                // come from the projection and are used for logging.
                foreach (var file in otherFilesToDelete ??
                                     Enumerable.Empty<ISoftwareUpdate>())
                {
                    var size = projection.ExistingFileSizes[file.PartNumber];
                    Logger.Info($"Deleting existing file {file.FilePathOnUnit} to free {size} bytes.");
                    m_deviceIO.DeleteFileInternal(
                        device.MountPoint, file.FilePathOnUnit);
                }
            }, ct).ConfigureAwait(false);

            // delete the activity files...then continue the update...
            return await InstallUpdatesAsync(updatesToInstall, ct, false);
        }

        /// <summary>
        /// Collects files on internal storage for each non-null data type by listing that type's
        /// FilePath and keeping the files the type matches, with their size and creation date. A
        /// null sequence yields an empty list.
        /// </summary>
        private async Task<List<BasicFileInfo>> GetFilesByType(IDevice device,
            IEnumerable<DeviceDataType> dataTypes)
        {
            if (dataTypes == null)
            {
                return new List<BasicFileInfo>();
            }
            var files = new List<BasicFileInfo>();

            foreach (var dataType in dataTypes)
            {
                if (dataType is not null)
                {
                    var fileList = await m_deviceIO.EnumerateFilesAsync(StorageLocation.Internal, device.MountPoint,
                        dataType.FilePath, false);
                    foreach (var file in fileList)
                    {
                        if (dataType.MatchesFile(file))
                        {
                            var size = m_deviceIO.FileSizeInternal(device.MountPoint,
                                file);
                            var time = (await m_deviceIO.GetFileAttributes(StorageLocation.Internal, device.MountPoint,
                                file)).CreationDate;
                            files.Add(new BasicFileInfo(file, size, time));
                        }
                    }
                }
            }

            return files;
        }

        /// <summary>
        /// Orders updates with primary firmware first, then restart-required, then higher
        /// ChangeSeverity, then lower InstallationOrder. Updates equal on all four compare as 0.
        /// </summary>
        private class PriorityComparer : IComparer<ISoftwareUpdate>
        {
            public virtual int Compare(ISoftwareUpdate x, ISoftwareUpdate y)
            {
                // order these so that primary is first, then nav, then maps, then embedded
                if (x.IsPrimaryFirmware != y.IsPrimaryFirmware)
                {
                    // put primary first
                    return x.IsPrimaryFirmware ? -1 : 1;
                }

                if (x.IsRestartRequired != y.IsRestartRequired)
                {
                    // put required first
                    return x.IsRestartRequired ? -1 : 1;
                }

                // sort by severity
                var ret = y.ChangeSeverity.CompareTo(x.ChangeSeverity);
                // y is compared to x in the line above, so a higher severity sorts earlier.
                if (ret == 0)
                {
                    // sort by installation order last in case of ties
                    ret = x.InstallationOrder.CompareTo(y.InstallationOrder);
                }

                return ret;
            }
        }

        /// <summary>
        /// Breaks any remaining ties with smaller size first. RunAsync uses it in ascending order
        /// and CleanUpInstalledUpdatesAsync in descending order.
        /// </summary>
        private class PriorityThenSizeComparer : PriorityComparer
        {
            public override int Compare(ISoftwareUpdate x, ISoftwareUpdate y)
            {
                var ret = base.Compare(x, y);

                if (ret == 0)
                {
                    // sort by size last in case of ties
                    ret = x.Size()
                        .CompareTo(y.Size());
                }

                return ret;
            }
        }

        /// <summary>
        /// Puts updates deletable after a restart first, then smaller sizes first; used to choose
        /// which updates fit in a multi-pass install.
        /// </summary>
        private class CanDeleteThenSizeComparer : IComparer<ISoftwareUpdate>
        {
            private readonly ICapabilities m_capabilities;

            public CanDeleteThenSizeComparer(ICapabilities capabilities)
            {
                m_capabilities = capabilities;
            }

            public int Compare(ISoftwareUpdate x, ISoftwareUpdate y)
            {
                if (x.CanDeleteAfterRestart(m_capabilities) != y.CanDeleteAfterRestart(m_capabilities))
                {
                    return x.CanDeleteAfterRestart(m_capabilities) ? -1 : 1;
                }

                return x.Size()
                    .CompareTo(y.Size());
            }
        }
    }
}
