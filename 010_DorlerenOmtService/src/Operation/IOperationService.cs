namespace Dorleren.Omt.Service.Operation
{
    using System.ServiceModel;
    using Service.Operation.ConnnectIq;
    using Service.Operation.FileTransfer;
    using Service.Operation.FitSettings;
    using Service.Operation.Garage;
    using Service.Operation.Language;
    using Service.Operation.Map;
    using Service.Operation.Map.Computer;
    using Service.Operation.Map.Golf;
    using Service.Operation.Media;
    using Service.Operation.Software;
    using Service.Operation.Sync;
    using Service.Operation.Wifi;
    using Faults;
    using System.Threading.Tasks;
    using Omt.Device.DataTypes;
    using Service.Device;
    using Download;
    using Service.Sync;
    using Update.Map;
    using Service.Operation.Device;
    using ConnectIq;
    using Update;
    using Update.Garage;
    using Update.Software;
    using Dorleren.Omt.Service.ConnectIq;

    /// <summary>
    /// Dorleren Operation Service Contract.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    [ServiceKnownType(typeof(DorlerenDevice))]
    [ServiceKnownType(typeof(DetailedDevice))]
    [ServiceKnownType(typeof(Downloadable))]
    [ServiceKnownType(typeof(DownloadHosts))]
    [ServiceKnownType(typeof(PreloadedMapUpdate))]
    [ServiceKnownType(typeof(SoftwareUpdate))]
    [ServiceKnownType(typeof(GarageUpdate))]
    [ServiceKnownType(typeof(UpdateKey))]
    [ServiceKnownType(typeof(IqPreloadedApp))]
    [ServiceKnownType(typeof(IqStoreApp))]
    public interface IOperationService
    {
        /// <summary>
        /// Runs an operation built in this process on the device's queue and gives its result (no operation contract).
        /// </summary>
        Task<TResult> RunOperationAsync<TResult>(uint unitId, IOperation<TResult> operation);

        /// <summary>
        /// Calls cancel on a generic operation.
        /// </summary>
        /// <param name="request">OperationsRequest.</param>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        void CancelOperation(OperationsRequest request);

        /// <summary>
        /// Cancels all operations.
        /// </summary>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        void CancelAllOperations();

        /// <summary>
        /// Contacts Dorleren with the list of a device's preloaded map updates and the list
        /// of custom map updates with options for auto accepting licenses from Dorleren.
        /// </summary>
        /// <param name="request">UpdateMapRequest Instance.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartMapUpdate(UpdateMapRequest request);

        /// <summary>
        /// Provides the map update process result.
        /// </summary>
        /// <param name="request">Operation Request.</param>
        /// <returns>Map update result.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault)), FaultContract(typeof(NotEnoughSpaceFault)),
         FaultContract(typeof(NotEnoughDiskSpaceFault))]
        Task<UpdateMapResponse> GetMapUpdateResultAsync(OperationRequest request);

        /// <summary>
        /// Provides an acknowledge for a completed operation.
        /// </summary>
        /// <param name="request">Acknowledge request.</param>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        void AcknowledgeOperation(AcknowledgeRequest request);

        /// <summary>
        /// Continues the Map update process when the Update Settings Request had a value of 'false'
        /// For the IgnoreLicense field, along with detecting the entitlement update.
        /// </summary>
        /// <param name="request">ContinueUpdateMapRequest Instance.</param>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        void ContinueMapUpdate(ContinueUpdateMapRequest request);

        /// <summary>
        /// Starts the software update process.
        /// </summary>
        /// <param name="request">UpdateSoftwareRequest Instance.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartSoftwareUpdate(UpdateSoftwareRequest request);

        /// <summary>
        /// Starts the gartavik software update process.
        /// </summary>
        /// <param name="request">GartavikUpdateSoftwareRequest.</param>
        /// <returns>StartOperationResponse</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartGartavikSoftwareUpdate(GartavikUpdateSoftwareRequest request);

        /// <summary>
        /// Starts the important software update process.
        /// </summary>
        /// <param name="request">UpdateImportantSoftwareRequest Instance.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartImportantSoftwareUpdate(UpdateImportantSoftwareRequest request);

        /// <summary>
        /// Continues the important software update when the update process has been paused due to SUAL.
        /// </summary>
        /// <param name="request">ContinueUpdateImportantSoftwareRequest Instance.</param>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        void ContinueImportantSoftwareUpdate(ContinueUpdateImportantSoftwareRequest request);

        /// <summary>
        /// This method is used to get the result of starting an important software update.
        /// </summary>
        /// <param name="request">OperationRequest instance.</param>
        /// <returns>UpdateImportantSoftwareResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault)), FaultContract(typeof(NotEnoughSpaceFault))]
        Task<UpdateImportantSoftwareResponse> GetImportantSoftwareResultAsync(OperationRequest request);

        /// <summary>
        /// Starts the sync upload process.
        /// </summary>
        /// <param name="request">SyncRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartSyncUpload(SyncRequest request);

        /// <summary>
        /// Starts the sync true up process.
        /// </summary>
        /// <param name="request">SyncRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartSyncTrueUp(SyncRequest request);

        /// <summary>
        /// Starts the sync download process.
        /// </summary>
        /// <param name="request">SyncRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartSyncDownload(SyncRequest request);

        /// <summary>
        /// Starts the asset collection upload process.
        /// </summary>
        /// <param name="request">SyncRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartAssetCollectionUpload(SyncRequest request);

        /// <summary>
        /// Starts the process of installing an iq item onto your device.
        /// </summary>
        /// <param name="request">InstallIqItemRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartInstallIqApp(InstallIqItemRequest request);

        /// <summary>
        /// Starts the process of getting installed iq items.
        /// </summary>
        /// <param name="request">GetInstalledIqItemsRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartGetInstalledIqItems(GetInstalledIqItemsRequest request);

        /// <summary>
        /// Gets the result from the get installed iq items process.
        /// </summary>
        /// <param name="request">OperationRequest.</param>
        /// <returns>GetInstalledIqItemsResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        Task<GetInstalledIqItemsResponse> GetInstalledIqItemsResultAsync(OperationRequest request);

        /// <summary>
        /// Starts the process of updating installed iq items on the device.
        /// </summary>
        /// <param name="request">UpdateInstalledIqItemsRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartUpdateInstalledIqItems(UpdateInstalledIqItemsRequest request);

        /// <summary>
        /// Starts the process of installing a language pack onto your device.
        /// </summary>
        /// <param name="request">InstallLanguagePackRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartInstallLanguagePack(InstallLanguagePackRequest request);

        /// <summary>
        /// Starts the process of preparing the garage.
        /// </summary>
        /// <param name="request">PrepareGarageRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartPrepareGarage(PrepareGarageRequest request);

        /// <summary>
        /// Gets the prepare garage response.
        /// </summary>
        /// <param name="request">OperationRequest.</param>
        /// <returns>PrepareGarageResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        Task<PrepareGarageResponse> GetPrepareGarageResultAsync(OperationRequest request);

        /// <summary>
        /// Installs the garage on the device.
        /// </summary>
        /// <param name="request">InstallGarageRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartInstallGarageAsync(InstallGarageRequest request);

        /// <summary>
        /// Starts a backup operation.
        /// </summary>
        /// <param name="request">Backup Request.</param>
        /// <returns>Response.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartAutomotiveBackup(BackupRequest request);

        /// <summary>
        /// Gets the result of the backup.
        /// </summary>
        /// <param name="request">Operation Request.</param>
        /// <returns>Backup Response.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        Task<BackupResponse> GetAutomotiveBackupResultAsync(OperationRequest request);

        /// <summary>
        /// Starts the transfer operation.
        /// </summary>
        /// <param name="request">Transfer request.</param>
        /// <returns>Transfer response.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartAutomotiveTransfer(TransferRequest request);

        /// <summary>
        /// Starts the get drive info operation.
        /// </summary>
        /// <param name="request">DriveInfoRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartGetDriveInfo(DriveInfoRequest request);

        /// <summary>
        /// Gets the drive information.
        /// </summary>
        /// <param name="request">Operation request.</param>
        /// <returns>DriveInfoResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        Task<DriveInfoResponse> GetDriveInfoResultAsync(OperationRequest request);

        /// <summary>
        /// Starts the file write operation.
        /// </summary>
        /// <param name="request">WriteFilesRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartFileWrite(WriteFilesRequest request);

        /// <summary>
        /// Starts the file read operation.
        /// </summary>
        /// <param name="request">ReadFileRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartFileRead(ReadFileRequest request);

        /// <summary>
        /// Gets the result of the file read task.
        /// </summary>
        /// <param name="request">OperationRequest.</param>
        /// <returns>ReadFileResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        Task<ReadFileResponse> GetFileReadResponseAsync(OperationRequest request);

        /// <summary>
        /// Starts the process to delete a file via FileTransferOperations.
        /// </summary>
        /// <param name="request">DeleteFileRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartDeleteFileAsync(DeleteFileRequest request);

        /// <summary>
        /// Starts the read wifi settings process.
        /// </summary>
        /// <param name="request">ReadWifiRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartReadWifi(ReadWifiRequest request);

        /// <summary>
        /// Gets the response from reading the wifi settings.
        /// </summary>
        /// <param name="request">OperationRequest.</param>
        /// <returns>ReadWifiResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        Task<ReadWifiResponse> GetReadWifiResultAsync(OperationRequest request);

        /// <summary>
        /// Starts the process of writing wifi settings.
        /// </summary>
        /// <param name="request">WriteWifiRequest request.</param>
        /// <returns>Identifier which can be used to fetch the status of the update.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartWriteWifi(WriteWifiRequest request);

        /// <summary>
        /// Gets the result from the write wifi settings operation.
        /// </summary>
        /// <param name="request">OperationRequest.</param>
        /// <returns>WriteWifiResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        Task<WriteWifiResponse> GetWriteWifiResultAsync(OperationRequest request);

        /// <summary>
        /// Starts the Golf preparation process. This operation has three steps:
        /// 1-Delete older courses
        /// 2-Update Map (if requested)
        /// 3-Load Requested Courses
        /// </summary>
        /// <param name="request">GolfPreparationRequest Instance.</param>
        /// <returns>Start operation response.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartGolfPreparation(GolfPreparationRequest request);

        /// <summary>
        /// Continues the golf preparation process when the update process has been paused due to SUAL.
        /// </summary>
        /// <param name="request">Continue golf preparation request Instance.</param>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        void ContinueGolfPrepare(ContinueGolfPreparationRequest request);

        /// <summary>
        /// Use this method to access the result for the start golf prepare process.
        /// </summary>
        /// <param name="request">OperationRequest.</param>
        /// <returns>GolfPreparationResult.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        Task<GolfPreparationResult> GetGolfPreparationResultAsync(OperationRequest request);

        /// <summary>
        /// Contacts Dorleren with the list of a device's preloaded map updates and the list
        /// of custom map updates with options for auto accepting licenses from Dorleren.
        /// </summary>
        /// <param name="request">UpdateComputerMapRequest Instance.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartComputerMapUpdate(UpdateComputerMapRequest request);

        /// <summary>
        /// Provides the computer map update process result.
        /// </summary>
        /// <param name="request">OperationRequest.</param>
        /// <returns>UpdateComputerMapResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        Task<UpdateComputerMapResponse> GetComputerMapUpdateResultAsync(OperationRequest request);

        /// <summary>
        /// Starts the ephemeris update process.
        /// </summary>
        /// <param name="request">UpdateEphemerisRequest Instance.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartEphemerisAsync(UpdateEphemerisRequest request);

        /// <summary>
        /// Gets the statuses of the requested operations.
        /// </summary>
        /// <param name="request">GetOperationStatusesRequest.</param>
        /// <returns>GetOperationStatusesResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        GetOperationStatusesResponse GetOperationStatuses(GetOperationStatusesRequest request);

        /// <summary>
        /// Gets the statuses of all operations.
        /// </summary>
        /// <returns>GetAllOperationStatusesResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        GetAllOperationStatusesResponse GetAllOperationStatuses();

        /// <summary>
        /// Gets the status of the operation queue.
        /// </summary>
        /// <returns>GetOperationQueueStatusResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        GetOperationQueueStatusResponse GetOperationQueueStatus();

        /// <summary>
        /// This method provides a mechanism for client applications to contribute back to
        /// the server notion of completion for a specific operation.  It is expected that
        /// the client application will call this function AFTER all client-side
        /// behavior has been completed (operation processed, XML verified, received, etc.).
        /// </summary>
        /// <param name="request">OperationsRequest.</param>
        /// <returns>Task after completion.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault)),
         FaultContract(typeof(ActiveTrackerConflictFault)), FaultContract(typeof(SyncUploadFault)),
         FaultContract(typeof(CustomServerErrorFault)), FaultContract(typeof(UnauthorizedFault)),
         FaultContract(typeof(IqInstallFault)), FaultContract(typeof(NotEnoughSpaceFault)),
         FaultContract(typeof(NotEnoughDiskSpaceFault)), FaultContract(typeof(AntAuthenticationFault)),
         FaultContract(typeof(SyncDownloadFault)), FaultContract(typeof(SyncTrueUpFault)), FaultContract(typeof(ComputerTimeFault)), FaultContract(typeof(ConsentFault))]
        Task WhenCompleteAsync(OperationsRequest request);

        /// <summary>
        /// Gets the sync detail strings for an operation/completion state pair.
        /// </summary>
        /// <param name="detailsRequest">GetSyncDetailsRequest.</param>
        /// <returns>GetSyncDetailsResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        Task<GetSyncDetailsResponse> GetSyncDetailsAsync(GetSyncDetailsRequest detailsRequest);

        /// <summary>
        /// Clears the sync detail strings for an operation/completion state pair.
        /// </summary>
        /// <param name="request">ClearSyncDetailsRequest.</param>
        /// <returns>Task.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        Task ClearSyncDetailsAsync(ClearSyncDetailsRequest request);

        /// <summary>
        /// Start the read process for fit settings.
        /// </summary>
        /// <param name="request">ReadFitSettingsRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartReadFitSettings(ReadFitSettingsRequest request);

        /// <summary>
        /// Gets the fit settings read operation result.
        /// </summary>
        /// <param name="request">OperationRequest.</param>
        /// <returns>ReadFitSettingsResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        Task<ReadFitSettingsResponse> GetReadFitSettingsResultAsync(OperationRequest request);

        /// <summary>
        /// Start the write process for fit settings.
        /// </summary>
        /// <param name="request">WriteFitSettingsRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartWriteFitSettings(WriteFitSettingsRequest request);

        /// <summary>
        /// Starts the remount process for the specified device(s).
        /// </summary>
        /// <param name="request">RemountDeviceRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartRemountDeviceOperation(RemountDeviceRequest request);

        /// <summary>
        /// Gets the result of the remount operation.
        /// </summary>
        /// <param name="request">OperationRequest.</param>
        /// <returns>RemountDeviceResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        Task<RemountDeviceResponse> GetRemountDeviceResponseAsync(OperationRequest request);

        /// <summary>
        /// Contacts Dorleren with the list of a device's preloaded map updates and the list
        /// of custom map updates with options for auto accepting licenses from Dorleren.
        /// </summary>
        /// <param name="request">UpdateGeminiMapRequest instance.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartGeminiMapUpdate(UpdateGeminiMapRequest request);

        /// <summary>
        /// Provides the map update process result.
        /// </summary>
        /// <param name="request">Operation Request.</param>
        /// <returns>Map update result.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault)), FaultContract(typeof(NotEnoughSpaceFault)),
         FaultContract(typeof(NotEnoughDiskSpaceFault))]
        Task<UpdateGeminiMapResponse> GetGeminiMapUpdateResultAsync(OperationRequest request);

        /// <summary>
        /// Continues the Gemini map update process.
        /// </summary>
        /// <param name="request">ContinueGeminiUpdateMapRequest Instance.</param>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        void ContinueGeminiMapUpdate(ContinueGeminiUpdateMapRequest request);

        /// <summary>
        /// Starts the media update operation.
        /// </summary>
        /// <param name="request">MediaUpdateRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartTransferMediaIndexOperation(MediaUpdateRequest request);

        /// <summary>
        /// Gets the result of the media update operation process.
        /// </summary>
        /// <param name="request">OperationRequest.</param>
        /// <returns>MediaOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        Task<MediaOperationResponse> GetTransferMediaIndexResponseAsync(OperationRequest request);

        /// <summary>
        /// Starts the media volume enumeration operation.
        /// </summary>
        /// <param name="request">MediaUpdateRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartMediaVolumeEnumeration(MediaUpdateRequest request);

        /// <summary>
        /// Gets the result of the media enumeration operation process.
        /// </summary>
        /// <param name="request">OperationRequest.</param>
        /// <returns>MediaOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        Task<MediaOperationResponse> GetMediaVolumeEnumerationResponseAsync(OperationRequest request);

        /// <summary>
        /// Starts the local media enumeration operation.
        /// </summary>
        /// <param name="request">MediaUpdateRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartLocalMediaEnumeration(MediaUpdateRequest request);

        /// <summary>
        /// Gets the result of the media local enumeration operation process.
        /// </summary>
        /// <param name="request">OperationRequest.</param>
        /// <returns>MediaOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        Task<MediaOperationResponse> GetLocalMediaEnumerationResponseAsync(OperationRequest request);

        /// <summary>
        /// Starts the media delete operation.
        /// </summary>
        /// <param name="request">MediaUpdateRequest.</param>
        /// <returns>StartOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        StartOperationResponse StartDeleteMediaOperation(MediaUpdateRequest request);

        /// <summary>
        /// Gets the result of the media delete operation.
        /// </summary>
        /// <param name="request">OperationRequest.</param>
        /// <returns>MediaOperationResponse.</returns>
        [OperationContract, FaultContract(typeof(ServiceFault))]
        Task<MediaOperationResponse> GetDeleteMediaOperationResponseAsync(OperationRequest request);
    }
}
