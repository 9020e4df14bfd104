/*
 * Each Start call turns its request into one operation and passes it to the operation manager
 * under the device's unit id; Result, Continue and the status calls reach that operation again
 * only through the manager and its token. Operations are built from generated factory functions,
 * either in the root lifetime scope or in a child scope for the device that is disposed once the
 * operation completes. Some starts chain work: a map update may first queue a backup and receive
 * its completion task, and a true up receives the aggregate task of the device's sync upload. Sync
 * details are read and cleared directly in the per-unit settings store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.ConnnectIq;
using Dorleren.Omt.Service.Operation.ConnectIq;
using Dorleren.Omt.Service.Operation.Device;
using Dorleren.Omt.Service.Operation.FileTransfer;
using Dorleren.Omt.Service.Operation.FitSettings;
using Dorleren.Omt.Service.Operation.Garage;
using Dorleren.Omt.Service.Operation.Language;
using Dorleren.Omt.Service.Operation.Map;
using Dorleren.Omt.Service.Operation.Map.Computer;
using Dorleren.Omt.Service.Operation.Map.Golf;
using Dorleren.Omt.Service.Operation.Media;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Operation.Software;
using Dorleren.Omt.Service.Operation.Sync;
using Dorleren.Omt.Service.Operation.Sync.Download;
using Dorleren.Omt.Service.Operation.Sync.TrueUp;
using Dorleren.Omt.Service.Operation.Sync.Upload;
using Dorleren.Omt.Service.Operation.Wifi;
using Dorleren.Omt.Service.Settings;
using Dorleren.Omt.Service.Update.Garage;
using Dorleren.Omt.Service.Update.Language;

namespace Dorleren.Omt.Service.Operation
{
    /// <summary>
    /// The operation service: each Start call builds the operation that its request names, queues and starts it through the
    /// operation manager and hands back its token; the Get...Result calls return the operation's task by that token.
    /// Status reports of every operation go to the operation manager.
    /// </summary>
    [System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple)]
    public class OperationService : IOperationService
    {
        /// <summary>
        /// Owns queuing, tasks, continuation and status; this class only builds operations and
        /// forwards calls to it.
        /// </summary>
        private readonly IOperationManager m_operationManager;
        /// <summary>
        /// Root scope: factories resolved from it create operations, and BeginDeviceScope derives
        /// per-device child scopes from it.
        /// </summary>
        private readonly ILifetimeScope m_scope;
        private readonly IProgress<IOperationStatus> m_progress;

        public OperationService(IOperationManager operationManager, ILifetimeScope scope)
        {
            m_operationManager = operationManager ?? throw new ArgumentNullException(nameof(operationManager));
            m_scope = scope ?? throw new ArgumentNullException(nameof(scope));
            // Progress<T> captures the current SynchronizationContext, if any, at construction and
            // posts each Report to OnOperationStatus there or to the thread pool, so status
            // handling runs apart from the reporting operation.
            m_progress = new Progress<IOperationStatus>(m_operationManager.OnOperationStatus);
        }

        public void CancelOperation(OperationsRequest request) => m_operationManager.CancelOperation(request);

        public void CancelAllOperations() => m_operationManager.CancelAllOperations();

        /// <summary>
        /// Runs an operation that was built elsewhere; the returned task comes from the manager by
        /// token, not from the operation's own StartAsync.
        /// </summary>
        public Task<TResult> RunOperationAsync<TResult>(uint unitId, IOperation<TResult> operation)
        {
            m_operationManager.StartOperation(unitId, operation);
            return m_operationManager.GetTask<TResult>(operation.Token);
        }

        public void AcknowledgeOperation(AcknowledgeRequest request) => m_operationManager.Acknowledge(request);

        /// <summary>
        /// Create resolves a Func&lt;TRequest, TOperation&gt; from the root scope, so only the
        /// request is passed in and the operation's other dependencies come from the container.
        /// </summary>
        public StartOperationResponse StartSoftwareUpdate(UpdateSoftwareRequest request) =>
            Start(request?.Device, Create<SoftwareOperationRequest, UpdateSoftwareOperation>(new SoftwareOperationRequest(request, null, m_progress)));

        // The upload reads the unit's upload settings: it runs in the device's scope.
        public StartOperationResponse StartSyncUpload(SyncRequest request) =>
            Start(request.Device, CreateInDeviceScope<SyncUploadOperationRequest, SyncUploadOperation>(request.Device, new SyncUploadOperationRequest(request, null)));

        public StartOperationResponse StartSyncTrueUp(SyncRequest request)
        {
            // The true up runs after the device's sync upload, when one is queued.
            var upload = m_operationManager.GetAggregateTask(request.Device.UnitID, OperationType.SyncUpload);
            // The upload task is read before the true up is queued, so the true up's request
            // carries what the manager reports for the upload at the time of this call.
            return Start(request.Device, Create<SyncTrueUpOperationRequest, SyncTrueUpOperation>(new SyncTrueUpOperationRequest(request, m_progress, upload)));
        }

        /// <summary>
        /// The client's request is passed to the factory as it is, with no progress object added.
        /// </summary>
        public StartOperationResponse StartPrepareGarage(PrepareGarageRequest request) =>
            Start(request?.Device, Create<PrepareGarageRequest, PrepareGarageOperation>(request));

        public Task<PrepareGarageResponse> GetPrepareGarageResultAsync(OperationRequest request) => Result<PrepareGarageResponse>(request);

        /// <summary>
        /// Autofac's Func relationship hands the update, device and progress to the constructor by
        /// type, and fills its other dependencies from the scope.
        /// </summary>
        public StartOperationResponse StartInstallGarageAsync(InstallGarageRequest request) =>
            Start(request?.Device, m_scope.Resolve<Func<IGarageUpdate, IDevice, IProgress<IOperationStatus>, InstallGarageOperation>>()(request.Update, request.Device, m_progress));

        public StartOperationResponse StartAutomotiveBackup(BackupRequest request) =>
            Start(request?.Device, Create<BackupOperationRequest, BackupAutomotiveOperation>(new BackupOperationRequest(request, m_progress)));

        public Task<BackupResponse> GetAutomotiveBackupResultAsync(OperationRequest request) => Result<BackupResponse>(request);

        public StartOperationResponse StartGetDriveInfo(DriveInfoRequest request) =>
            Start(request?.Device, Create<DriveInfoOperationRequest, GetDriveInfoOperation>(new DriveInfoOperationRequest(request, m_progress)));

        public Task<DriveInfoResponse> GetDriveInfoResultAsync(OperationRequest request) => Result<DriveInfoResponse>(request);

        public StartOperationResponse StartFileWrite(WriteFilesRequest request) =>
            Start(request?.Device, Create<WriteFilesOperationRequest, WriteFilesOperation>(new WriteFilesOperationRequest(request, m_progress)));

        public StartOperationResponse StartFileRead(ReadFileRequest request) =>
            Start(request?.Device, Create<ReadFileOperationRequest, ReadFileOperation>(new ReadFileOperationRequest(request.Device, request.SourcePath, m_progress)));

        public Task<ReadFileResponse> GetFileReadResponseAsync(OperationRequest request) => Result<ReadFileResponse>(request);

        /// <summary>
        /// Device and file path are the only arguments; this operation gets no progress object.
        /// </summary>
        public StartOperationResponse StartDeleteFileAsync(DeleteFileRequest request) =>
            Start(request?.Device, m_scope.Resolve<Func<IDevice, string, DeleteFileOperation>>()(request.Device, request.FilePath));

        public StartOperationResponse StartComputerMapUpdate(UpdateComputerMapRequest request) =>
            Start(request?.Device, Create<ComputerMapOperationRequest, UpdateComputerMapOperation>(new ComputerMapOperationRequest(request, m_progress)));

        public Task<UpdateComputerMapResponse> GetComputerMapUpdateResultAsync(OperationRequest request) => Result<UpdateComputerMapResponse>(request);

        /// <summary>
        /// The device is cast to IDetailedDevice, so a device that does not implement it throws
        /// InvalidCastException before anything is queued.
        /// </summary>
        public StartOperationResponse StartEphemerisAsync(UpdateEphemerisRequest request) =>
            Start(request?.Device, m_scope.Resolve<Func<IDetailedDevice, IProgress<IOperationStatus>, UpdateEphemerisOperation>>()((IDetailedDevice)request.Device, m_progress));

        public StartOperationResponse StartMapUpdate(UpdateMapRequest request)
        {
            // An automotive device is backed up first when the request names a backup folder; the map update waits for it.
            BackupAutomotiveOperation backup = null;
            // A null or empty path skips the backup; backup stays null and the map request then
            // gets null for both the wait task and the backup.
            if (!string.IsNullOrEmpty(request.AutomotiveBackupPath))
            {
                backup = Create<BackupOperationRequest, BackupAutomotiveOperation>(new BackupOperationRequest(request, m_progress));
                // The backup is started before the map operation is built, so its token exists and
                // its completion task can be handed to the map request.
                Start(request.Device, backup);
            }

            // The map rules ask the unit service for the unit's display info: the operation runs in the device's scope.
            return Start(request.Device, CreateInDeviceScope<MapOperationRequest, UpdateMapOperation>(request.Device, new MapOperationRequest(request, backup?.WhenCompleteAsync(), backup, null, m_progress)));
        }

        /// <summary>
        /// The type arguments name the continue info and result types of the map operation that the
        /// token points to; the manager routes the request to it.
        /// </summary>
        public void ContinueMapUpdate(ContinueUpdateMapRequest request) =>
            m_operationManager.Continue<ContinueUpdateMapRequest, UpdateMapResponse>(request.Token, request);

        // The Gemini service activates the sections for the unit: the operation runs in the device's scope.
        public StartOperationResponse StartGeminiMapUpdate(UpdateGeminiMapRequest request) =>
            Start(request.Device, CreateInDeviceScope<GeminiMapOperationRequest, UpdateGeminiMapOperation>(request.Device, new GeminiMapOperationRequest(request, m_progress, null)));

        /// <summary>
        /// Only the device, the available updates and the progress object go into the operation
        /// request, not the whole client request.
        /// </summary>
        public StartOperationResponse StartGolfPreparation(GolfPreparationRequest request) =>
            Start(request?.Device, Create<PrepareGolfOperationRequest, PrepareGolfMapsOperation>(new PrepareGolfOperationRequest(request.Device, request.AvailableUpdates, m_progress)));

        /// <summary>
        /// Three positional factory arguments: the device, the backup path from the request and the
        /// shared progress.
        /// </summary>
        public StartOperationResponse StartAutomotiveTransfer(TransferRequest request) =>
            Start(request?.Device, m_scope.Resolve<Func<IDetailedDevice, string, IProgress<IOperationStatus>, TransferAutomotiveOperation>>()(request.Device, request.BackupPath, m_progress));

        public StartOperationResponse StartReadWifi(ReadWifiRequest request) =>
            Start(request?.Device, m_scope.Resolve<Func<IDevice, IProgress<IOperationStatus>, ReadWifiOperation>>()(request.Device, m_progress));

        public StartOperationResponse StartWriteWifi(WriteWifiRequest request) =>
            Start(request?.Device, Create<WriteWifiOperationRequest, WriteWifiOperation>(new WriteWifiOperationRequest(request, m_progress)));

        public StartOperationResponse StartGetInstalledIqItems(GetInstalledIqItemsRequest request) =>
            Start(request?.Device, Create<GetInstalledIqItemsRequest, GetInstalledIqItemsOperation>(request));

        public StartOperationResponse StartUpdateInstalledIqItems(UpdateInstalledIqItemsRequest request) =>
            Start(request?.Device, Create<UpdateInstalledIqItemsRequest, UpdateInstalledIqItemsOperation>(request));

        /// <summary>
        /// The language pack update and the device come straight from the request; Autofac supplies
        /// them to the constructor by type.
        /// </summary>
        public StartOperationResponse StartInstallLanguagePack(InstallLanguagePackRequest request) =>
            Start(request?.Device, m_scope.Resolve<Func<LanguagePackUpdate, IDetailedDevice, IProgress<IOperationStatus>, InstallLanguagePackOperation>>()(request.Update, request.Device, m_progress));

        public StartOperationResponse StartReadFitSettings(ReadFitSettingsRequest request) =>
            Start(request?.Device, Create<ReadFitSettingsOperationRequest, ReadFitSettingsOperation>(new ReadFitSettingsOperationRequest(request.Device, m_progress)));

        public StartOperationResponse StartWriteFitSettings(WriteFitSettingsRequest request) =>
            Start(request?.Device, Create<WriteFitSettingsOperationRequest, WriteFitSettingsOperation>(new WriteFitSettingsOperationRequest(request, m_progress)));

        public StartOperationResponse StartRemountDeviceOperation(RemountDeviceRequest request) =>
            Start(request?.Device, m_scope.Resolve<Func<IDevice, IProgress<IOperationStatus>, RemountDeviceOperation>>()(request.Device, m_progress));

        public Task<RemountDeviceResponse> GetRemountDeviceResponseAsync(OperationRequest request) => Result<RemountDeviceResponse>(request);

        public StartOperationResponse StartTransferMediaIndexOperation(MediaUpdateRequest request) =>
            Start(request?.Device, Create<MediaOperationRequest, TransferMediaIndexOperation>(new MediaOperationRequest(request, m_progress)));

        public Task<MediaOperationResponse> GetTransferMediaIndexResponseAsync(OperationRequest request) => Result<MediaOperationResponse>(request);

        public StartOperationResponse StartMediaVolumeEnumeration(MediaUpdateRequest request) =>
            Start(request?.Device, Create<MediaOperationRequest, EnumerateMediaVolumeOperation>(new MediaOperationRequest(request, m_progress)));

        public Task<MediaOperationResponse> GetMediaVolumeEnumerationResponseAsync(OperationRequest request) => Result<MediaOperationResponse>(request);

        public StartOperationResponse StartDeleteMediaOperation(MediaUpdateRequest request) =>
            Start(request?.Device, Create<MediaOperationRequest, DeleteMediaOperation>(new MediaOperationRequest(request, m_progress)));

        public Task<MediaOperationResponse> GetDeleteMediaOperationResponseAsync(OperationRequest request) => Result<MediaOperationResponse>(request);

        public Task<MediaOperationResponse> GetLocalMediaEnumerationResponseAsync(OperationRequest request) => Result<MediaOperationResponse>(request);

        public Task<UpdateMapResponse> GetMapUpdateResultAsync(OperationRequest request) => Result<UpdateMapResponse>(request);

        public Task<UpdateImportantSoftwareResponse> GetImportantSoftwareResultAsync(OperationRequest request) => Result<UpdateImportantSoftwareResponse>(request);

        public Task<GetInstalledIqItemsResponse> GetInstalledIqItemsResultAsync(OperationRequest request) => Result<GetInstalledIqItemsResponse>(request);

        public Task<ReadWifiResponse> GetReadWifiResultAsync(OperationRequest request) => Result<ReadWifiResponse>(request);

        public Task<WriteWifiResponse> GetWriteWifiResultAsync(OperationRequest request) => Result<WriteWifiResponse>(request);

        public Task<GolfPreparationResult> GetGolfPreparationResultAsync(OperationRequest request) => Result<GolfPreparationResult>(request);

        public Task<ReadFitSettingsResponse> GetReadFitSettingsResultAsync(OperationRequest request) => Result<ReadFitSettingsResponse>(request);

        public Task<UpdateGeminiMapResponse> GetGeminiMapUpdateResultAsync(OperationRequest request) => Result<UpdateGeminiMapResponse>(request);

        /// <summary>
        /// Sends the golf continue info to the operation with this token; the result type must
        /// agree with what that operation produces.
        /// </summary>
        public void ContinueGolfPrepare(ContinueGolfPreparationRequest request) =>
            m_operationManager.Continue<ContinueGolfPreparationRequest, GolfPreparationResult>(request.Token, request);

        public void ContinueGeminiMapUpdate(ContinueGeminiUpdateMapRequest request) =>
            m_operationManager.Continue<ContinueGeminiUpdateMapRequest, UpdateGeminiMapResponse>(request.Token, request);

        public GetOperationStatusesResponse GetOperationStatuses(GetOperationStatusesRequest request) => m_operationManager.GetOperationStatus(request);

        public GetAllOperationStatusesResponse GetAllOperationStatuses() => m_operationManager.GetAllOperationStatuses();

        public GetOperationQueueStatusResponse GetOperationQueueStatus() => m_operationManager.GetOperationQueueStatus();

        /// <summary>
        /// A null request or a null token list gives an already completed task, since WhenAll over
        /// an empty sequence completes at once; a fault in any token's task shows in the returned
        /// task.
        /// </summary>
        public Task WhenCompleteAsync(OperationsRequest request) =>
            Task.WhenAll((request?.Tokens ?? Enumerable.Empty<OperationToken>()).Select(m_operationManager.GetTask));

        public async Task<GetSyncDetailsResponse> GetSyncDetailsAsync(GetSyncDetailsRequest detailsRequest)
        {
            // Settings are kept per unit id; when there are none, or no last sync time is stored,
            // the response carries DateTime.MinValue.
            var settings = await SettingsManager.GetAsync<DeviceSettings>(detailsRequest.Device.UnitID);
            return new GetSyncDetailsResponse(settings?.LastSyncTime ?? DateTime.MinValue);
        }

        public async Task ClearSyncDetailsAsync(ClearSyncDetailsRequest request)
        {
            var settings = await SettingsManager.GetAsync<DeviceSettings>(request.Device.UnitID);
            // Writes only when a time is stored, so clearing twice saves once.
            if (settings?.LastSyncTime != null)
            {
                settings.LastSyncTime = null;
                await SettingsManager.SetAsync(settings);
            }
        }

        public StartOperationResponse StartGartavikSoftwareUpdate(GartavikUpdateSoftwareRequest request) =>
            Start(request?.Device, Create<GartavikSoftwareOperationRequest, GartavikUpdateSoftwareOperation>(new GartavikSoftwareOperationRequest(request, m_progress)));

        /// <summary>
        /// The request is built from single fields, including whether to fail on a disconnected
        /// device and whether the update is automatic; the third argument is null.
        /// </summary>
        public StartOperationResponse StartImportantSoftwareUpdate(UpdateImportantSoftwareRequest request) =>
            Start(request?.Device, Create<ImportantSoftwareOperationRequest, UpdateImportantSofwareOperation>(new ImportantSoftwareOperationRequest(
                request.Device, request.Updates, null, m_progress, request.FailOnDisconnectedDevice, request.IsAutomatic)));

        public void ContinueImportantSoftwareUpdate(ContinueUpdateImportantSoftwareRequest request) =>
            m_operationManager.Continue<ContinueUpdateImportantSoftwareRequest, UpdateImportantSoftwareResponse>(request.Token, request);

        /// <summary>
        /// The sync download and the app install share one private path; each builds a
        /// SyncDownloadOperationRequest with null as its second argument.
        /// </summary>
        public StartOperationResponse StartSyncDownload(SyncRequest request) => StartSyncDownload(request.Device, new SyncDownloadOperationRequest(request, null));

        // No operation in this version uploads an asset collection, and nothing calls this.
        public StartOperationResponse StartAssetCollectionUpload(SyncRequest request) => throw Missing("an asset collection operation");

        public StartOperationResponse StartInstallIqApp(InstallIqItemRequest request) => StartSyncDownload(request.Device, new SyncDownloadOperationRequest(request, null));

        /// <summary>
        /// Local media enumeration is built like the other media operations, from the request and
        /// the shared progress.
        /// </summary>
        public StartOperationResponse StartLocalMediaEnumeration(MediaUpdateRequest request) =>
            Start(request?.Device, Create<MediaOperationRequest, EnumerateLocalMediaOperation>(new MediaOperationRequest(request, m_progress)));

        /// <summary>
        /// Only builds the exception; the caller throws it.
        /// </summary>
        private static NotSupportedException Missing(string operation) => new NotSupportedException($"Not in this build: {operation}.");

        /// <summary>
        /// Builds the download in a device scope and starts it in one step, because the download's
        /// factory is resolved directly rather than through CreateInDeviceScope.
        /// </summary>
        private StartOperationResponse StartSyncDownload(IDevice device, SyncDownloadOperationRequest request)
        {
            // The download's Connect clients take the unit: it runs in the device's scope, which ends with it.
            var deviceScope = m_scope.BeginDeviceScope(device);
            var operation = deviceScope.Resolve<Func<SyncDownloadOperationRequest, SyncDownloadOperation>>()(request);
            // Disposal is chained to completion rather than release, so the scope's device-bound
            // dependencies live until the operation ends.
            operation.WhenCompleteAsync().ContinueWith(_ => deviceScope.Dispose());
            return Start(device, operation);
        }

        /// <summary>
        /// A new factory is resolved on each call; a missing registration throws from Resolve
        /// before anything is queued.
        /// </summary>
        private TOperation Create<TRequest, TOperation>(TRequest request) => m_scope.Resolve<Func<TRequest, TOperation>>()(request);

        /// <summary>Creates the operation in the device's scope (its unit and device), which ends with the operation.</summary>
        private TOperation CreateInDeviceScope<TRequest, TOperation>(IDevice device, TRequest request) where TOperation : IOperation
        {
            // One child scope per operation, so device-bound services are not shared between
            // operations built here.
            var deviceScope = m_scope.BeginDeviceScope(device);
            var operation = deviceScope.Resolve<Func<TRequest, TOperation>>()(request);
            // ContinueWith runs whether completion succeeds, faults or is cancelled, so the scope
            // is disposed in each of those cases; a completion that never finishes keeps the scope
            // alive.
            operation.WhenCompleteAsync().ContinueWith(_ => deviceScope.Dispose());
            return operation;
        }

        /// <summary>
        /// Returns the token right after handing the operation to the manager; the client gets the
        /// token before the operation has produced any result.
        /// </summary>
        private StartOperationResponse Start<TResult>(IDevice device, IOperation<TResult> operation)
        {
            // The unit id tells the manager which device's queue the operation joins.
            m_operationManager.StartOperation(device.UnitID, operation);
            return new StartOperationResponse(operation.Token);
        }

        /// <summary>
        /// Looks the task up by the client's token; what comes back for an unknown token is up to
        /// the manager.
        /// </summary>
        private Task<TResult> Result<TResult>(OperationRequest request) => m_operationManager.GetTask<TResult>(request.Token);
    }
}
