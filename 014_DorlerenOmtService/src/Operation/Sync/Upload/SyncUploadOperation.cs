/*
 * Copies a connected device's data files into a per-device Sync cache, uploads them to the
 * locations listed in the unit's upload settings, and removes completed files from the device.
 * RunAsync drives one pass in order. LoadUploadRecords reads the saved per-type sets of uploaded
 * ids; SearchForDeviceUploads and GetFilesToUpload pick device files plus leftover cache files;
 * TransferFiles copies them; CheckForMatches drops activities the server already holds; Upload
 * sends the rest and polls acknowledgement URLs; DeleteCompletedFilesOnDeviceAsync and
 * UpdateUploadRecords delete device files and save the records. The cache copies must exist before
 * matching and uploading, because both read them. Steps share state through instance fields: the
 * upload records, the ids finished in this run, extra ANT files to copy, and analytics strings.
 * Per-file failures are gathered and rethrown as combined exceptions, which RunAsync classifies
 * for telemetry.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using DeviceManagement;
using DeviceManagement.Ant;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Consent;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Net;
using Dorleren.Omt.Service.Shared.Analytics;
using Dorleren.Omt.Service.Shared.IO;
using Dorleren.Omt.Service.Shared.Net;
using Dorleren.Omt.Service.Sync;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Util.IO;
using Newtonsoft.Json;
using RestSharp;
using IDevice = Dorleren.Omt.Device.DataTypes.IDevice;
using IDeviceService = Dorleren.Omt.Service.Device.IDeviceService;
using StorageLocation = Dorleren.Omt.Device.DataTypes.StorageLocation;
using OperationState = Dorleren.Omt.Service.Shared.Analytics.OperationState;
using Version = System.Version;
using ConsentType = Dorleren.Omt.Service.Consent.ConsentType;

namespace Dorleren.Omt.Service.Operation.Sync.Upload
{
    public partial class SyncUploadOperation : OperationBase<int>
    {
        /// <summary>
        /// Default wait between polls of the final file's acknowledgement URL, used when the upload
        /// response gives no positive delay; with the 30-second budget in AckLastFitFileAsync it
        /// yields 30 polls.
        /// </summary>
        private const int AckLastFitFileDelay = 1000; // In milliseconds
        /// <summary>
        /// Default poll interval for the parallel activity acknowledgements; the same 30-second
        /// budget gives 30 polls at this value, and a location-in-milliseconds header can change
        /// the interval mid-loop.
        /// </summary>
        private const int AckFitFileDelay = 1000; // In milliseconds
        /// <summary>
        /// Key under which each per-file failure stores a pair of file key and SyncUploadFaultInfo
        /// in Exception.Data; Upload passes only exceptions carrying this key into
        /// SyncUploadException.
        /// </summary>
        private const string FailedFileKey = "Dorleren.Omt.Service.Operation.Sync.Upload.SyncUploadOperation.FailedFile";

        private static readonly NLog.Logger
            Logger = NLog.LogManager.GetCurrentClassLogger();

        private readonly HttpMessageHandler _httpHandler;
        private readonly IDeviceIO _deviceIo;
        private readonly IDeviceService _deviceService;
        private readonly IFileIdParser _fileIdParser;
        private readonly IFileUtil _fileUtil;
        private readonly ITelemetryClient _telemetry;
        /// <summary>
        /// The upload service is created on first access to Value; UploadItem and the two
        /// acknowledgement pollers are its users.
        /// </summary>
        private readonly System.Lazy<Networking.SyncServices.ISyncUploadService> _syncUploadService;
        /// <summary>
        /// Factory giving an account service for a unit id; UploadItem calls it only for course
        /// files, to check that the account exists.
        /// </summary>
        private readonly Func<Networking.UnitId,Networking.Ghs.IAccountService> _ghsAccountService;
        private readonly IConsentService _consentService;
        private readonly Networking.Connect.IDeviceService _connectDeviceService;
        private readonly Networking.Connect.IActivitySearchService _activitySearchService;
        private readonly UploadUtil _uploadUtil;
        /// <summary>
        /// Tri-state delete choice: true forces deletion, null defers to each device data type's
        /// CanDelete, and false leaves deletion to the device or the upload data type demanding it.
        /// </summary>
        private readonly bool? _deleteAfterSync;
        /// <summary>
        /// When true, GetActiveTrackerFault returns null, so 419 responses are logged but never
        /// stop the operation.
        /// </summary>
        private readonly bool _suppressActiveTrackerError;
        /// <summary>
        /// Per-device cache root, the device folder plus Sync. Cache copies live in one subfolder
        /// per upload data type name, and the CompletedUploadsV3 record files sit directly in it.
        /// </summary>
        private readonly string _syncPath;
        /// <summary>
        /// Device paths of new ANT files that no data type claimed; CheckForOtherNewFiles fills it
        /// and TransferFiles copies and then clears it, so it holds values only between those two
        /// steps.
        /// </summary>
        private readonly List<string> _otherAntFiles;
        private readonly IProgress<double> _progress;
        /// <summary>
        /// Per FIT data type, the unique ids (cache names) of files already uploaded.
        /// LoadUploadRecords loads them from disk, FinishFileUpload extends them for multi-file
        /// types, and UpdateUploadRecords trims and saves them.
        /// </summary>
        private readonly ConcurrentDictionary<FitDataType, HashSet<string>> _uploadRecords;
        /// <summary>
        /// Unique ids finished during this run; DeleteCompletedFilesOnDeviceAsync treats membership
        /// here, like membership in the saved records, as permission to delete the device file.
        /// </summary>
        private readonly HashSet<string> _uploadedFiles;
        
        /// <summary>
        /// Analytics strings collected during the run; TrackPass attaches them only for ANT and
        /// RenbeDex devices.
        /// </summary>
        private Dictionary<string, string> _analyticsData = new();

        public SyncUploadOperation(
            IDeviceIO deviceIo,
            IDeviceService deviceService,
            IFileIdParser fileIdParser,
            IFileUtil fileUtil,
            HttpMessageHandler httpHandler,
            ITelemetryClient telemetry,
            UploadUtil uploadUtil,
            IConsentService consentService,
            Lazy<Networking.SyncServices.ISyncUploadService> syncUploadService,
            Func<Networking.UnitId,Networking.Ghs.IAccountService> ghsAccountService,
            SyncUploadOperationRequest request,
            Networking.Connect.IDeviceService connectDeviceService,
            Networking.Connect.IActivitySearchService activitySearchService)
            : base(request.Device, deviceService, OperationType.SyncUpload)
        {
            _deviceIo = deviceIo;
            _deviceService = deviceService;
            _fileIdParser = fileIdParser;
            _httpHandler = httpHandler;
            _deleteAfterSync = request.DeleteAfterSync;
            _suppressActiveTrackerError = request.SuppressActiveTrackerError;
            // Cache root for this device; everything the operation writes locally, except the
            // archive copies, sits below it.
            _syncPath = Path.Combine(NonVol.GetDevicePath(request.Device.UnitID), "Sync");
            // A caller without a progress sink gets a Progress<double> with no handler, so the
            // Report calls need no null checks.
            _progress = request.Progress ?? new Progress<double>();
            _fileUtil = fileUtil;
            _telemetry = telemetry;
            _consentService = consentService;
            _syncUploadService = syncUploadService;
            _ghsAccountService = ghsAccountService;
            _connectDeviceService = connectDeviceService;
            _activitySearchService = activitySearchService;
            _uploadUtil = uploadUtil;
            _otherAntFiles = new List<string>();
            _uploadRecords = new ConcurrentDictionary<FitDataType, HashSet<string>>();
            _uploadedFiles = new HashSet<string>();
        }

        /// <summary>
        /// Runs the whole sync in a fixed order: acquire the device, read settings, load records,
        /// search, filter, copy, match, upload, delete, then save records. The result is the number
        /// of files counted as uploaded.
        /// </summary>
        protected override async Task<int> RunAsync(CancellationToken cancelToken)
        {
            try
            {
                // Started is reported first; every path out of the try, success or catch, later
                // reports a final state through TrackPass or TrackFail.
                _telemetry?.TrackOperation(Token, OperationState.Started, Device);
                await WhenAcquiredAsync();
                var device = await GetDeviceAsync(cancelToken);
                var getReq = new GetDetailedDeviceRequest { Device = device };
                var getResp = await _deviceService.GetDeviceDetailsAsync(getReq);
                var detailedDevice = getResp.Device;
                // Without details there is no mount point or capability data for the later steps,
                // so the operation fails at once and the catch below reports it through TrackFail.
                if (detailedDevice == null)
                {
                    throw new IOException("The device is not connected. SyncUploadOperation requires device connection");
                }
                var uploadSettings = await _uploadUtil.GetUnitUploadSettingsAsync(cancelToken, true);

                // Records must be in memory before GetFilesToUpload, which skips files whose
                // unique id is already recorded, and before the delete step, which consults them.
                LoadUploadRecords();
                
                var deviceUploadFiles = await SearchForDeviceUploads(uploadSettings, detailedDevice);
                // Each entry is written as the data type name, a colon and the device path; a null
                // device data type leaves the name before the colon empty.
                _analyticsData["SearchForDeviceUploads"] = string.Join(", ", deviceUploadFiles.Select(i => i.DeviceDataType?.Name + ":" + i.DevicePath));

                var filesToUpload = GetFilesToUpload(uploadSettings, detailedDevice, deviceUploadFiles);
                _analyticsData["GetFilesToUpload"] = string.Join(", ", filesToUpload.Select(i => i.DeviceDataType?.Name + ":" + i.DevicePath));
                
                // Each file reports its Size once after copying and once after uploading, so
                // doubling the sum lets a full run reach 1.0. For example, files of 100 and 300
                // bytes give 800, and the meter reads 0.5 after the copy phase.
                double totalBytes = filesToUpload.Sum(x => x.Size) * 2; // Magic number to allow meter to not progress in copy -> upload flow
                using (var progressAggregator = new ProgressAggregatorSum(i => _progress.Report(i / totalBytes)))
                {
                    // Copy files to ensure they will remain through sync
                    TransferFiles(detailedDevice, filesToUpload, progressAggregator);

                    // Upload
                    var validUploadFiles = await CheckForMatches(filesToUpload, detailedDevice);
                    // Upload runs synchronously until its first await before ReleaseResource is
                    // called, so the resource acquired in WhenAcquiredAsync is handed back while
                    // uploads continue; only the await below waits for the count.
                    var uploadTask = Upload(validUploadFiles, detailedDevice, progressAggregator);
                    ReleaseResource();
                    var filesUploaded = await uploadTask;

                    // Delete
                    var deletedFiles = await DeleteCompletedFilesOnDeviceAsync(deviceUploadFiles, detailedDevice);
                    // Deletion was offered every file found on the device, not only the ones
                    // uploaded now, so files recorded in earlier runs can also go; the deleted
                    // pairs then leave the records before they are saved.
                    UpdateUploadRecords(deletedFiles);

                    Logger.Info($"Sync upload Complete for device {detailedDevice.UnitID}, {filesUploaded} files uploaded.");
                    _analyticsData["FilesUploaded"] = filesUploaded.ToString();
                    TrackPass(Token, Device);
                    return filesUploaded;
                }
            }
            catch (Exception ex)
            {
                // FIT defined HTTP status codes (see addendum_v4.1.docx)
                // Invalid, not acceptable, conflict, input too large, unsupported media type
                var statusHash = new HashSet<HttpStatusCode?>
                {
                    HttpStatusCode.BadRequest,
                    HttpStatusCode.NotAcceptable,
                    HttpStatusCode.Conflict,
                    HttpStatusCode.RequestEntityTooLarge,
                    HttpStatusCode.UnsupportedMediaType,
                    HttpStatusCode.Accepted
                };

                // A failure is tracked as a failure unless every failed file of a
                // SyncUploadException carries one of the codes above. With only 409 and 400 it
                // counts as a pass, adding a 500 makes it a failure, and an empty failed-file list
                // also counts as a pass.
                var recordable = true;
                if (ex is SyncUploadException syncEx)
                {
                    var failedFiles = syncEx.FailedFiles.ToList();
                    recordable = failedFiles.Any(ff => !statusHash.Contains(ff.Value.StatusCode));
                }
                // Active tracker conflicts are reported as a pass too, yet they are still rethrown
                // below.
                if (recordable && ex is not ActiveTrackerConflictException)
                {
                    // These conditions need to be tracked as a failure, not an exception
                    TrackFail(Token, ex, Device, cancelToken);
                }
                else
                {
                    TrackPass(Token, Device);
                }
                
                // ConsentException is tracked in the consent service allowing us to track the one event
                // for users on the device and users migrating from v6 to v7.
                if (ex is ConsentException { ConsentFaultReason: ConsentFaultReason.Revoked })
                {
                    // Revoked Connect Upload consent can happen due to authorized user limit or parent/dependent logic.
                    // Let's open the consent prompt so users can re-confirm their ability to use a connected service.
                    // Unauthorize Connect Upload is expected to fire a second time ConsentReplacementStrategy.Ignore
                    await _consentService.GetConsentAsync(ConsentType.ConnectUpload, false);
                    // The revoked-consent case is swallowed after the prompt and reported to the
                    // caller as zero uploaded files; every other exception, including
                    // SyncUploadException, is rethrown after tracking.
                    return 0;
                }
                
                throw;
            }
        }

        /// <summary>
        /// Builds the candidate list for every upload data type in the settings. It lists device
        /// files, keeps those that match each data type, and for AntFS mounts also notes new files
        /// that no data type claimed.
        /// </summary>
        private async Task<List<SyncUploadFile>> SearchForDeviceUploads(
            GetUnitUploadSettingsResponse uploadSettings,
            IDevice device)
        {
            // A null settings object, null DataTypes or an empty list all end the search with an
            // empty result, and GetFilesToUpload then finds no pending types either, so the later
            // steps have nothing to copy or upload.
            if (uploadSettings?.DataTypes is not { } || !uploadSettings.DataTypes.Any())
            {
                Logger.Warn($"No upload data types were specified for device {Token.ClientId}.");
                return new List<SyncUploadFile>();
            }

            // For ANT devices and Dorleren mode, the whole device is listed once and shared by
            // every data type. Other devices are listed per data type using that type's FilePath.
            var enumerateFullDevice = device.IsAnt() || device.IsRenbeDex();
            // Stays null for other devices; the ?. and ?? guards below then fall back to empty
            // lists.
            DeviceFileList fullDeviceFileList = null;
            if (enumerateFullDevice)
            {
                fullDeviceFileList = await EnumerateDeviceFileLists(device);
            }

            var uploadFiles = new List<SyncUploadFile>();
            foreach (var uploadType in uploadSettings.DataTypes)
            {
                var dataTypes = new List<DeviceDataType>();
                // The device's own OutputFromUnit data type is used when it declares one.
                // Otherwise every expected source from the upload settings is tried instead.
                var dataType = device.DataTypes[uploadType.DataTypeName]
                    .FirstOrDefault(x => x.TransferDirection.HasFlag(TransferDirectionType.OutputFromUnit));

                // Each expected source converts into its own candidate type, so a file whose path
                // matches several sources is listed once per matching source.
                if (dataType == null)
                {
                    dataTypes
                        .AddRange(
                            uploadType.ExpectedSources.Select(x =>
                                x.ConvertToDeviceDataType()
                            )
                        );
                }
                else
                {
                    dataTypes.Add(dataType);
                }

                foreach (var type in dataTypes)
                {
                    // The shared full-device list is scanned again for every candidate type;
                    // GetSyncUploadFiles does the per-type filtering.
                    var deviceFileList = enumerateFullDevice
                        ? fullDeviceFileList
                        : await EnumerateDeviceFileLists(device, type.FilePath);
                    
                    uploadFiles.AddRange(
                        await GetSyncUploadFiles(deviceFileList?.InternalFileList ?? new List<string>(),
                            StorageLocation.Internal,
                            type,
                            uploadType,
                            device));
                    // DeviceFileList initializes SdCardFileList to an empty list, so this mainly
                    // guards a null result; the SD pass adds nothing when the card directory was
                    // absent.
                    if (deviceFileList?.SdCardFileList != null)
                    {
                        uploadFiles.AddRange(
                            await GetSyncUploadFiles(deviceFileList.SdCardFileList,
                                StorageLocation.Sd,
                                type,
                                uploadType,
                                device));
                    }
                }
            }

            // Only internal storage is searched, and only when the full device list was read;
            // otherwise the fallback empty list makes this call do nothing.
            if (device.MountPoint.MountType == MountType.AntFS)
            {
                // From the device, files may be captured that are not in the fit data dictionary.
                await CheckForOtherNewFiles(fullDeviceFileList?.InternalFileList ?? new List<string>(), uploadFiles, device);
            }

            return uploadFiles;
        }

        /// <summary>
        /// Filters the search result down to what must be copied and uploaded, then appends cache
        /// files left over from earlier runs for multi-file types.
        /// </summary>
        private List<SyncUploadFile> GetFilesToUpload(
            GetUnitUploadSettingsResponse uploadSettings,
            IDevice device,
            List<SyncUploadFile> deviceUploadFiles)
        {
            var filesToUpload = new List<SyncUploadFile>();

            foreach (var uploadFile in deviceUploadFiles)
            {
                // A file is skipped when its unique id is already in the records for its FIT type.
                // For example, cache name a.fit recorded under Activities means an a.fit on the
                // device is not copied again.
                if (_uploadRecords.TryGetValue(uploadFile.FitDataType, out var uploadRecord) &&
                    uploadRecord.Any(x => x == uploadFile.UniqueId))
                {
                    Logger.Info(
                        $"File {Path.GetFileName(uploadFile.DevicePath)} has already been uploaded, skipping upload to Connect");
                } 
                else if (uploadFile.DataType.DataTypeName == "GOLF_SCORECARD" && File.Exists(uploadFile.ComputerPath)) 
                {
                    // GOLF_SCORECARD files are skipped as soon as their cache copy exists, without
                    // consulting the records.
                    Logger.Info(
                        $"File {Path.GetFileName(uploadFile.DevicePath)} has already been uploaded, skipping upload to Connect");
                }
                else
                {
                    filesToUpload.Add(uploadFile);
                    Logger.Info(
                        $"File to transfer {Path.GetFileName(uploadFile.DevicePath)} -> {Path.GetFileName(uploadFile.ComputerPath)} (type {uploadFile.DeviceDataType?.Name})");
                }
            }

            // A null settings object or a null DataTypes list gives an empty loop here.
            foreach (var uploadType in uploadSettings?.DataTypes ?? new List<UploadSettingsDataType>())
            {
                var dataType = Constants.FitDataTypes.Values.FirstOrDefault(x =>
                    x.FitName == uploadType.DataTypeName || x.TcxName == uploadType.DataTypeName);

                // Only multi-file types get pending files, because FinishFileUpload deletes their
                // cache copies after upload; whatever remains in the folder was copied earlier but
                // never finished.
                if (dataType?.FitType.IsMultiFile() == true)
                {
                    // Check for files that we didn't upload last sync because the unit may not have
                    // been connected at the time.
                    filesToUpload = FindPendingUploadFiles(uploadType, device, filesToUpload);
                }
            }

            return filesToUpload;
        }

        /// <summary>
        /// Collects device paths of new ANT files that no data type selected, comparing paths
        /// case-insensitively, so that TransferFiles can copy them as well.
        /// </summary>
        private async Task CheckForOtherNewFiles(
            IEnumerable<string> fileList,
            IEnumerable<SyncUploadFile> filesToUpload,
            IDevice device)
        {
            var pathsToUpload = filesToUpload.Select(x => x.DevicePath).ToList();

            foreach (var devicePath in fileList)
            {
                if (!pathsToUpload.Any(x => x.Equals(devicePath, StringComparison.OrdinalIgnoreCase)))
                {
                    // A null result or a non-ANT attribute type both go to the warning branch; a
                    // readable file that is not new is left out without a log.
                    if (await GetFileAttributes(device, devicePath, StorageLocation.Internal) is AntDeviceFileInfo fileAttributes)
                    {
                        if (fileAttributes.IsNew)
                        {
                            _otherAntFiles.Add(devicePath);
                        }
                    }
                    else
                    {
                        Logger.Warn($"Failed to read file attributes for file {devicePath}.");
                    }
                }
            }
        }

        /// <summary>
        /// Turns raw device paths into SyncUploadFile entries for one device data type, choosing
        /// the cache path, the size and the previous cache MD5 for each.
        /// </summary>
        private async Task<List<SyncUploadFile>> GetSyncUploadFiles(
            IEnumerable<string> filePaths,
            StorageLocation storageLocation,
            DeviceDataType dataType,
            UploadSettingsDataType uploadType,
            IDevice device)
        {
            var uploadFiles = new List<SyncUploadFile>();
            Logger.Info("Looking for files for data type " + dataType.Name);
            
            foreach (var devicePath in filePaths)
            {
                // Attribute read failures come back as null from GetFileAttributes and skip only
                // that one path.
                var fileAttributes = await GetFileAttributes(device, devicePath, storageLocation);
                if (fileAttributes == null)
                {
                    Logger.Error("Failed to get attributes for file " + devicePath);
                    continue;
                }

                // On AntFS the data type name must equal FIT_TYPE_ followed by the file's SubType,
                // ignoring case; a non-ANT attribute object yields just FIT_TYPE_.
                if (device.MountPoint.MountType == MountType.AntFS)
                {
                    if (!dataType.Name.Equals(
                            $"FIT_TYPE_{(fileAttributes as AntDeviceFileInfo)?.SubType}", StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }
                }
                else if (!dataType.MatchesDevicePath(devicePath))
                {
                    // Other mounts rely on the data type's own path matching.
                    continue;
                }

                // The FIT table entry is found by the upload type name matching either its FIT
                // name or its TCX name; without an entry the file still proceeds on non-ANT
                // mounts, typed as FitDataType.Invalid.
                var entry = Constants.FitDataTypes.Values.FirstOrDefault(x =>
                    x.FitName == uploadType.DataTypeName || x.TcxName == uploadType.DataTypeName);
                // On AntFS a file is dropped when no table entry exists, or when its type is not a
                // singleton and the device says it is no longer new; singleton types are kept
                // whatever their new flag says.
                if (device.MountPoint.MountType == MountType.AntFS &&
                    (entry == null || !entry.FitType.IsSingletonFile() && (fileAttributes as AntDeviceFileInfo)?.IsNew == false))
                {
                    continue;
                }
                
                // For AntFS this is built from creation ticks and file number, and it is null when
                // the attributes cannot be read; it also becomes the file's UniqueId.
                var fileCacheName = await GetFileCacheName(device, devicePath);
                // The cache path is the sync root, then the upload type name, then the cache name.
                var filePath = PathUtil.SafeCombine(_syncPath, uploadType.DataTypeName, fileCacheName);
                var size = _deviceIo.FileSizeAtStorageLocation(storageLocation, device.MountPoint, devicePath);

                // Stays empty when no cache copy exists yet; Upload compares it with the MD5 of
                // the newly copied file to skip unchanged single-file types.
                var oldMd5 = string.Empty;
                if (File.Exists(filePath))
                {
                    try
                    {
                        oldMd5 = _fileUtil.ComputeMd5(filePath);
                    }
                    catch (IOException ex)
                    {
                        Logger.Error(ex, $"Error checking MD5 of {filePath}");
                        // The old and new sentinels differ, so a failed read on either side never
                        // makes a file look unchanged.
                        oldMd5 = "INVALID OLD MD5";
                    }
                }

                // StartTime starts null and is filled in later by CheckForMatches for activity
                // files.
                var uploadFile = new SyncUploadFile(
                    uploadType,
                    devicePath,
                    storageLocation,
                    filePath,
                    null,
                    oldMd5,
                    fileCacheName,
                    size,
                    entry?.FitType ?? FitDataType.Invalid,
                    dataType
                );
                uploadFiles.Add(uploadFile);
            }

            Logger.Info($"{uploadFiles.Count} files found.");

            return uploadFiles;
        }

        /// <summary>
        /// Returns a copy of filesToUpload plus an entry for each file under this type's cache
        /// folder, searched recursively, whose path is not already in the list, compared
        /// case-insensitively.
        /// </summary>
        private List<SyncUploadFile> FindPendingUploadFiles(
            UploadSettingsDataType uploadType,
            IDevice device,
            List<SyncUploadFile> filesToUpload)
        {
            var results = new List<SyncUploadFile>(filesToUpload);
            var syncPath = Path.Combine(_syncPath, uploadType.DataTypeName);
            // With no cache folder, nothing was left over from earlier runs.
            if (!Directory.Exists(syncPath))
            {
                return results;
            }

            var files = Directory.GetFiles(syncPath, "*", SearchOption.AllDirectories);
            foreach (var file in files)
            {
                if (!filesToUpload.Any(x => x.ComputerPath != null && x.ComputerPath.Equals(file, StringComparison.InvariantCultureIgnoreCase)))
                {
                    // If the type name is absent from the FIT table, none of its leftover files
                    // are added.
                    var dataType = Constants.FitDataTypes.Values.FirstOrDefault(x =>
                        x.FitName == uploadType.DataTypeName || x.TcxName == uploadType.DataTypeName);
                    if (dataType != null)
                    {
                        var deviceDataType = device.DataTypes[uploadType.DataTypeName].FirstOrDefault(x =>
                            x.TransferDirection.HasFlag(TransferDirectionType.OutputFromUnit));
                        // Without an OutputFromUnit device type, the first expected source is
                        // used, and it is null when there are no sources.
                        if (deviceDataType == null)
                        {
                            deviceDataType
                                = uploadType.ExpectedSources.Select(x =>
                                    x.ConvertToDeviceDataType()).FirstOrDefault();
                        }

                        // An empty DevicePath makes TransferFiles skip the copy and keeps the file
                        // out of device deletion, size 0 adds nothing to progress, and the file
                        // name serves as UniqueId.
                        var uploadFile = new SyncUploadFile(
                            uploadType,
                            string.Empty,
                            StorageLocation.Internal,
                            file,
                            null,
                            string.Empty,
                            Path.GetFileName(file),
                            0,
                            dataType.FitType,
                            deviceDataType
                        );
                        results.Add(uploadFile);
                        Logger.Info("Added pending file to uploads " + Path.GetFileName(file));
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Copies each selected device file to its cache path. Failures are gathered and, once
        /// every file has been tried, thrown together, so Upload is never reached after a failed
        /// copy.
        /// </summary>
        private void TransferFiles(
            IDevice device,
            IEnumerable<SyncUploadFile> uploadFiles,
            ProgressAggregatorSum progressAggregator)
        {
            var exceptions = new List<Exception>();
            foreach (var uploadFile in uploadFiles)
            {
                // Each file takes its own progress instance and reports its full Size in the
                // finally block, even when it is skipped or fails, so the copy half of the meter
                // advances by the same total.
                var progress = progressAggregator.GetInstance();
                try
                {
                    // Pending cache files have an empty device path; their existing cache copy is
                    // what gets uploaded.
                    if (string.IsNullOrEmpty(uploadFile.DevicePath))
                    {
                        continue;
                    }

                    if (uploadFile.FitDataType == FitDataType.Courses)
                    {
                        // We already have a local copy of these files. DI doesn't let us pull the file back down.
                        continue;
                    }
                    var dir = Path.GetDirectoryName(uploadFile.ComputerPath);
                    if (dir != null)
                    {
                        // The type subfolder may not exist yet on a first sync.
                        Directory.CreateDirectory(dir);
                    }
                    var transferObject = TransferObject.CreateFileTransferObject(uploadFile.ComputerPath, uploadFile.DevicePath, uploadFile.StorageLocation, TransferObject.TransferDirection.FromDevice);
                    _deviceIo.TransferFile(device.MountPoint, transferObject);
                }
                catch (IOException ex)
                {
                    // Only IOException is gathered; any other exception leaves the loop at once
                    // and propagates.
                    exceptions.Add(ex);
                }
                finally
                {
                    progress.Report(uploadFile.Size);
                }
            }

            // One failed copy stops the whole operation, because the later steps read the cache
            // copies.
            if (exceptions.Count > 0)
            {
                var exception = new AggregateException(exceptions);
                Logger.Error(exception,
                    "Error copying files from device. Stopping upload operation.");
                throw exception;
            }

            // Extra ANT files go to fresh temporary files that nothing here reads back; their
            // failures only log a warning and never stop the run.
            foreach (var devicePath in _otherAntFiles)
            {
                var progress = progressAggregator.GetInstance();
                try
                {
                    var transferObject = TransferObject.CreateFileTransferObject(Path.GetTempFileName(), devicePath, StorageLocation.Internal, TransferObject.TransferDirection.FromDevice);
                    _deviceIo.TransferFile(device.MountPoint, transferObject);
                }
                catch (IOException ex)
                {
                    Logger.Warn(ex, "Could not copy other files from device. Continuing upload operation.");
                }
            }
            _otherAntFiles.Clear();
        }

        /// <summary>
        /// Asks the server which activity start times already exist, finishes those files without
        /// uploading them, and returns the rest in their original order.
        /// </summary>
        private async Task<IEnumerable<SyncUploadFile>> CheckForMatches(
            IEnumerable<SyncUploadFile> uploadFiles,
            IDetailedDevice device)
        {
            var startTimes = new HashSet<string>();

            // Read start time from cached files
            foreach (var uploadFile in uploadFiles.Where(x => x.FitDataType == FitDataType.Activities))
            {
                // The extension decides the parser: .tcx uses the TCX parser, and anything else,
                // including a null cache path, uses the FIT parser.
                var isTcx = Path.GetExtension(uploadFile.ComputerPath ?? string.Empty)
                    .Equals(".tcx", StringComparison.InvariantCultureIgnoreCase);
                var parsed = isTcx
                    ? _fileIdParser.ParseTcxFile(uploadFile.ComputerPath)
                    : _fileIdParser.ParseFitFile(uploadFile.ComputerPath);

                // The parser keeps its result in StartTime, so the value must be read right after
                // each parse and before the next one.
                if (parsed && !string.IsNullOrWhiteSpace(_fileIdParser.StartTime))
                {
                    var startTime = _fileIdParser.StartTime;
                    uploadFile.StartTime = startTime;
                    startTimes.Add(startTime);
                }
            }

            var uniqueIds = new HashSet<string>();
            MatchesResponse result = null;
            try
            {
                result = await GetMatchesForIds(startTimes);
            }
            catch (HttpRequestException ex)
            {
                // Only HTTP failures fall back to uploading everything; GetMatchesForIds rethrows
                // other exceptions, which end the operation.
                Logger.Warn(ex, "Failed to get matches, uploading everything.");
            }

            if (result is not null)
            {
                // Matches are keyed by start time. An entry whose IsNew is false is already on the
                // server, and only the first file carrying that start time is marked.
                foreach (var data in result.Matches.Where(x => !x.Value.IsNew))
                {
                    var startTime = data.Key;
                    var file = uploadFiles.FirstOrDefault(x => x.StartTime == startTime);
                    if (file != null)
                    {
                        uniqueIds.Add(file.UniqueId);
                    }
                }
            }

            var uploadFilesResult = new List<SyncUploadFile>();
            foreach (var uploadFile in uploadFiles)
            {
                // Only activity files can be matched. A matched file goes through
                // FinishFileUpload, so it can be archived, recorded and later deleted from the
                // device, but it adds nothing to the upload count.
                if (uploadFile.FitDataType == FitDataType.Activities && uniqueIds.Contains(uploadFile.UniqueId))
                {
                    Logger.Info("Not uploading file " + uploadFile.DevicePath + " because it was matched by connect.");
                    FinishFileUpload(uploadFile, device);
                    continue;
                }

                uploadFilesResult.Add(uploadFile);
            }

            return uploadFilesResult;
        }

        /// <summary>
        /// Returns null for an empty id set or an empty response body, skipping the request or the
        /// parse; any failure is logged and rethrown to the caller.
        /// </summary>
        private async Task<MatchesResponse> GetMatchesForIds(
            HashSet<string> ids)
        {
            if (!ids.Any())
            {
                return null;
            }

            try
            {
                var response = await _activitySearchService.GetActivityMatchesAsync(ids.ToArray());
                return string.IsNullOrWhiteSpace(response.Content) ? null : JsonConvert.DeserializeObject<MatchesResponse>(response.Content,
                    DefaultJsonSerializerSettings.Settings);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to get matches.");
                throw;
            }
        }

        /// <summary>
        /// Uploads each file to every upload location of its data type and returns how many were
        /// counted. Per-file failures are collected and thrown together at the end, while consent,
        /// clock and some authorization errors end the loop at once.
        /// </summary>
        private async Task<int> Upload(
            IEnumerable<SyncUploadFile> uploadFiles,
            IDetailedDevice device,
            ProgressAggregatorSum progressAggregator)
        {
            var uploadCount = 0;
            var tanitaFailed = false;
            var hgaFailed = false;
            var exceptions = new List<Exception>();
            ActiveTrackerConflictException activeTrackerFault = null;
            Task<RestResponse> lastFileAckTask = null;
            var activityAckTasks = new List<Task<KeyValuePair<string, RestResponse>>>();
            Task<bool> trueUpStatusTask = null;

            // Amounts to asking whether any file has the data type tested here; the true-up status
            // request then starts at once and runs alongside the uploads.
            if (uploadFiles.OrderBy(x => x.UniqueId).LastOrDefault(y => y.FitDataType == FitDataType.Tanita) != null)
            {
                trueUpStatusTask = GetDeviceTrueUpStatusAsync();
            }

            // Sort order: files of neither trailing type come first by unique id, then the type
            // tested above, then Hga files last; false sorts before true in each key.
            var activeTrackerAndFit = uploadFiles
                .OrderBy(x => x.FitDataType == FitDataType.Hga)
                .ThenBy(y => y.FitDataType == FitDataType.Tanita)
                .ThenBy(z => z.UniqueId);
            // The sequence is deferred, so the foreach sorts it again; the same file objects come
            // back, which keeps the reference comparison for isLast valid.
            var lastActiveTrackerItem = activeTrackerAndFit.LastOrDefault();

            foreach (var uploadFile in activeTrackerAndFit)
            {
                var progress = progressAggregator.GetInstance();
                try
                {
                    // isLast is true for at most one file, and only when the sorted sequence ends
                    // with one of the two trailing types; that file's acknowledgement goes to
                    // AckLastFitFileAsync.
                    var isLast = uploadFile == lastActiveTrackerItem &&
                                 (uploadFile.FitDataType == FitDataType.Tanita || uploadFile.FitDataType == FitDataType.Hga);

                    // Compute MD5 to see if it has really changed
                    if (!uploadFile.FitDataType.IsMultiFile() && uploadFile.FitDataType != FitDataType.Courses)
                    {
                        // Multi-file and course files skip this check. A single-file type whose
                        // old MD5 was empty and whose new MD5 is a real hash is uploaded, while
                        // two equal hashes skip the file without finishing or counting it.
                        string newMd5;
                        try
                        {
                            newMd5 = _fileUtil.ComputeMd5(uploadFile.ComputerPath);
                        }
                        catch (IOException ex)
                        {
                            Logger.Error(ex, $"Error checking MD5 of {uploadFile.ComputerPath}");
                            newMd5 = "INVALID NEW MD5";
                        }

                        if (uploadFile.OldMd5 == newMd5)
                        {
                            // The file is the same as what we've already got, no need to upload
                            Logger.Debug($"Not uploading file {uploadFile.DevicePath} because it has not changed.");
                            continue;
                        }
                    }

                    // After a file of one trailing type fails, later files of that type are
                    // skipped. Each failure reassigns both flags, and since all files of the first
                    // trailing type come before the second, a later failure only clears a flag
                    // whose files are done.
                    if (tanitaFailed && uploadFile.FitDataType == FitDataType.Tanita ||
                        hgaFailed && uploadFile.FitDataType == FitDataType.Hga)
                    {
                        continue;
                    }

                    // Unused records that no status was obtained, which is what the failure entry
                    // keeps when the error came before any response.
                    var statusCode = HttpStatusCode.Unused;
                    try
                    {
                        Networking.SyncServices.Dto.UploadResponse uploadResponse = null;
                        // Every upload location of the type is tried in turn. uploadResponse keeps
                        // the last result that did not throw, and the continue statements in the
                        // catch below move to the next location, not the next file.
                        foreach (var uploadLocation in uploadFile.DataType.UploadLocations)
                        {
                            try
                            {
                                uploadResponse = await UploadItem(device, uploadFile, uploadLocation, isLast);
                                // A null response, from a course upload without an account or from
                                // a missing cache path, leaves the status at Unused.
                                statusCode = uploadResponse?.ResponseCode ?? HttpStatusCode.Unused;

                                // Ack the activity fit file...
                                var activityLocation = uploadResponse?.ActivityUploadLocation is { } location ? new Uri(location) : null;
                                if (activityLocation is not null) {
                                    // A 1000 ms default applies unless the response gives a delay;
                                    // the pollers fall back to their own defaults when the value
                                    // is not positive.
                                    var delay = 1000;
                                    var activityDelay = uploadResponse.ActivityUploadDelay;
                                    if (activityDelay is not null)
                                    {
                                        delay = (int)activityDelay;
                                    }
                                    if (isLast)
                                    {
                                        // Ack the last file last
                                        lastFileAckTask = AckLastFitFileAsync(activityLocation, delay);
                                    }
                                    else
                                    {
                                        // Ack all other files after they are all complete
                                        if (activityLocation.AbsoluteUri.ToLower().Contains("activity-service"))
                                        {
                                            // allows for parallel ack process
                                            var key = device.IsAnt() ? uploadFile.UniqueId : uploadFile.DevicePath;
                                            // The key is the unique id on ANT devices and the
                                            // device path otherwise, matching the key used for
                                            // failure records; the task starts polling now, while
                                            // later files are still uploading.
                                            activityAckTasks.Add(AckActivityFitFileAsync(activityLocation, delay, key));
                                        }
                                    }
                                }
                            }
                            catch (Networking.RestRequestException ex)
                            {
                                // The status from the exception replaces any earlier one;
                                // EnsureAuthorized sees the raw response first.
                                statusCode = ex.StatusCode;
                                NetUtil.EnsureAuthorized(ex.Response);
                                switch (statusCode)
                                {
                                    // various failure scenarios (see addendum_v4.1.docx)
                                    case HttpStatusCode.PreconditionFailed:
                                    {
                                        // need to revoke consent
                                        throw new ConsentException(ConsentFaultReason.Revoked);
                                    }
                                    // These four codes finish the file without counting it here.
                                    // The break then falls through to the import-result check, and
                                    // later counting depends on uploadResponse holding a result
                                    // from an earlier location.
                                    case HttpStatusCode.NotAcceptable:
                                    case HttpStatusCode.BadRequest:
                                    case HttpStatusCode.UnsupportedMediaType:
                                    case HttpStatusCode.RequestEntityTooLarge:
                                    {
                                        FinishFileUpload(uploadFile, device, statusCode);
                                        break;
                                    }
                                    // Conflict finishes the file and moves to the next location
                                    // without counting it.
                                    case HttpStatusCode.Conflict:
                                    {
                                        // ignore the file and return a positive result
                                        Logger.Info($"Upload File {uploadFile.DevicePath} already exists ({statusCode}), skipping");
                                        FinishFileUpload(uploadFile, device, statusCode);
                                        continue;
                                    }
                                    // 419 is matched as a raw number; for devices outside the
                                    // ActiveTracker market segment it is only logged.
                                    case ((HttpStatusCode) 419):
                                    {
                                        Logger.Info($"Upload File {uploadFile.DevicePath} returned activeTrackerFault HttpStatusCode 419");
                                        if (device.Capabilities.MarketSegment == Networking.Omt.Dto.UnitService.MarketSegment.ActiveTracker)
                                        {
                                            activeTrackerFault = GetActiveTrackerFault(uploadFile);
                                        }
                                        continue;
                                    }
                                    default:
                                    {
                                        Logger.Error(ex, $"Error uploading {uploadFile.ComputerPath} to {uploadLocation.Url}. Status code: {statusCode}");
                                        // Locations that do not need user consent rethrow to the
                                        // file-level catch below, which records a failure;
                                        // consent-requiring locations just move on to the next
                                        // location.
                                        if (!uploadLocation.RequiresUserConsent)
                                        {
                                            throw;
                                        }

                                        // For analytics uploads, we don't want to fail the entire upload if one file fails.
                                        Logger.Info($"Upload File {uploadFile.DevicePath} failed for analytics ({statusCode}), skipping");
                                        continue;
                                    }
                                }
                            }

                            // Import failures inside a successful response are checked message by
                            // message. 202 and 408 move to the next message, and any code other
                            // than those and 419 throws, turning the file into a recorded failure.
                            var result = uploadResponse?.DetailedImportResult;
                            if (result != null && result.Failures.Any())
                            {
                                // "[202] [Failed to import due to duplicate file.]"
                                // or
                                // "[200] [Some activities in file were duplicates and were ignored.]"
                                foreach (var (_, code) in result.Failures.SelectMany(failure => failure.Messages))
                                {
                                    switch (code)
                                    {
                                        // 202: The uploaded file has already been uploaded. 408: A conflicting active tracker file has been uploaded
                                        case 202 or 408:
                                        {
                                            Logger.Info($"Received a Connect Failure Message {code} (already exists) for file {uploadFile.DevicePath}, skipping");
                                            continue;
                                        }
                                        // Outside the ActiveTracker segment, a 419 message is
                                        // passed over like an already-present file.
                                        case 419:
                                        {
                                            if (device.Capabilities.MarketSegment != Networking.Omt.Dto.UnitService.MarketSegment.ActiveTracker)
                                            {
                                                continue;
                                            }
                                            activeTrackerFault = GetActiveTrackerFault(uploadFile);
                                            continue;
                                        }
                                        default:
                                        {
                                            var message = $"Unknown Connect Failure Message Code: {code}";
                                            Logger.Error(message);
                                            // This HttpRequestException is caught by the general
                                            // catch for this file, not by the caller.
                                            throw new HttpRequestException(message);
                                        }
                                    }
                                }
                            }
                        }

                        // A file counts only with a response in hand and no active tracker fault
                        // raised so far; once a fault is set, no later file is finished or counted
                        // here.
                        if (uploadResponse is not null && activeTrackerFault == null)
                        {
                            FinishFileUpload(uploadFile, device, statusCode);
                            uploadCount++;
                        }
                    }
                    catch (Exception ex) when (ex is ComputerTimeException or ConsentException)
                    {
                        // Clock and consent errors leave Upload at once; a revoked consent reaches
                        // RunAsync, which prompts for consent again.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Same key rule as the acknowledgements: the unique id on ANT devices, the
                        // device path otherwise.
                        var key = device.IsAnt() ? uploadFile.UniqueId : uploadFile.DevicePath;
                        switch (ex)
                        {
                            // Unauthorized course uploads are collected as DI unauthorized
                            // failures and the loop goes on; any other unauthorized upload aborts
                            // Upload with the key and status attached.
                            case SyncUnauthorizedException syncUnauthorizedException when uploadFile.FitDataType == FitDataType.Courses:
                            {
                                exceptions.Add(new SyncUnauthorizedDIException(new List<KeyValuePair<string, HttpStatusCode?>>
                                {
                                    new(key, statusCode)
                                }, ex.Message));
                                continue;
                            }
                            case SyncUnauthorizedException syncUnauthorizedException:
                            {
                                throw new SyncUnauthorizedException(new List<KeyValuePair<string, HttpStatusCode?>>
                                {
                                    new(key, statusCode)
                                }, ex.Message);
                            }
                            // DI authorization failures are collected with no status, and they
                            // take precedence over ordinary failures when Upload throws at the
                            // end.
                            case Networking.DIAuthorizationException diAutorizationException:
                            {
                                exceptions.Add(new SyncUnauthorizedDIException(new List<KeyValuePair<string, HttpStatusCode?>>
                                {
                                    new(key, null)
                                }, ex.Message));
                                continue;
                            }
                        }
                        Logger.Warn(ex, $"Failed to upload file {key}.");

                        // Both flags are reassigned on every recorded failure, so only the type of
                        // the latest failure stays flagged.
                        tanitaFailed = uploadFile.FitDataType == FitDataType.Tanita;
                        hgaFailed = uploadFile.FitDataType == FitDataType.Hga;

                        // This plain Exception only carries the failure entry in its Data under
                        // FailedFileKey; that entry is what SyncUploadException later receives.
                        var activityEx = new Exception();
                        activityEx.Data.Add(FailedFileKey,
                            new KeyValuePair<string, SyncUploadFaultInfo>(key,
                                new SyncUploadFaultInfo(statusCode, SyncUploadFaultInfoType.Unspecified)
                            )
                        );
                        
                        exceptions.Add(activityEx);
                    }
                }
                finally
                {
                    // Progress is reported on every path through the loop body, including skips
                    // and collected failures.
                    progress.Report(uploadFile.Size);
                }
            }

            // The fault is thrown before any acknowledgement is awaited and before any collected
            // failure is reported.
            if (activeTrackerFault != null)
            {
                // Need to end processing here as the server doesn't know if there is a later conflict.
                throw activeTrackerFault;
            }

            // A failed or absent true-up check reads as false, and then the last file's
            // acknowledgement is not awaited at all; when it is awaited, its result is not
            // inspected.
            var trueUpStatus = false;
            if (trueUpStatusTask != null)
            {
                trueUpStatus = await trueUpStatusTask;
            }
            if (trueUpStatus && lastFileAckTask != null)
            {
                await lastFileAckTask;
            }

            // Waits for every parallel acknowledgement. A null response or any status other than
            // 201 Created becomes a failure entry typed ActivityAcknowledgment, with status 0 when
            // there was no response.
            var ackResults = await Task.WhenAll(activityAckTasks.ToArray());
            foreach (var result in ackResults.Where(r => r.Value == null || r.Value.StatusCode != HttpStatusCode.Created).ToArray())
            {
                Logger.Warn($"Failed to upload file {result.Key} - {result.Value?.StatusCode}");

                var exc = new Exception();
                exc.Data.Add(FailedFileKey,
                    new KeyValuePair<string, SyncUploadFaultInfo>(result.Key,
                        new SyncUploadFaultInfo(result.Value?.StatusCode ?? 0,
                            SyncUploadFaultInfoType.ActivityAcknowledgment
                        )
                    )
                );

                exceptions.Add(exc);
            }

            // check for any unauthorized exceptions
            if (exceptions.Any(x => x is SyncUnauthorizedDIException))
            {
                // combine all failed files
                var combinedFailedFiles = new List<KeyValuePair<string, HttpStatusCode?>>();
                // All DI failures are merged into one exception carrying every failed key and the
                // first one's message; in this case the other collected failures are not part of
                // the thrown exception.
                var failedFiles = exceptions.OfType<SyncUnauthorizedDIException>().ToList();
                foreach (var failedFile in failedFiles)
                {
                    combinedFailedFiles.AddRange(failedFile.FailedFiles);
                }
                throw new SyncUnauthorizedDIException(combinedFailedFiles, failedFiles.First().Message);
            }

            // Any remaining failure becomes a SyncUploadException built from the Data entries.
            // success is true when at least one file was counted; for example, three counted and
            // one failed gives true.
            if (exceptions.Any())
            {
                var success = uploadCount > 0;
                throw new SyncUploadException(exceptions.Where(x => x.Data.Contains(FailedFileKey)).Select(x => x.Data[FailedFileKey]).Cast<KeyValuePair<string, SyncUploadFaultInfo>>(), success);
            }
            // With no failures, this is the count of finished uploads, which leaves out files
            // skipped as unchanged or already present.
            return uploadCount;
        }

        /// <summary>
        /// Builds the upload body and auth mode for one file and location; returns null without
        /// uploading when a course has no account or a cached file has no path.
        /// </summary>
        private async Task<Networking.SyncServices.Dto.UploadResponse> UploadItem(
            IDetailedDevice device,
            SyncUploadFile file,
            UploadSettingsUploadLocation location,
            bool isLast = false)
        {
            Logger.Info($"Uploading {file.ComputerPath} to {location.Url}");
            var uri = new Uri(location.Url);

            var authType = Networking.SyncServices.AuthType.Standard;
            var uploadType = Networking.SyncServices.UploadType.Normal;
            byte[] data;
            // Courses are read straight from device internal storage, because TransferFiles never
            // copies them, and are sent with NoToken auth.
            if (file.FitDataType == FitDataType.Courses)
            {
                try
                {
                    // We treat course files as id token auth if the account exists
                    var ghsAccountService = _ghsAccountService(new Networking.UnitId(device.UnitID));
                    // The account status is requested again for every course file and every
                    // location, since no result is kept.
                    var status = await ghsAccountService.GetAccountStatusAsync();
                    if (!status.Exists)
                    {
                        // Nothing to upload to, don't attempt it.
                        return null;
                    }

                    using (var stream = _deviceIo.ReadFileInternal(device.MountPoint, file.DevicePath))
                    {
                        // The device stream is copied whole into memory to get the byte array for
                        // the request.
                        var ms = new MemoryStream();
                        await stream.CopyToAsync(ms);
                        data = ms.ToArray();
                        authType = Networking.SyncServices.AuthType.NoToken;
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
            else
            {
                // Other files are read entirely from their cache copy; Auth replaces Standard only
                // when the location requires authentication.
                if (file.ComputerPath == null)
                {
                    Logger.Error($"Unable to upload file at {file.DevicePath} as the file's cache path is null.");
                    return null;
                }

                data = File.ReadAllBytes(file.ComputerPath);
                if (location.RequiresAuthentication)
                {
                    authType = Networking.SyncServices.AuthType.Auth;
                }
            }
            
            // A device data type whose extension is zip, in any letter case, switches the upload
            // to Zip; a null device data type keeps Normal.
            if (file.DeviceDataType != null &&
                file.DeviceDataType.FileExtension.Equals("zip",
                    StringComparison.InvariantCultureIgnoreCase))
            {
                uploadType = Networking.SyncServices.UploadType.Zip;
            }

            // The first call here creates the lazily built upload service.
            return await _syncUploadService.Value.UploadItemAsync(authType, uploadType, uri, data, isLast);
        }

        /// <summary>
        /// Marks a file done. It adds the file to the set used for device deletion, archives a copy
        /// for ANT mounts on devices that are not activity trackers, and for multi-file types
        /// deletes the cache copy and records the unique id.
        /// </summary>
        private void FinishFileUpload(SyncUploadFile file, IDetailedDevice device)
        {
            _uploadedFiles.Add(file.UniqueId);
            if (device.MountPoint.IsAnt() && !device.Capabilities.IsAntActivityTracker)
            {
                ArchiveFile(file);
            }
            
            // Deleting the multi-file cache copy keeps FindPendingUploadFiles from offering it
            // again next run; a failed delete only warns, so that file can come back as pending.
            if (file.FitDataType.IsMultiFile())
            {
                try
                {
                    if (file.ComputerPath != null)
                    {
                        File.Delete(file.ComputerPath);
                    }
                    else
                    {
                        Logger.Warn("Unable to delete file, cache path is null.");
                    }
                }
                catch (Exception ex)
                {
                    Logger.Warn(ex, "Error deleting file " + file.ComputerPath);
                }

                Logger.Debug("Adding file " + file.UniqueId + " to upload records.");
                // GetOrAdd creates the set for a type on first use; later calls and
                // UpdateUploadRecords then share that same set object.
                _uploadRecords.GetOrAdd(file.FitDataType, new HashSet<string>()).Add(file.UniqueId);
            }
        }

        /// <summary>
        /// Logs the outcome and then finishes the file; for non-course files it tries a FIT parse
        /// of the cache copy so the log can include the calendar date and file id.
        /// </summary>
        private void FinishFileUpload(SyncUploadFile file, IDetailedDevice device, HttpStatusCode statusCode)
        {
            if (file.FitDataType != FitDataType.Courses)
            {
                if (_fileIdParser.ParseFitFile(file.ComputerPath))
                {
                    // A parse without a calendar date logs the text Date Missing in its place.
                    var directory = _fileIdParser.ConnectCalendarDate ?? "Date Missing";
                    var fileId = _fileIdParser.ConnectFileId;
                    var message = $"The file[{Path.GetFileName(file.ComputerPath)}] was processed successfully with code: {(int)statusCode}.\n" +
                                  $"(Connect upload_date, calendar_date, fit_file_id):\n({DateTime.Now:dd-MMM-yyyy HH:mm:ss}, {directory}, {fileId})";
                    Logger.Info(message);
                }
                else
                {
                    var message = $"The file[{Path.GetFileName(file.ComputerPath)}] was processed successfully with code: {(int)statusCode}";
                    Logger.Info(message);
                }
            }

            FinishFileUpload(file, device);
        }

        /// <summary>
        /// Files deleted from the device leave the completed-upload records (they can not be found again); the records
        /// are then saved to the sync folder in the files that LoadUploadRecords reads.
        /// </summary>
        private void UpdateUploadRecords(List<KeyValuePair<FitDataType, string>> deletedFiles)
        {
            foreach (var deleted in deletedFiles)
            {
                // Entries are removed by cache name, which is the UniqueId recorded for device
                // files.
                if (_uploadRecords.TryGetValue(deleted.Key, out var records))
                {
                    records.Remove(deleted.Value);
                }
            }

            var serializer = new XmlSerializer(typeof(HashSet<string>));
            foreach (var records in _uploadRecords)
            {
                // Only types with a FIT table entry are written, each to CompletedUploadsV3_ plus
                // its FIT name plus .xml; types without an entry stay in memory only.
                if (Constants.FitDataTypes.TryGetValue(records.Key, out var dataType))
                {
                    // FileMode.Create truncates an existing record file, so each save holds the
                    // full current set for that type.
                    using (var stream = new FileStream(Path.Combine(_syncPath, $"CompletedUploadsV3_{dataType.FitName}.xml"), FileMode.Create, FileAccess.Write))
                    {
                        serializer.Serialize(stream, records.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Reads every CompletedUploadsV3_ record file at the top level of the sync folder into
        /// _uploadRecords, keyed by the FIT type whose FitName equals the captured part of the file
        /// name.
        /// </summary>
        private void LoadUploadRecords()
        {
            // Creating the folder first keeps Directory.GetFiles from failing on a first sync.
            Directory.CreateDirectory(_syncPath);
            var serializer = new XmlSerializer(typeof(HashSet<string>));

            foreach (var file in Directory.GetFiles(_syncPath))
            {
                var match = Regex.Match(Path.GetFileName(file) ?? string.Empty, @"CompletedUploadsV3_(.+)\.xml",
                    RegexOptions.CultureInvariant);

                if (match.Groups.Count > 1)
                {
                    var fitName = match.Groups[1].Value;
                    var dataType = Constants.FitDataTypes.Values.FirstOrDefault(x => x.FitName == fitName);
                    if (dataType != null)
                    {
                        using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read))
                        {
                            // A loaded set replaces whatever the dictionary held for that type; if
                            // two files name the same type, the last one read wins.
                            _uploadRecords[dataType.FitType] = (HashSet<string>)serializer.Deserialize(stream);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Polls the location until it answers 201 Created and returns that response; returns null
        /// after the retry budget runs out or on any exception.
        /// </summary>
        private async Task<RestResponse> AckLastFitFileAsync(Uri location, int delay)
        {
            int delayTime = AckLastFitFileDelay;
            if (delay > 0)
            {
                // We get a value from response header of location-in-milliseconds, if so, use it.
                delayTime = delay;
            }

            // The number of polls is the 30-second budget divided by the delay, rounded up: 1000
            // ms gives 30 polls, and 7000 ms gives 5 polls with up to 35 seconds of waiting.
            int finalWaitTime = 30000;              // 30 seconds in this implementation.
            var numTries = (int)Math.Ceiling(Convert.ToDouble(finalWaitTime) / (delayTime));
            var connectAuthRestClient = _syncUploadService.Value.GetSyncRestClient();
            try
            {
                var requestUri = location;

                while (numTries > 0)
                {
                    // Each poll waits first, so even a ready result is seen only after one delay.
                    await Task.Delay(delayTime);
                    var message = new RestRequest(requestUri, Method.Get);
                    var response = await connectAuthRestClient.ExecuteAsync(message);
                    if (response.StatusCode == HttpStatusCode.Created)
                    {
                        return response;
                    }
                    
                    numTries--;
                }

                return null;       // Not found
            }
            catch (Exception)
            {
                //Do nothing
                return null;
            }
        }

        // Activity FIT file ACK Route
        private async Task<KeyValuePair<string, RestResponse>> AckActivityFitFileAsync(Uri location, int delay, string filePath)
        {
            // Returns the first response that is not 202 Accepted, paired with the caller's key,
            // and Upload judges success from its status. A null response means no location,
            // exhausted retries or an exception.
            var delayTime = AckFitFileDelay;

            if (location == null)
            {
                return new KeyValuePair<string, RestResponse>(filePath, null);
            }
            if (delay > 0)
            {
                // We get a value from response header of location-in-milliseconds, if so, use it.
                delayTime = delay;
            }

            const int finalWaitTime = 30000;     // 30 seconds in this implementation.
            // The poll count is fixed here from the starting delay and is not recomputed when a
            // header changes the delay; for example, 30 polls at 1000 ms become 30 polls at 5000
            // ms after a header of 5000.
            var numTries = (int)Math.Ceiling(Convert.ToDouble(finalWaitTime) / (delayTime));
            var connectAuthRestClient = _syncUploadService.Value.GetSyncRestClient();

            try
            {
                for (var i = numTries; i > 0; --i)
                {
                    await Task.Delay(delayTime);

                    var request = new RestRequest(location, Method.Get);
                    var response = await connectAuthRestClient.ExecuteAsync(request);

                    if (response.StatusCode == HttpStatusCode.Accepted)
                    {
                        // While the status is still Accepted, a location-in-milliseconds header
                        // holding an integer sets the wait before the next poll.
                        var timeHeader = response.Headers.FirstOrDefault(h => h.Name == "location-in-milliseconds");
                        if (timeHeader is not null)
                        {
                            if (int.TryParse(timeHeader.Value?.ToString(), out int val))
                            {
                                delayTime = val;
                            }
                        }
                    }
                    else
                    {
                        // Any other status, 201 Created included, ends the polling.
                        return new KeyValuePair<string, RestResponse>(filePath, response);
                    }
                }

                Logger.Info("Activty Ack ran out of retries.");
                return new KeyValuePair<string, RestResponse>(filePath, null);
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Exception while getting Activity Ack.");
                return new KeyValuePair<string, RestResponse>(filePath, null);
            }

        }
        
        /// <summary>
        /// Lists files on internal storage and, when the SD directory exists, on the SD card, for
        /// the given path or the null default; enumeration failures are logged and rethrown, so
        /// they end the operation.
        /// </summary>
        private async Task<DeviceFileList> EnumerateDeviceFileLists(IDevice device, string path = null)
        {
            var result = new DeviceFileList();

            try
            {
                result.InternalFileList =
                    (await _deviceIo.EnumerateFilesAsync(StorageLocation.Internal, device.MountPoint,
                        path, true)).ToList();
                // Without the SD directory, the SD list stays the empty list from the initializer.
                if (await _deviceIo.DirectoryExistsAsync(StorageLocation.Sd, device.MountPoint, path))
                {
                    result.SdCardFileList =
                        (await _deviceIo.EnumerateFilesAsync(StorageLocation.Sd, device.MountPoint,
                            path, true)).ToList();
                }
            }
            catch (IOException ex)
            {
                Logger.Error(ex, "Could not upload files. Failed to enumerate files. Path: " + path);
                throw;
            }
            catch (UnauthorizedAccessException uae)
            {
                Logger.Error(uae, "Could not upload files. Failed to enumerate files. Path: " + path);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Runs on the thread pool and walks every file found on the device, deleting those that
        /// are both allowed and known to be uploaded; returns the type and cache name of each file
        /// it deleted.
        /// </summary>
        private Task<List<KeyValuePair<FitDataType, string>>> DeleteCompletedFilesOnDeviceAsync(
            List<SyncUploadFile> filesToDelete,
            IDevice device)
        {
            return Task.Run(async () =>
                {
                    var deletedFilesIds = new List<KeyValuePair<FitDataType, string>>();
                    foreach (var file in filesToDelete)
                    {
                        // A null device data type counts as not permitting deletion.
                        var deviceDataTypeDeletePermitted =
                            file.DeviceDataType is not null && file.DeviceDataType.CanDelete();
                        // Deletion is allowed by the device, by an explicit true flag, by the
                        // type's CanDelete when the flag is null, or by the upload data type's
                        // ShouldDelete; a false flag still deletes when the device requires
                        // explicit deletion.
                        if (device.RequiresExplicitFileDelete ||
                            _deleteAfterSync == true ||
                            (_deleteAfterSync == null && deviceDataTypeDeletePermitted) ||
                            file.DataType.ShouldDelete)
                        {
                            // A type with no records leaves fitRecords null, and then only
                            // _uploadedFiles can allow the delete.
                            _uploadRecords.TryGetValue(file.FitDataType, out var fitRecords);
                            
                            string fileCacheName;
                            if (file.FitDataType == FitDataType.Courses)
                            {
                                // As we don't fetch the files from the device (EnumerateDeviceFileLists),
                                // we don't have access to the filename there (GetFileCacheName) which is why
                                // we're using the UniqueId here directly instead.
                                fileCacheName = file.UniqueId;
                            }
                            else
                            {
                                fileCacheName = await GetFileCacheName(device, file.DevicePath);
                            }

                            // A file is deleted only if its cache name is in the saved records or
                            // it was finished in this run; a file whose upload failed stays on the
                            // device.
                            if ((fitRecords?.Contains(fileCacheName) == true) || _uploadedFiles.Contains(file.UniqueId))
                            {
                                try
                                {
                                    _deviceIo.DeleteFileInternal(device.MountPoint, file.DevicePath);
                                    // The cache name is returned so that UpdateUploadRecords
                                    // removes exactly the record entry that allowed this delete.
                                    deletedFilesIds.Add(new KeyValuePair<FitDataType, string>(file.FitDataType, fileCacheName));
                                    Logger.Info($"Deleted File #{Path.GetFileName(file.DevicePath)} ({fileCacheName})");
                                }
                                catch (IOException ex)
                                {
                                    // Stop deleting - we don't want to delete new files that were added after the start of the operation
                                    Logger.Warn(ex, "Error deleting " + file.DevicePath + " from device.");
                                    break;
                                }
                            }
                        }
                    }

                    return deletedFilesIds;
                }
            );
        }

        /// <summary>
        /// Gives the name a device file is cached under. For AntFS it is creation ticks followed by
        /// file number: ticks 638000000000000000 and file number 12 give 63800000000000000012, and
        /// a missing date leaves only the number. Unreadable or non-ANT attributes give null; other
        /// mounts use the last path segment.
        /// </summary>
        private async Task<string> GetFileCacheName(IDevice device, string path)
        {
            switch (device.MountPoint.MountType)
            {
                case MountType.AntFS:
                {
                    switch (await GetFileAttributes(device, path, StorageLocation.Internal))
                    {
                        // If Ant device, match the FIT-compliant filenames
                        case AntDeviceFileInfo d:
                        {
                            return $"{d.CreationDate?.Ticks.ToString()}{d.FileNumber}";
                        }
                    }

                    return null;
                }
                default:
                {
                    // Splitting on PathUtil.Delimiter with empty entries removed means a trailing
                    // delimiter does not yield an empty name.
                    var parts = path.Split(new[] { PathUtil.Delimiter }, StringSplitOptions.RemoveEmptyEntries);
                    return Path.GetFileName(parts.Last());
                }
            }
        }

        /// <summary>
        /// Only IOException is turned into a logged null result; other exceptions reach the caller.
        /// </summary>
        private async Task<DeviceFileInfo> GetFileAttributes(IDevice device, string path, StorageLocation storageLocation)
        {
            try
            {
                return await _deviceIo.GetFileAttributes(storageLocation, device.MountPoint, path);
            }
            catch (IOException ex)
            {
                Logger.Error(ex,
                    $"Failed to read file attributes for file {path}.");
                return null;
            }
        }

        /// <summary>
        /// Returns the exception that Upload keeps and throws after its loop, or null when the
        /// request asked to suppress it; Token.ClientId is converted to an unsigned 32-bit id for
        /// the exception.
        /// </summary>
        private ActiveTrackerConflictException GetActiveTrackerFault(SyncUploadFile file)
        {
            if (_suppressActiveTrackerError)
            {
                var devicePath = file.DevicePath;
                Logger.Info($"Suppressing active tracker fault for file {devicePath} on device {Token.ClientId}.");
                return null;
            }

            return new ActiveTrackerConflictException(System.Convert.ToUInt32(Token.ClientId));
        }

        /// <summary>
        /// Any failure reads as false, which makes Upload skip waiting for the last file's
        /// acknowledgement.
        /// </summary>
        private async Task<bool> GetDeviceTrueUpStatusAsync()
        {
            try
            {
                return await _connectDeviceService.GetDeviceTrueUpStatusAsync();
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Failed to get user's true up status");
                return false;
            }
        }

        // Save uploaded FIT files to a known location,
        // separate for each device (unit id)
        private void ArchiveFile(SyncUploadFile file)
        {
            // The archive root is a per-device folder under the common application data folder,
            // named model, hyphen, unit id; for example, model X and unit 42 give X-42.
            var commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var workingDir = Path.Combine(commonAppData, "Dorleren");
            var unitId = new StringBuilder(Device.Model);
            unitId.Append("-");
            unitId.Append(Device.UnitID.ToString(CultureInfo.InvariantCulture));

            var archivedDeviceUploadsPath = PathUtil.SafeCombine(workingDir, "DorlerenConnect", unitId.ToString());

            if(file.ComputerPath == null)
            {
                Logger.Warn("Unable to archive sync file as its cache path is null.");
                return;
            }

            // The sync root is cut from the cache path at its first occurrence, so the type
            // subfolder and cache name are kept beneath the archive folder; a path without it is
            // combined whole.
            var archiveRoot = _syncPath;
            var removeIndex = file.ComputerPath.IndexOf(archiveRoot, StringComparison.Ordinal);
            var path = removeIndex < 0 ? file.ComputerPath : file.ComputerPath.Remove(removeIndex, archiveRoot.Length);
            var archivedDevicePath = PathUtil.SafeCombine(archivedDeviceUploadsPath, path);

            // AntFS cache names, built from ticks and file number, have no extension, so they are
            // archived with .fit.
            if ( string.IsNullOrWhiteSpace(Path.GetExtension(archivedDevicePath)) )
            {
                // Get the .fit because we removed the extension
                archivedDevicePath = Path.ChangeExtension(archivedDevicePath, ".fit");
            }

            try
            {
                var dirName = Path.GetDirectoryName(archivedDevicePath);
                if (dirName != null)
                {
                    Directory.CreateDirectory(dirName);
                    // An existing archive copy is overwritten; any error only logs a warning, so
                    // archiving never stops the upload.
                    File.Copy(file.ComputerPath, archivedDevicePath, true);
                }
                else
                {
                    Logger.Warn($"Unable to get directory name for {archivedDevicePath}.");
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, $"Error archiving {file.ComputerPath} to {archivedDevicePath}.");
            }
        }

        private void TrackPass(OperationToken token, IDevice device)
        {
            // Analytics details are attached only for ANT and Dorleren mode devices.
            if (device.IsAnt() || device.IsRenbeDex())
            {
                _telemetry?.TrackOperation(token, OperationState.Succeeded, device, _analyticsData);
            }
            else
            {
                _telemetry?.TrackOperation(token, OperationState.Succeeded, device);
            }
        }
        
        /// <summary>
        /// Cancellation through this operation's own token is reported as Cancelled rather than as
        /// a failure; a cancellation from any other token counts as a failure.
        /// </summary>
        private void TrackFail(OperationToken token, Exception exception, IDevice device, CancellationToken cancelToken)
        {
            if (exception is OperationCanceledException operationCanceledException && operationCanceledException.CancellationToken == cancelToken)
            {
                // The intent here is that if the operation was running and the telemetry cancel token
                // signalled this operation to cancel. Do not capture that as an actual exception.
                _telemetry?.TrackOperation(token, OperationState.Cancelled, device);
            }
            else
            {
                _telemetry?.TrackHandledException(exception, token, device);
                _telemetry?.TrackOperation(token, OperationState.Failed, device);
            }
        }

        /// <summary>
        /// One candidate file: where it is on the device, where its cache copy lives, its type
        /// information, and the values later steps compare, such as the previous MD5, the unique id
        /// and the size.
        /// </summary>
        private class SyncUploadFile
        {
            public UploadSettingsDataType DataType { get; }
            public string DevicePath { get; }
            public StorageLocation StorageLocation { get; }
            public string ComputerPath { get; }
            /// <summary>
            /// The only settable member; CheckForMatches fills it from the parsed activity.
            /// </summary>
            public string StartTime { get; set; }
            public string OldMd5 { get; }
            /// <summary>
            /// Cache name for device files and file name for pending cache files; used as the key
            /// in the upload records and in _uploadedFiles.
            /// </summary>
            public string UniqueId { get; }
            /// <summary>
            /// Byte size read from the device; 0 for pending files, which adds nothing to progress.
            /// </summary>
            public long Size { get; }
            public FitDataType FitDataType { get; }
            public DeviceDataType DeviceDataType { get; }

            public SyncUploadFile(
                UploadSettingsDataType dataType,
                string devicePath,
                StorageLocation storageLocation,
                string computerPath,
                string startTime,
                string oldMd5,
                string uniqueId,
                long size,
                FitDataType fitDataType,
                DeviceDataType deviceDataType)
            {
                DataType = dataType;
                DevicePath = devicePath;
                StorageLocation = storageLocation;
                ComputerPath = computerPath;
                StartTime = startTime;
                OldMd5 = oldMd5;
                UniqueId = uniqueId;
                Size = size;
                FitDataType = fitDataType;
                DeviceDataType = deviceDataType;
            }
        }

        /// <summary>
        /// Both lists start empty, so a listing without SD storage still yields an empty, non-null
        /// SD list.
        /// </summary>
        private class DeviceFileList
        {
            public IList<string> InternalFileList { get; set; } = new List<string>();
            public IList<string> SdCardFileList { get; set; } = new List<string>();
        }
    }
}
