/*
 * Runs one software operation that installs several software updates on a device, and can also
 * reinstall a map. The constructor builds one child UpdateSoftwareOperation per update, keyed by
 * part number. All children share one status aggregator, so their progress rolls into a single
 * status. RunAsync starts every child, waits for resources and a connected device, and optionally
 * activates a map and copies its unlock files. InstallUpdatesAsync then downloads all updates at
 * the same time and installs them one after another. It finishes by writing the installed update
 * keys into the device's completed-updates data store. GetActivationRequest must run before the
 * unlock helpers, because it sets the map fields they read.
 */
using Autofac.Features.OwnedInstances;
using DeviceManagement;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Dlc;
using Dorleren.Omt.Service.Operation.Map;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Service.Utility;
using Dorleren.Omt.Util.Progress;
using NLog;
using System;
using System.Threading;
using System.Threading.Tasks;
using Networking;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using IDevice = Dorleren.Omt.Device.DataTypes.IDevice;
using IDeviceService = Dorleren.Omt.Service.Device.IDeviceService;

namespace Dorleren.Omt.Service.Operation.Software
{
    /// <summary>
    /// Its result is true once all updates are installed and recorded; any failure comes out as an
    /// exception instead.
    /// </summary>
    public class GartavikUpdateSoftwareOperation : OperationBase<bool>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IDeviceIO m_deviceIO;
        /// <summary>
        /// Single status object that every phase changes and then reports to m_progress; child
        /// progress also flows into it through the aggregator.
        /// </summary>
        private readonly OperationStatus m_status;
        private readonly IProgress<IOperationStatus> m_progress;
        private readonly bool m_failOnMissingDevice;
        /// <summary>
        /// Copy of the requested updates in request order; this order sets the order in which
        /// updates are installed.
        /// </summary>
        private readonly List<ISoftwareUpdate> m_pendingUpdates;
        private readonly IUpdateService m_updateService;
        /// <summary>
        /// Child operations keyed by update part number; filled in the constructor and read in
        /// RunAsync and InstallUpdatesAsync.
        /// </summary>
        private readonly IReadOnlyDictionary<string, UpdateSoftwareOperation> m_ops;
        private readonly Func<MapActivator.Request, IContentActivator> m_mapActivatorFactory;

        private readonly GartavikSoftwareOperationRequest m_gartavikRequest;

        /// <summary>
        /// The device service.
        /// </summary>
        private readonly IDeviceService m_deviceService;

        /// <summary>
        /// The operation token source for cancelling all child operations.
        /// </summary>
        private CancellationTokenSource m_opCancellationTokenSource;

        /// <summary>
        /// Set in RunAsync; GetMapUnlockTransferables reads its MapPartNumber to pick the map
        /// unlock.
        /// </summary>
        private MapActivator.Request m_activationRequest;

        /// <summary>
        /// Set only by GetActivationRequest when a reinstall has map content; the unlock helpers
        /// read it afterwards.
        /// </summary>
        private IMapContent m_mapContent;

        /// <summary>
        /// The base constructor runs before these checks, so the checks below only guard this
        /// class's own use of the arguments.
        /// </summary>
        public GartavikUpdateSoftwareOperation(GartavikSoftwareOperationRequest request, IDeviceService deviceService,
            IUpdateService updateService, IDeviceIO deviceIO, Func<SoftwareOperationRequest, UpdateSoftwareOperation> softwareFactory,
            Func<MapActivator.Request, IContentActivator> mapActivatorFactory)
            : base(request, deviceService, OperationType.SoftwareUpdate)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // An update list that is null or empty throws ArgumentException, because the status
            // display name comes from the first update.
            if (request.Updates == null || !request.Updates.Any())
            {
                throw new ArgumentException("At least one update must be supplied");
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }

            if (updateService == null)
            {
                throw new ArgumentNullException(nameof(updateService));
            }

            if (deviceIO == null)
            {
                throw new ArgumentNullException(nameof(deviceIO));
            }

            if (softwareFactory == null)
            {
                throw new ArgumentNullException(nameof(softwareFactory));
            }

            if (mapActivatorFactory == null)
            {
                throw new ArgumentNullException(nameof(mapActivatorFactory));
            }

            this.m_gartavikRequest = request;
            this.m_deviceService = deviceService;
            this.m_updateService = updateService;
            this.m_deviceIO = deviceIO;
            this.m_mapActivatorFactory = mapActivatorFactory;
            m_progress = request.Progress;
            m_failOnMissingDevice = request.FailOnMissingDevice;

            // ToList copies the updates, so later changes to the request's collection do not
            // affect this operation.
            m_pendingUpdates = request.Updates.ToList();

            m_status = new OperationStatus(Token, OperationType.SoftwareUpdate, m_pendingUpdates.First().DisplayName,
                isAutomatic: request.IsAutomatic);

            // One aggregator is shared by every child, so each child's progress updates m_status.
            var aggregator = new OperationStatusAggregator(m_status, m_progress);
            var ops = new Dictionary<string, UpdateSoftwareOperation>();
            long expectedSize = 0;
            foreach (var update in m_pendingUpdates)
            {
                // These operations will handle acquiring resources from the device as required
                var opRequest = new SoftwareOperationRequest(
                    new UpdateSoftwareRequest
                    {
                        Device = request.Device,
                        FailOnDisconnectedDevice = request.FailOnMissingDevice,
                        IsAutomatic = request.IsAutomatic,
                        Update = update
                    }, null, aggregator, GetDeviceAsync);
                var op = softwareFactory(opRequest);
                // Dictionary.Add throws ArgumentException if two updates share a part number.
                ops.Add(update.PartNumber, op);
                // Total expected bytes across all updates; for example, updates of 10 MB and 5 MB
                // give a total of 15 MB.
                expectedSize += update.Size();
            }

            // One progress object starting at 0 of expectedSize is used for both the Downloading
            // and the Copying phase.
            var transferProgress = new TransferProgressBytes(0, expectedSize, 0);
            m_status.UpdatePhaseProgress(Phase.Downloading, new PhaseProgress(Phase.Downloading, transferProgress));
            m_status.UpdatePhaseProgress(Phase.Copying, new PhaseProgress(Phase.Copying, transferProgress));
            m_ops = ops;
        }

        protected override async Task<bool> RunAsync(CancellationToken cancelToken)
        {
            // The linked source means that cancelling the caller's token also cancels the
            // children. The catch below can also cancel the children by itself.
            m_opCancellationTokenSource =
                CancellationTokenSource.CreateLinkedTokenSource(cancelToken);

            // Kick off all operations. They will all detect device on their own
            foreach (var op in m_ops.Values)
            {
                // The returned tasks are not awaited here; each child's completion is awaited
                // later through WhenCompleteAsync.
                op.StartAsync(m_opCancellationTokenSource.Token);
            }

            try
            {
                var whenAcquiredTask = WhenAcquiredAsync();
                // The WaitingForResource phase is reported only when the wait has not already
                // finished.
                if (!whenAcquiredTask.IsCompleted)
                {
                    m_status.SetPhase(Phase.WaitingForResource).ReportTo(m_progress);
                }

                await whenAcquiredTask.ConfigureAwait(false);

                var device = await GetConnectedDeviceAsync(cancelToken).ConfigureAwait(false);

                m_activationRequest = GetActivationRequest(device);

                // Activation and unlock transfer happen only when the request carries a reinstall
                // with map content.
                if (m_activationRequest != null)
                {
                    var activationResult = await m_mapActivatorFactory(m_activationRequest).ActivateAsync();
                    // Item1 of the activation result holds the unlocks; nothing is copied when it
                    // is null or empty.
                    var unlocks = activationResult.Item1;
                    if (unlocks != null && unlocks.Any())
                    {
                        await TransferUnlocksAsync(device, cancelToken, unlocks).ConfigureAwait(false);
                    }
                }

                return await InstallUpdatesAsync(device).ConfigureAwait(false);
            }
            catch (Exception)
            {
                // Tell the child updates to bail out then rethrow for base to handle.
                m_opCancellationTokenSource.Cancel();
                throw;
            }
        }

        private async Task<bool> InstallUpdatesAsync(IDevice device)
        {
            // Marking preparation complete is reported before any download starts.
            m_status.PreparationComplete = true;
            m_status.ReportTo(m_progress);

            // All downloads run at the same time; WhenAll fails if any one of them fails.
            var downloadTask = Task.WhenAll(m_ops.Values.Select(x => x.DownloadAndStripAsync()));

            if (!downloadTask.IsCompleted)
            {
                m_status.SetPhase(Phase.Downloading).ReportTo(m_progress);
            }

            await downloadTask;

            m_status.SetPhase(Phase.Copying).ReportTo(m_progress);

            var updatesList = m_pendingUpdates.ToList();

            // Updates install one at a time: each child is told it has its resource, and the next
            // one starts only after the previous one completes.
            foreach (var update in updatesList)
            {
                // The status display name follows the update currently being installed.
                m_status.DisplayName = update.DisplayName;

                var op = m_ops[update.PartNumber];

                op.ResourceAcquired();
                await op.WhenCompleteAsync();
            }

            var getDataStoreRequest = new GetDataStoreRequest
            {
                Device = device,
                DataStoreId = "Dorleren.Omt.Service.Update.CompletedUpdates"
            };

            // The completed-updates store is read first so that CreateCompletedUpdatesStore can
            // combine the existing entries with the new keys.
            var getDataStoreResponse = await m_deviceService.GetDataStoreAsync(getDataStoreRequest);


            var dataStore = new DataStore(getDataStoreResponse.DataStore);

            // The UpdateKey of every installed update is recorded, in install order.
            var advertisements = updatesList.Select(update => update.UpdateKey).ToList();

            var setDataStoreRequest = new SetPerConnectionDataRequest
            {
                Device = device,
                DataStore = DataStores.CreateCompletedUpdatesStore(dataStore, advertisements)
            };

            // The store is written back under the same id it was read from.
            await m_deviceService.SetPerConnectionDataAsync(setDataStoreRequest, "Dorleren.Omt.Service.Update.CompletedUpdates");
            return true;
        }

        /// <summary>
        /// Only the first reinstall and its first content entry are used; null means there is
        /// nothing to activate.
        /// </summary>
        private MapActivator.Request GetActivationRequest(IDevice device)
        {
            // The null-conditional chain returns null when Reinstalls, its first entry or that
            // entry's DeviceMapUpdate is missing.
            var m_aReinstallMap = m_gartavikRequest.Reinstalls?.FirstOrDefault()?.DeviceMapUpdate;
            var mapContent = m_aReinstallMap?.Content?.FirstOrDefault();
            if (mapContent != null)
            {
                // Saved for GetMapUnlockTransferables, which uses it for the map destination and
                // its additional content.
                m_mapContent = mapContent;
                return new MapActivator.Request
                {
                    MapUpdate = m_aReinstallMap,
                    MapPartNumber = mapContent.PartNumber,
                    Device = device,
                    AdditionsPartNumbers = mapContent.AdditionalContent.Select(x => x.PartNumber).ToList()
                };
            }

            return null;
        }

        private async Task TransferUnlocksAsync(IDevice device, CancellationToken cancelToken, IEnumerable<Unlock> unlocks)
        {
            // Cancel is turned off before any unlock files are copied.
            m_status.CanBeCanceled = false;

            m_status.SetPhase(Phase.Copying).ReportTo(m_progress);

            // This should only move the unlock transferables, nothing else
            cancelToken.ThrowIfCancellationRequested();

            // It seems that certain transfers upset the IDeviceIO and surface as exceptions on the request. Run it on 
            // a separate task so we can catch that exception later
            await Task.Run(() =>
            {
                var transferables = new List<TransferObject>();
                transferables.AddRange(GetMapUnlockTransferables(device, unlocks));

                m_status.SetPhase(Phase.Copying).ReportTo(m_progress);

                // Each progress callback updates the Copying phase and reports the whole status.
                ProgressDelegate progressDelegate = x =>
                {
                    m_status.UpdatePhaseProgress(Phase.Copying, x)
                        .ReportTo(m_progress);
                };

                // This should only move the unlock transferables, nothing else
                cancelToken.ThrowIfCancellationRequested();

                // All unlock files are copied in a single TransferFiles call to the device mount
                // point.
                m_deviceIO.TransferFiles(device.MountPoint, transferables, progressDelegate);
            });
        }

        private List<TransferObject> GetMapUnlockTransferables(IDevice device, IEnumerable<Unlock> unlocks)
        {
            var transferables = new List<TransferObject>();

            // This is the unlock for the map data
            var mapUnlock = unlocks.FirstOrDefault(x => x.Key == m_activationRequest.MapPartNumber);

            // The map unlock's destination comes from device.GetProm for the saved map content, on
            // internal storage.
            transferables.AddRange(mapUnlock.GetUnlockTransferables(device.GetProm(m_mapContent),
                Dorleren.Omt.Device.DataTypes.StorageLocation.Internal));


            // Additional content may be "unlock only" so it won't exist on device.
            foreach (var content in m_mapContent.AdditionalContent)
            {
                var dataType = device.XmlDevice.GetDataType(content.ContentType, DeviceXmlUtil.TransferDirection.InputToUnit);
                // Content with no device data type for this transfer direction is skipped with a
                // warning.
                if (dataType == null)
                {
                    // If it's not on the device e.g. unlock only, this would expectedly fail
                    Logger.Warn($"Could not find device data type {content.ContentType} for additional content {content.PartNumber}. Ignoring...");
                    continue;
                }

                var fileName = content.BuildFileName(device.XmlDevice);
                // Content whose file name comes back null, empty or whitespace is skipped with a
                // warning.
                if (string.IsNullOrWhiteSpace(fileName))
                {
                    // This shoudln't happen, but better safe than sorry
                    Logger.Warn($"Could not determine destination file name for additional content {content.PartNumber}. Ignoring...");
                    continue;
                }
                
                var destinationPath = string.Empty;

                if (!string.IsNullOrWhiteSpace(dataType.Location.Path))
                {
                    // With a data type path, the destination is that path combined with the file
                    // name, for example a path "Maps" and a name "a.unl" give "Maps\a.unl" on
                    // Windows.
                    destinationPath = Path.Combine(dataType.Location.Path, fileName);
                }
                else
                {
                    // Unlock only files will not have an existing location
                    Logger.Warn($"Could not determine destination file path for additional content {content.PartNumber}. Ignoring...");
                }

                // Install this unlock 
                var addUnlock = unlocks.FirstOrDefault(x => x.Key == content.PartNumber);
                // Additional content without a matching unlock key adds nothing.
                if (addUnlock != null)
                {
                    transferables.AddRange(addUnlock.GetUnlockTransferables(destinationPath, Dorleren.Omt.Device.DataTypes.StorageLocation.Internal));
                }
            }

            return transferables;
        }

        /// <summary>
        /// Retrieves the device connected on the op token. If it is not connected, wait or
        /// if the op is FailOnMissingDevice then throw.
        /// </summary>
        /// <param name="cancelToken">The cancellation token.</param>
        /// <returns></returns>
        /// <exception cref="IOException">If FailOnMissingDevice flag is true and the device is not connected</exception>
        private async Task<IDevice> GetConnectedDeviceAsync(CancellationToken cancelToken)
        {
            // A null result means the device is not connected right now.
            var device = await GetDeviceAsync(cancelToken);
            if (device == null)
            {
                if (m_failOnMissingDevice)
                {
                    throw new IOException(
                        $"The device is not connected. {nameof(GartavikUpdateSoftwareOperation)} requires device connection");
                }

                // Wait for the device to connect
                m_status.SetPhase(Phase.WaitingForDeviceConnection).ReportTo(m_progress);
                // Waits for the device with the token's client id to attach; Convert.ToUInt32
                // throws if the client id cannot be converted to an unsigned 32-bit value.
                device = await WhenDeviceAttachedAsync(
                    Convert.ToUInt32(Token.ClientId), cancelToken).ConfigureAwait(false);
                // Once the device attaches, the phase goes back to Preparing.
                m_status.SetPhase(Phase.Preparing).ReportTo(m_progress);
            }

            return device;
        }
    }
}
