/*
 * Installs a map update on a device as a continuable operation. RunAsync waits for any requisite
 * task and passes the request through each transform rule in order. InstallAsync then picks the
 * map content, projects it onto the device and asks the capacity rules where it goes. When no rule
 * places it, the operation answers with the collected prerequisites, and ContinueAsync folds the
 * caller's answer into the stored request and runs InstallAsync again. Once the map is placed, it
 * and its additions are downloaded and activated, the replaced files are deleted, and all files
 * and unlocks are written in one transfer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Operation.Dlc;
using Dorleren.Omt.Service.Operation.Map.Rules;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Shared.Analytics;
using Dorleren.Omt.Service.Shared.IO;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Util.Progress;
using NLog;

namespace Dorleren.Omt.Service.Operation.Map
{
    /// <summary>
    /// Installs a map update on the device: the transform rules shape the request, the projection and the
    /// capacity rules choose where the map goes or name what must be done first (answered through
    /// ContinueAsync), then the map and its additions are downloaded, activated and written to the device,
    /// after the files they replace are removed.
    /// </summary>
    public class UpdateMapOperation : ContinuableOperationBase<ContinueUpdateMapRequest, UpdateMapResponse>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly MapOperationRequest m_operationRequest;
        private readonly IReadOnlyList<ITransformRule> m_transformRules;
        private readonly IReadOnlyList<ICapacityRule> m_capacityRules;
        private readonly IProjector m_projector;
        private readonly IDeviceIO m_deviceIO;
        private readonly IFileDownloader m_fileDownloader;
        private readonly IFileUtil m_fileUtil;
        private readonly Func<MapActivator.Request, IContentActivator> m_activatorFactory;
        private readonly SubProgressAggregator m_status;
        /// <summary>
        /// Starts as the operation request; each transform rule and each continue replace it, and
        /// InstallAsync reads only this field.
        /// </summary>
        private IUpdateMapRequest m_request;

        public UpdateMapOperation(MapOperationRequest request, IDeviceService deviceService, ITelemetryClient telemetry,
            IReadOnlyList<ITransformRule> transformRules, IReadOnlyList<ICapacityRule> capacityRules, IProjector projector,
            IDeviceIO deviceIO, IFileDownloader fileDownloader, IFileUtil fileUtil, Func<MapActivator.Request, IContentActivator> activatorFactory)
            : base(request, deviceService, telemetry, OperationType.DeviceMapUpdate)
        {
            m_operationRequest = request ?? throw new ArgumentNullException(nameof(request));
            m_request = request;
            m_transformRules = transformRules ?? throw new ArgumentNullException(nameof(transformRules));
            m_capacityRules = capacityRules ?? throw new ArgumentNullException(nameof(capacityRules));
            m_projector = projector ?? throw new ArgumentNullException(nameof(projector));
            m_deviceIO = deviceIO ?? throw new ArgumentNullException(nameof(deviceIO));
            m_fileDownloader = fileDownloader ?? throw new ArgumentNullException(nameof(fileDownloader));
            m_fileUtil = fileUtil ?? throw new ArgumentNullException(nameof(fileUtil));
            m_activatorFactory = activatorFactory ?? throw new ArgumentNullException(nameof(activatorFactory));
            // Progress is reported under the original request's part number, set before any
            // transform rule can change the request.
            m_status = new SubProgressAggregator(Token, OperationType.DeviceMapUpdate, request.PartNumber);
        }

        protected override async Task<UpdateMapResponse> RunAsync(CancellationToken cancelToken)
        {
            // The requisite task is awaited first; if it faults or is cancelled, the await
            // rethrows and the update never starts.
            if (m_operationRequest.RequisiteTask != null)
            {
                m_status.SetPhase(Phase.WaitingForRequisiteOperations).ReportTo(m_operationRequest.Progress);
                await m_operationRequest.RequisiteTask;
            }

            m_status.SetPhase(Phase.Preparing).ReportTo(m_operationRequest.Progress);
            // Each rule receives the previous rule's result, so the list order decides which
            // changes each rule sees.
            foreach (var rule in m_transformRules)
            {
                m_request = await rule.EvaluateAsync(m_request, m_deviceIO);
            }

            return await InstallAsync(cancelToken);
        }

        protected override Task<UpdateMapResponse> ContinueAsync(ContinueUpdateMapRequest continueInfo, CancellationToken cancelToken)
        {
            // A continue skips the requisite wait and the transform rules, because the answer is
            // folded into the request those rules already shaped.
            m_request = UpdateMapRequestTransform.TransformWithContinue(m_request, continueInfo);
            return InstallAsync(cancelToken);
        }

        private async Task<UpdateMapResponse> InstallAsync(CancellationToken cancelToken)
        {
            // A request that names no part number (the wizard names one only to change region) installs the recommended map.
            var content = (m_request.PartNumber == null ? m_request.MapUpdate.Recommended()
                    : m_request.MapUpdate.AllContent.FirstOrDefault(x => x.PartNumber == m_request.PartNumber))
                ?? throw new InvalidMapInstallException($"The map update holds no map {m_request.PartNumber}.");
            // The projection is computed once and handed to every capacity rule.
            var projection = await m_projector.ProjectMapAsync(m_request.MapUpdate, m_request.Device, m_deviceIO, content, null);

            // The rules run in order until one places the map or stops; the prerequisites they name on the way
            // are what the caller must settle before continuing.
            IInstallInstructions instructions = null;
            var prerequisites = new List<Prerequisite>();
            // Prerequisites from every rule evaluated are collected, but they are returned only
            // when no rule places the map; once a rule returns CanInstall, they are dropped.
            foreach (var rule in m_capacityRules)
            {
                var evaluation = await rule.EvaluateAsync(m_request, projection, m_deviceIO);
                prerequisites.AddRange(evaluation.Prerequisites);
                if (evaluation.RuleResult == CapacityRuleEvaluation.Result.CanInstall)
                {
                    instructions = evaluation.Instructions;
                    break;
                }

                // A rule that neither places the map nor asks to stop lets the next rule try.
                if (evaluation.StopProcessing)
                    break;
            }

            if (instructions == null)
            {
                // With no placement and nothing the caller could do first, the map cannot be
                // installed.
                if (!prerequisites.Any())
                    throw new InvalidMapInstallException($"No place on device {m_request.Device.UnitID} holds map {content.PartNumber}.");

                Logger.Info("Map {0} waits for {1} prerequisites.", content.PartNumber, prerequisites.Count);
                return new UpdateMapResponse(Token, content.PartNumber, prerequisites);
            }

            // One progress object serves both downloads, so map and addition progress both report
            // under the Downloading phase.
            var progress = new Progress<ITransferProgress>(p =>
                m_status.UpdatePhaseProgress(Phase.Downloading, p).ReportTo(m_operationRequest.Progress));
            // Internal additions come before SD additions.
            var additions = instructions.InternalContent.Concat(instructions.SdContent).ToList();
            var mapFile = await m_fileDownloader.DownloadDeliverableAsync(content.Downloadable, cancelToken, progress);
            var additionFiles = await m_fileDownloader.DownloadDeliverablesAsync(additions, cancelToken, progress);

            m_status.SetPhase(Phase.Activating).ReportTo(m_operationRequest.Progress);
            // One activation covers the map and every addition; the second tuple element is
            // ignored.
            var (unlocks, _) = await m_activatorFactory(new MapActivator.Request
            {
                MapUpdate = m_request.MapUpdate,
                Device = m_request.Device,
                MapPartNumber = content.PartNumber,
                AdditionsPartNumbers = additions.Select(x => x.PartNumber).ToList()
            }).ActivateAsync();

            // This is the last cancellation check. After it, files are deleted from the device and
            // the install runs to the end.
            cancelToken.ThrowIfCancellationRequested();
            var mountPoint = m_request.Device.MountPoint;
            m_status.SetPhase(Phase.Deleting).ReportTo(m_operationRequest.Progress);
            // Replaced files are removed from internal memory and SD before anything is copied.
            foreach (var file in instructions.InternalFilesToRemove)
                m_deviceIO.DeleteFileInternal(mountPoint, file);
            foreach (var file in instructions.SdFilesToRemove)
                m_deviceIO.DeleteFileSD(mountPoint, file);

            m_status.SetPhase(Phase.Copying).ReportTo(m_operationRequest.Progress);
            var transfers = new List<TransferObject>
            {
                TransferObject.CreateFileTransferObject(mapFile.FilePath, instructions.MapPath, instructions.MapVolume)
            };
            // The map's unlock files are written beside the map, on its volume.
            transfers.AddRange(UnlockTransfers(unlocks, content.PartNumber, instructions.MapPath, instructions.MapVolume));
            foreach (var item in instructions.GetAdditionInstallables(additionFiles))
            {
                transfers.Add(TransferObject.CreateFileTransferObject(item.SourcePath, item.DestinationPath, item.DestinationVolume));
                transfers.AddRange(UnlockTransfers(unlocks, item.PartNumber, item.DestinationPath, item.DestinationVolume));
            }

            // BuildForGartavik receives the finished transfer list just before it is sent.
            UpdateDotTxt.BuildForGartavik(m_request, m_fileUtil, transfers);
            // The map, the additions and all unlock files go to the device in one TransferFiles
            // call.
            m_deviceIO.TransferFiles(mountPoint, transfers, null);
            Logger.Info("Map {0} installed on device {1}.", content.PartNumber, m_request.Device.UnitID);
            return new UpdateMapResponse(Token, content.PartNumber);
        }

        /// <summary>
        /// Only unlocks keyed by the part number are used: for part P, unlocks keyed P and Q give
        /// only P's .unl and .gma files beside the content path. Null unlocks give none.
        /// </summary>
        private static IEnumerable<TransferObject> UnlockTransfers(IEnumerable<Unlock> unlocks, string partNumber, string contentPath,
            Dorleren.Omt.Device.DataTypes.StorageLocation location)
        {
            return (unlocks ?? Enumerable.Empty<Unlock>())
                .Where(x => x.Key == partNumber)
                .SelectMany(x => x.GetUnlockTransferables(contentPath, location));
        }
    }
}
