/*
 * Downloads pending items from the Connect sync queue and writes them to the connected device,
 * then records the completed updates and acknowledges the delivered messages. RunAsync first
 * queues any requested Connect IQ apps and starts waiting for the device resource. It then fetches
 * the queue and downloads every item concurrently while that wait is still in progress. The files
 * are cached to disk, the IQ apps are trimmed to what fits, direct local items are added, and
 * everything is transferred. The installed-app list and the completed-updates store are then
 * rewritten, and the resource is released before temp cleanup and acks. Every stage adds to one
 * shared failure list, which decides what is acked and whether the operation ends by throwing
 * SyncDownloadException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Operation.ConnectIq;
using Dorleren.Omt.Service.Operation.ConnnectIq;
using Dorleren.Omt.Service.Sync;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Connect;
using Dorleren.Omt.Service.Update.ConnectIq;
using Dorleren.Omt.Util.IO;
using Dorleren.Omt.Util.Progress;
using NLog;
using RestSharp;
using DeviceXmlUtil;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Service.ConnectIq;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Shared.Analytics;
using Dorleren.Omt.Service.Shared.Net;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Service.Utility;
using Networking.Connect;
using Networking.ITServices;
using Networking.ITServices.Dto.ConnectIq;
using Networking.SyncServices;
using IDeviceService = Dorleren.Omt.Service.Device.IDeviceService;

namespace Dorleren.Omt.Service.Operation.Sync.Download
{
    /// <summary>
    /// Download items from connect to device (sync down)
    /// </summary>
    public class SyncDownloadOperation : OperationBase<int>
    {
        /// <summary>
        /// Message id given to direct sync items, which have no Connect queue message;
        /// AckDownloadsAsync skips this value.
        /// </summary>
        private const Int32 InvalidMessageID = -1;

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly IDeviceIO m_deviceIo;
        private readonly IDeviceService m_deviceService;
        private readonly IUpdateService m_updateService;
        private readonly String m_syncPath;
        private readonly IDevice m_device;
        private readonly IAppServices _appServices;
        private readonly ITelemetryClient _telemetry;
        /// <summary>
        /// Keyed summary strings (queued data types, downloaded data types, file count), sent with
        /// the operation telemetry for Ant and RenbeDex devices.
        /// </summary>
        private Dictionary<String, String> _analyticsData = new Dictionary<string, string>();

        /// <summary>
        /// Direct syncs split by IsRemoteFileSync: remote ones are downloaded like queue items,
        /// local ones are already on disk and are only transferred.
        /// </summary>
        private readonly IEnumerable<DirectSyncDownload> m_directRemoteSyncs;
        private readonly IEnumerable<DirectSyncDownload> m_directLocalSyncs;
        private readonly IProgress<Double> m_progress;
        private readonly IEnumerable<IIqItem> m_connectIqItems;
        private readonly Lazy<Networking.Connect.IDeviceService> _connectDeviceService;
        private readonly Lazy<ISyncDownloadService> _syncDownloadService;
        /// <summary>
        /// Set by FilterDownloadFilesForItemsThatFitAsync when some IQ app is left out for lack of
        /// slots or space; thrown at the end of RunAsync only if no download failure was thrown
        /// first.
        /// </summary>
        private IqInstallException m_iqInstallException;
        /// <summary>
        /// Failures collected from every stage (protected apps, HTTP errors, unsupported apps,
        /// missing device paths, transfer errors). Files listed here are not acked and are reported
        /// in SyncDownloadException.
        /// </summary>
        private List<KeyValuePair<SyncFile, DownloadError>> m_failedDownloadFiles;

        /// <summary>
        /// Item-count progress expressed as a fraction: Completed is completed items divided by the
        /// total, for example 1 of 4 gives 0.25.
        /// </summary>
        private class ItemProgress : ITransferProgress
        {
            private Double m_completedItems;
            private readonly Double m_totalItems;

            public Double Completed { get; private set; }

            public Double Total
            {
                get { return 100; }
            }

            public Double Rate
            {
                get { return 0; }
            }

            public Units Units
            {
                get { return Units.Percentage; }
            }

            public ItemProgress(Int32 totalItems)
            {
                m_totalItems = totalItems;
            }

            public void IncrementItems()
            {
                m_completedItems = m_completedItems + 1;
                Completed = m_completedItems / m_totalItems;
            }
        }

        /// <summary>
        /// One item moving through the pipeline. Content holds the downloaded bytes until they are
        /// written to LocalPath and then becomes null. MessageId is the Connect message to ack, and
        /// DeviceFileName is the name part used to build the path on the device.
        /// </summary>
        private class SyncFile
        {
            public IUpdateKey UpdateKey { get; set; }
            public String DisplayName { get; set; }
            public String LocalPath { get; set; }
            public String DataTypeName { get; set; }
            public Int64 MessageId { get; set; }
            public String DeviceFileName { get; set; }
            public byte[] Content { get; set; }
            public Guid AppId { get; set; }
        }

        /// <summary>
        /// Copies the collaborators and normalizes the optional parts of the request. Null direct
        /// syncs, IQ items and progress become empty lists or a no-op Progress, so later code can
        /// enumerate them without null checks.
        /// </summary>
        public SyncDownloadOperation(IDeviceIO deviceIo, IDeviceService deviceService, IUpdateService updateService, ITelemetryClient telemetry, SyncDownloadOperationRequest request, Lazy<Networking.Connect.IDeviceService> connectDeviceService, IAppServices appServices, Lazy<ISyncDownloadService> syncDownloadService)
            : base(request.Device, deviceService, OperationType.SyncDownload, telemetry, false)
        {
            if (request == null)
            throw new ArgumentNullException(nameof(request));

            if (request.Device == null)
            throw new ArgumentException("device can't be null");

            m_deviceIo = deviceIo ?? throw new ArgumentNullException(nameof(deviceIo));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_updateService = updateService ?? throw new ArgumentNullException(nameof(updateService));
            // Downloaded files are cached under a per-device Sync folder below the device's
            // non-volatile data path.
            m_syncPath = Path.Combine(NonVol.GetDevicePath(request.Device.UnitID), "Sync");
            m_device = request.Device;
            _appServices = appServices;
            _syncDownloadService = syncDownloadService;
            _connectDeviceService = connectDeviceService;
            _telemetry = telemetry;

            var directSyncDownload = request.DirectSyncDownloads ?? new List<DirectSyncDownload>();
            // Where is lazy, so these two sequences re-filter the request list each time they are
            // enumerated.
            m_directRemoteSyncs = directSyncDownload.Where(x => x.IsRemoteFileSync());
            m_directLocalSyncs = directSyncDownload.Where(x => !x.IsRemoteFileSync());

            m_connectIqItems = request.IqItemsToInstall ?? new List<IIqItem>();

            m_progress = request.Progress ?? new Progress<Double>();
            m_failedDownloadFiles = new List<KeyValuePair<SyncFile, DownloadError>>();
        }

        /// <summary>
        /// Runs the whole download-transfer-ack pipeline and returns the number of files written to
        /// the device. It returns 0 when there was nothing to sync, and throws when any file failed
        /// or an IQ app did not fit.
        /// </summary>
        protected override async Task<Int32> RunAsync(CancellationToken cancelToken)
        {
            // IQ apps are pushed into the Connect queue first so that the queue fetched below
            // already contains them.
            await QueueIqItemsAsync();
            // The resource wait starts here but is awaited only after the downloads are started,
            // so network work overlaps the wait for the device.
            var resourceTask = WhenAcquiredAsync();
           
            var d = await m_updateService.GetConnectQueueAsync(m_device);
            d = RemoveAdjustmentFiles(d);
            _analyticsData["GetConnectQueueAsync"] = String.Join(", ", d.Queue.Select(i => i.DeviceDataType));

            // Each downloaded item counts twice, once for its download and once for its transfer
            // or ack. With 3 queue items and 1 remote direct sync, totalCount is 8, and finishing
            // all downloads reports 4/8 = 0.5.
            double totalCount = (d.Queue.Count + m_directRemoteSyncs.Count()) * 2;
            using (var progressAggregator = new ProgressAggregatorSum(i => m_progress.Report(i / totalCount)))
            {
                // Not awaited yet: the downloads continue while the device resource is acquired.
                var downloadTask = DownloadFilesAsync(d, progressAggregator);
                await resourceTask;

                var device = await GetDeviceAsync(cancelToken);
                if (device == null)
                {
                    throw new IOException(
                        "The device is not connected.  SyncDownloadOperation requires device connection");
                }

                var syncFiles = new List<SyncFile>();
                foreach (var file in await downloadTask)
                {
                    // A null Content comes from a 404 or 204 reply in DownloadFileAsync. The item
                    // is acked at once and is not transferred again.
                    if (file.Content == null)
                    {
                        //The file was already in the cache (content was saved and content is set to null).  We just need to ack the ones we already have in the cache
                        await AckDownloadsAsync(progressAggregator, file.MessageId);
                    }
                    else
                        syncFiles.Add(file);
                }
            
                _analyticsData["DownloadFilesAsync"] = String.Join(", ", syncFiles.Select(i => i.DataTypeName));

                // Nothing to write: before returning 0, any download failures (for example only
                // protected apps were queued) are still raised as an exception with the "at least
                // one downloaded" flag false.
                if (!syncFiles.Any() && !m_directLocalSyncs.Any())
                {
                    Logger.Info("No file to sync (download).");
                    if (m_failedDownloadFiles.Any())
                    {
                        throw new SyncDownloadException(m_failedDownloadFiles.Select(x => new KeyValuePair<string, DownloadError>(x.Key.DisplayName, x.Value)), false, m_failedDownloadFiles.Any( x => x.Value == DownloadError.ProtectedCiqApp));
                    }
                    m_progress.Report(1.0);
                    if(m_device.IsAnt() || m_device.IsRenbeDex())
                        _telemetry?.TrackOperation(Token, OperationState.Running, m_device, _analyticsData);
                    return 0;
                }
                // Must run before the filter and the transfer, because both read the files from
                // LocalPath.
                await CopyHttpContentToCacheAsync(syncFiles);
               
                if (device.XmlDevice.SupportsConnectIqApps())
                {
                    // The filtered list replaces syncFiles, so IQ apps that were dropped here are
                    // neither transferred nor acked and stay in the Connect queue.
                    syncFiles = await FilterDownloadFilesForItemsThatFitAsync(syncFiles, device, cancelToken);
                }
                if (m_directLocalSyncs.Any())
                {
                    syncFiles = AddDirectLocalSyncItems(syncFiles);
                }

                //Write the files to the device
                int fileDownloadCount = TransferFiles(syncFiles, device, progressAggregator);
                // Compared by reference against the failure list, so a file that failed during
                // transfer is excluded from the app update and the completed-updates store.
                var transferredFiles = syncFiles.Where(x => m_failedDownloadFiles.All(y => y.Key != x)).ToList();

                //Update connect iq app info
                if (transferredFiles.Any(x => x.DataTypeName.IsIqApp()))
                {
                    // This runs after the transfer, so the installed app list only holds apps
                    // whose files were written. Apps whose transfer failed are left out.
                    await UpdateInstalledIqAppsAsync(device, transferredFiles);
                }

                //Update the connect completed updates to device
                //Get current values
                GetDataStoreRequest req = new GetDataStoreRequest
                {
                    Device = device,
                    DataStoreId = "Dorleren.Omt.Service.Update.CompletedUpdates"
                };
                // The existing completed-updates store is read from the device so the new keys are
                // merged into it rather than replacing it.
                DataStore existingDataStore =
                    new DataStore((await m_deviceService.GetDataStoreAsync(req)).DataStore);

                // Only queue items carry an UpdateKey; direct sync items leave it null and are
                // skipped.
                List<IUpdateKey> updateKeys = transferredFiles.Where(x => x.UpdateKey != null).Select(x => x.UpdateKey).ToList();
                SetPerConnectionDataRequest pCDataRequest = new SetPerConnectionDataRequest() { Device = device, DataStore = DataStores.CreateCompletedUpdatesStore(existingDataStore, updateKeys) };
                await m_deviceService.SetPerConnectionDataAsync(pCDataRequest, "Dorleren.Omt.Service.Update.CompletedUpdates");

                ReleaseResource(); //release the resource so Connect can see the updated files.

                //Clean up
                CleanupTempFiles(syncFiles);

                //Ack
                var ackDownloadIdList = syncFiles.Where(x => m_failedDownloadFiles.All(y => x.MessageId != y.Key.MessageId)).Select(z => z.MessageId).ToArray();
                // Acks are matched by MessageId, so failed files stay in the Connect queue. Direct
                // items all share InvalidMessageID and are skipped inside AckDownloadsAsync
                // anyway. Passing null for the aggregator means these acks add no progress.
                await AckDownloadsAsync(null, ackDownloadIdList);

                if (m_failedDownloadFiles.Any())
                {
                    //We didn't download all the files we were expecting
                    var atLeastOneFileDownloaded = fileDownloadCount > 0;
                    // Thrown after the successful files were acked. The second argument tells
                    // callers whether anything reached the device, and the third flags a protected
                    // IQ app among the failures.
                    throw new SyncDownloadException(m_failedDownloadFiles.Select(x => new KeyValuePair<string, DownloadError>(x.Key.DisplayName, x.Value)), atLeastOneFileDownloaded, m_failedDownloadFiles.Any(x => x.Value == DownloadError.ProtectedCiqApp));
                }

                //If no exception was thrown thus far but app space is full all apps fit but the installed apps may still be bought or promotional
                if (m_iqInstallException != null)
                {
                    // Raised only when every download succeeded. It reports apps that were left
                    // out for lack of slots or space.
                    throw m_iqInstallException;
                }

                _analyticsData["fileDownloadCount"] = fileDownloadCount.ToString();

                if(m_device.IsAnt() || m_device.IsRenbeDex())
                    _telemetry?.TrackOperation(Token, OperationState.Running, m_device, _analyticsData);

                return fileDownloadCount;
            }
        }

        /// <summary>
        /// Asks Connect to queue each requested IQ app at its latest internal version. Any result
        /// whose Status is not 200 fails the whole operation before anything is downloaded; the
        /// exception is logged and rethrown.
        /// </summary>
        private async Task QueueIqItemsAsync()
        {
            if (!m_connectIqItems.Any())
                return;

            var appsToInstall = m_connectIqItems.Select(i => new IqAppRequest(i.AppId, i.LatestInternalVersionNumber)).ToArray();
            try
            {
                // Only the first non-200 result is reported in the exception message.
                var failure = (await _appServices.InstallAppsAsync(appsToInstall)).FirstOrDefault(x => x.Status != 200);
                if (failure != null)
                {
                    throw new HttpRequestException($"Connect Iq item failed to install to the queue Code:{failure.Status}");
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "Unable to install connect iq items.");
                throw;
            }
        }

        /// <summary>
        /// Starts one download task per Connect queue item and per remote direct sync, all running
        /// concurrently, and returns the files that did not fail. A failed download yields null and
        /// is filtered out; its reason is already recorded in m_failedDownloadFiles.
        /// </summary>
        private async Task<IEnumerable<SyncFile>> DownloadFilesAsync(ConnectQueueResponse queueResponse, ProgressAggregatorSum progressAggregator)
        {
            var queueList = queueResponse.Queue;
            var downloadTasks = new List<Task<SyncFile>>();

            // Create the sync directory to store downloaded files
            if (!Directory.Exists(m_syncPath))
                Directory.CreateDirectory(m_syncPath);

            // Download items from connect
            foreach (var fileMessage in queueList)
            {
                // Temp files go to Sync/Download/<data type>/<random name>, so parallel downloads
                // never share a path.
                var tempFile = PathUtil.SafeCombine(PathUtil.SafeCombine(m_syncPath, "Download", fileMessage.DeviceDataType), Path.GetRandomFileName());
                Uri messageUri;
                if (fileMessage.IsUrlAbsolute)
                {
                    // Absolute message URLs are used as given; relative ones are resolved against
                    // the configured sync base URL.
                    messageUri = new Uri(fileMessage.MessageUrl);
                }
                else
                {
                    messageUri = new Uri(new Uri(Shared.Overrides.SyncBaseUrl), fileMessage.MessageUrl);
                }

                // For IQ apps the AppId is parsed from the queue item's IqAppId string. The Guid
                // constructor throws on a malformed value, which would fault RunAsync.
                var file = new SyncFile
                {
                    UpdateKey = fileMessage.UpdateKey,
                    DisplayName = fileMessage.DisplayName,
                    LocalPath = tempFile,
                    DataTypeName = fileMessage.DeviceDataType,
                    MessageId = fileMessage.MessageId,
                    DeviceFileName = GetDeviceFileName(fileMessage),
                    AppId = fileMessage.DeviceDataType.IsIqApp() ? new Guid(fileMessage.IqAppId) : Guid.Empty
                };

                // Protected IQ apps are written only when the device mount type is Device.
                // Otherwise they are recorded as ProtectedCiqApp failures and never downloaded.
                if (fileMessage.IsProtectedApp && m_device.MountPoint.MountType != MountType.Device)
                {
                    m_failedDownloadFiles.Add(new KeyValuePair<SyncFile, DownloadError>(file, DownloadError.ProtectedCiqApp));

                    //remove it from the download queue
                    try
                    {
                        using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(m_device.DeviceXml)))
                        {
                            DeviceXmlUtil.Serializer.Deserialize(ms);
                            // Taken out of the Connect queue so it is not offered again. A failure
                            // here is only logged and the item stays recorded as failed.
                            await _connectDeviceService.Value.RemoveAppFromConnectQueue(fileMessage.MessageId);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e,
                            $"Failed to remove App Named: {fileMessage.DisplayName} with message Id: {fileMessage.MessageId} from ConnectQueue");

                    }

                    continue;
                }

                // Add the message and download task to the list of tasks
                downloadTasks.Add(DownloadFileAsync(messageUri, file, progressAggregator.GetInstance()));
            }

            // Download direct sync items from connect
            foreach (var fileMessage in this.m_directRemoteSyncs)
            {
                var tempFile = PathUtil.SafeCombine(PathUtil.SafeCombine(this.m_syncPath, "Download", fileMessage.DataTypeName), Path.GetRandomFileName());
                var messageUri = new Uri(new Uri(Shared.Overrides.SyncBaseUrl), fileMessage.ConnectRelativePath);

                // Direct remote items get no UpdateKey or DisplayName, InvalidMessageID so they
                // are never acked, and a fresh GUID as device file name.
                var syncFile = new SyncFile
                {
                    LocalPath = tempFile,
                    DataTypeName = fileMessage.DataTypeName,
                    MessageId = InvalidMessageID,
                    DeviceFileName = (Guid.NewGuid()).ToString()
                };

                // Add the message and download task to the list of tasks
                downloadTasks.Add(DownloadFileAsync(messageUri, syncFile, progressAggregator.GetInstance()));
            }

            // Task.WhenAll waits for all downloads. Failures cannot fault it because
            // DownloadFileAsync catches its own exceptions and returns null.
            return (await Task.WhenAll(downloadTasks)).Where(i => i != null);
        }

       /// <summary>
       /// Writes each downloaded payload to its LocalPath, creating the folder first, then clears
       /// Content so the bytes are no longer held in memory. Files are written one at a time. A
       /// path without a directory part raises DirectoryNotFoundException.
       /// </summary>
       private async Task CopyHttpContentToCacheAsync(IEnumerable<SyncFile> files)
        {
            foreach (var file in files)
            {
                var path = Path.GetDirectoryName(file.LocalPath);

                if (string.IsNullOrWhiteSpace(path))
                    throw new DirectoryNotFoundException(file.LocalPath);

                Directory.CreateDirectory(path);

                File.WriteAllBytes(file.LocalPath, file.Content);
                file.Content = null;
            }
        }

        /// <summary>
        /// Fetches one URI into file.Content and returns the file, or returns null after recording
        /// a NotCompatible failure. Progress gets exactly one report of 1 in every case, through
        /// the finally block.
        /// </summary>
        private async Task<SyncFile> DownloadFileAsync(Uri uri, SyncFile file, IProgress<Int64> progress)
        {
            Logger.Info($"Downloading file from {uri} to {file.LocalPath}");

            try
            {
                var response = await _syncDownloadService.Value.DownloadFileAsync(uri);
                {
                    // Runs before the status checks, so its outcome takes precedence over the
                    // 404/204 and non-2xx handling below.
                    response.EnsureAuthorized();
                    // 404 and 204 return the file with Content still null, which RunAsync reads as
                    // "already cached" and acks without transferring.
                    if (response.StatusCode == System.Net.HttpStatusCode.NotFound ||
                        response.StatusCode == System.Net.HttpStatusCode.NoContent)
                    {
                        //If the file existed for connect iq complications return null, but we already have the fine so return the local file.
                        return file;
                    }

                    var statusCode = (int)response.StatusCode;
                    // Any status outside 200-299 that reaches here, for example 500, is recorded
                    // as NotCompatible rather than thrown.
                    if (statusCode < 200 || statusCode > 299)
                    {
                        m_failedDownloadFiles.Add(new KeyValuePair<SyncFile, DownloadError>(file, DownloadError.NotCompatible));
                        return null;
                    }

                    response.ThrowIfError();

                    file.Content = response.RawBytes;

                    return file;
                }
            }
            catch (Exception e)
            {
                // Any exception, including one from the authorization or error checks, ends in a
                // NotCompatible failure instead of failing the other downloads.
                m_failedDownloadFiles.Add(new KeyValuePair<SyncFile, DownloadError>(file, DownloadError.NotCompatible));
                Logger.Error(e, $"Unable to download file from connect: {uri}");
                return null;
            }
            finally
            {
                progress.Report(1);
            }
        }

        /// <summary>
        /// This method trims out any downloaded files and returns the files that we should actually load onto the device.
        /// 
        /// For many items not Connect Iq it includes all the downloaded files.
        /// For connect Iq Items it filters out the file list to what actually fits on the device based on the case
        /// A) If it's a new Connect Iq Item or an updated Connect Iq Item
        /// B) If it doesn't fit on the device
        /// C) If the app space is full
        /// </summary>
        /// <param name="downloadFiles"></param>
        /// <param name="device"></param>
        /// <returns></returns>
        private async Task<List<SyncFile>> FilterDownloadFilesForItemsThatFitAsync(List<SyncFile> downloadFiles, IDevice device, CancellationToken ct)
        {
            //Get the response.
            if (!device.XmlDevice.SupportsConnectIqApps() || !downloadFiles.Any(x => x.DataTypeName.IsIqApp()))
            {
                // Nothing to trim when the device has no IQ support or no IQ app was downloaded.
                return downloadFiles;
            }
            var req = new GetInstalledIqItemsRequest() { Device = device };
            // Both nested operations used here are started and then marked as acquired straight
            // away, while this operation still holds the device.
            var op = new GetInstalledIqItemsOperation(m_deviceIo, m_deviceService, req);
            var task = op.StartAsync(ct);
            op.ResourceAcquired();
            var installedAppsResponse = await task;
            // The space budget is the device's IQ app space minus the on-device sizes of installed
            // store apps whose files exist, capped by free internal space. For example, app space
            // 5000 with installed files of 1200 and 800 gives 3000; with 2500 free internal bytes
            // the budget is 2500.
            var deviceXml = DeviceXmlUtil.Serializer.Deserialize(device.DeviceXml);

            // Determine available app space.
            long availableAppSpace = (deviceXml.Extensions.IQAppExt?.AppSpace ?? 0) - installedAppsResponse.StoreApps.Select(app => GetDeviceFilePath(device, new SyncFile { DataTypeName = app.AppType.GetDataTypeName(), DeviceFileName = app.FileName })).Where(path => !string.IsNullOrWhiteSpace(path) && m_deviceIo.FileExistsInternal(device.MountPoint, path)).Select(path => m_deviceIo.FileSizeInternal(device.MountPoint, path)).Sum();

            // Determine NAND available space.
            long availableNandSpace = m_deviceIo.FreeInternalSpace(device.MountPoint);

            // Determine available space for IQ apps.
            long maxApaceAvailable = Math.Min(availableAppSpace, availableNandSpace);

            // Determine remaining app count.
            int maxAppsToLoad = installedAppsResponse.StoreApps.Count;

            // Non-IQ files always pass through; IQ files are added below only if they fit.
            List<SyncFile> newDownloadFiles = downloadFiles.Where(x => !x.DataTypeName.IsIqApp()).ToList();

            int appCount = 0;
            long appsSize = 0;
            bool fullSpaceForAtLeastOneApp = false;
            bool fullAppsForAtLeastOneApp = false;
            var appList = new List<string>();
            bool isNewApp = false;

            // IQ apps whose data type the device does not list are recorded as NotCompatible and
            // are not carried into the returned list.
            m_failedDownloadFiles.AddRange(downloadFiles.Where(x => x.DataTypeName.IsIqApp() && !device.DataTypes.Contains(x.DataTypeName)).Select(x => new KeyValuePair<SyncFile, DownloadError>(x,DownloadError.NotCompatible)));

            foreach (var file in downloadFiles.Where(x => x.DataTypeName.IsIqApp() && device.DataTypes.Contains(x.DataTypeName)))
            {
                // Slot check, applied only to apps not already installed. With MaxApps 16 and 15
                // installed, the first new app passes (16 <= 15 is false) and the second is
                // refused (16 <= 16). Updates of installed apps skip this check.
                if ((deviceXml.Extensions.IQAppExt?.MaxApps ?? 0) <= maxAppsToLoad + appCount && installedAppsResponse.StoreApps.All(x => x.AppId != file.AppId))
                {
                    fullAppsForAtLeastOneApp = true;
                    isNewApp = installedAppsResponse.StoreApps.Any(x => x.AppId == file.AppId);
                    appList.Add(file.DisplayName);
                    continue;
                }

                // The size is read from the cached temp file, so CopyHttpContentToCacheAsync must
                // have run first.
                var fileInfo = new FileInfo(file.LocalPath);
                var size = fileInfo.Length;

                //Verify the app fits in app space
                if (appsSize + size >= maxApaceAvailable)
                {
                    fullSpaceForAtLeastOneApp = true;
                    isNewApp = installedAppsResponse.StoreApps.Any(x => x.AppId == file.AppId);
                    appList.Add(file.DisplayName);
                    //Don't break because just because it doesn't fit doesn't mean the other files won't fit
                    continue;
                }

                // Only accepted apps add to the running size and count used by the two checks
                // above.
                appsSize += size;
                appCount += 1;
                newDownloadFiles.Add(file);
            }

            if (fullSpaceForAtLeastOneApp || fullAppsForAtLeastOneApp)
            {
                // If both kinds of refusal happened, the reason reported is Slots.
                var reason = fullAppsForAtLeastOneApp ? IqInstallException.FailureReason.Slots : IqInstallException.FailureReason.Space;

                m_iqInstallException = new IqInstallException(reason, appList, isNewApp);
            }
            return newDownloadFiles;
        }

        /// <summary>
        /// Appends the direct local files as SyncFile items that point at their existing paths,
        /// with InvalidMessageID so they are never acked.
        /// </summary>
        private List<SyncFile> AddDirectLocalSyncItems(IEnumerable<SyncFile> syncFiles)
        {
            var files = syncFiles.ToList();
            files.AddRange(m_directLocalSyncs.Select(x => new SyncFile { DataTypeName = x.DataTypeName, LocalPath = x.LocalFilePath, MessageId = InvalidMessageID }));
            return files;
        }

        /// <summary>
        /// Transfers the files to the device and returns a count of the device files that were created.
        /// </summary>
        /// <param name="downloadFiles"></param>
        /// <param name="device"></param>
        /// <param name="progressAggregator"></param>
        /// <returns></returns>
        private Int32 TransferFiles(IEnumerable<SyncFile> downloadFiles, IDevice device, ProgressAggregatorSum progressAggregator)
        {
            // Builds every transfer object in a first pass, skipping files with no device path,
            // then transfers them in a second pass.
            var transferredFileCount = 0;
            var calculatedDownloadSize = 0L;
            // Keyed by SyncFile reference; SyncFile does not override equality, so two distinct
            // items never collide.
            var transferObjectSyncFileDict = new Dictionary<SyncFile, TransferObject>();
            var fileIdParser = new FileIdParser();
            foreach (var file in downloadFiles)
            {
                var diskFile = GetDeviceFilePath(device, file);
                // GetDeviceFilePath returns null when the device has no usable data type entry for
                // this file.
                if (string.IsNullOrWhiteSpace(diskFile))
                {
                    m_failedDownloadFiles.Add(new KeyValuePair<SyncFile, DownloadError>(file, DownloadError.NotCompatible));

                    Logger.Warn("Invalid device file name. Skipping file with null name.");
                    continue;
                }

                // Parsing here only serves to log the Connect file id; the outcome does not affect
                // the transfer.
                if (fileIdParser.ParseFitFile(file.LocalPath))
                {
                    Logger.Info("Downloaded file with Connect fit_file_id: " + fileIdParser.ConnectFileId);
                }

                Logger.Info("File to transfer " + file.LocalPath + " -> " + diskFile + " (dataType " + file.DataTypeName + ")");

                // Create new transfer object.
                var transferObject = TransferObject.CreateFileTransferObject(file.LocalPath, diskFile, StorageLocation.Internal, TransferObject.TransferDirection.ToDevice);
                calculatedDownloadSize += (transferObject.Type == TransferObject.SourceType.File) ? new FileInfo(transferObject.ComputerPath).Length : transferObject.SourceData.Length;

                transferObjectSyncFileDict.Add(file, transferObject);
            }

            foreach (var dictKvp in transferObjectSyncFileDict)
            {
                try
                {
                    // Only IOException is treated as a per-file failure. Any other exception
                    // escapes and ends the operation.
                    m_deviceIo.TransferFile(device.MountPoint, dictKvp.Value, null);
                }
                catch (IOException e)
                {
                    Logger.Error(e, "Error copying file to device.");
                    m_failedDownloadFiles.Add(new KeyValuePair<SyncFile, DownloadError>(dictKvp.Key, DownloadError.TransferError));
                    continue;
                }
                finally
                {
                    // Runs for every attempted transfer, whether it succeeded or not, adding one
                    // progress unit.
                    progressAggregator.GetInstance().Report(1);
                }

                transferredFileCount++;
            }

            return transferredFileCount;
        }

        /// <summary>
        /// Builds the name part of the device file path. Non-IQ items get a full 36-character GUID.
        /// IQ apps get the first 8 hex digits of a GUID in upper case, for example "3F2504E0".
        /// </summary>
        private String GetDeviceFileName(IConnectQueueItem message)
        {
            /*
             * This is not how connect decides what the device file name should be, but it does return a unique name each time.
             */
            if (!message.DeviceDataType.IsIqApp())
                return (Guid.NewGuid()).ToString();

            // Unique per call, so the same app downloaded twice gets a different device file name
            // each time.
            return Guid.NewGuid().ToString("N").ToUpper().Substring(0, 8);
        }

        /// <summary>
        /// Determines the device file path for the given sync file
        /// </summary>
        /// <param name="device"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        private String GetDeviceFilePath(IDevice device, SyncFile file)
        {
            // Returns the on-device path for a file, or null when the device has no data type
            // entry for it.
            DeviceDataType deviceDataType = null;
            // The device data type key is matched case-insensitively; the FIT table is matched on
            // exact FIT or TCX name.
            var matchingDataTypes =
                device.DataTypes.FirstOrDefault(x => x.Key.Equals(file.DataTypeName, StringComparison.InvariantCultureIgnoreCase));
            var fitDataTypeEntry = Constants.FitDataTypes.Values.FirstOrDefault(x => x.FitName == file.DataTypeName || x.TcxName == file.DataTypeName);

            if (matchingDataTypes != null)
            {
                // Of the matching entries, the first one with the OutputFromUnit direction bit set
                // and a non-null FilePath is used.
                deviceDataType = matchingDataTypes.FirstOrDefault(x => (x.TransferDirection & TransferDirectionType.OutputFromUnit) != TransferDirectionType.Unknown && x.FilePath != null);
            }

            if (deviceDataType == null)
            {
                Logger.Warn("Unsupported content type: " + file.DataTypeName);
                return null;
            }

            var filePath = deviceDataType.FilePath;
            var fileBase = deviceDataType.FileBase;
            var fileExtension = deviceDataType.FileExtension;

            String fileName;
            // Naming depends on the FIT type. With DeviceFileName "abc" and extension "fit": a
            // course gives "course_abc.fit", and the default case with FileBase "X" gives
            // "X_abc.fit".
            switch (fitDataTypeEntry?.FitType ?? FitDataType.Invalid)
            {
                case FitDataType.Courses:
                    fileName = $"course_{file.DeviceFileName}.{fileExtension}";
                    break;
                case FitDataType.Workouts:
                    fileName = $"workout_{file.DeviceFileName}.{fileExtension}";
                    break;
                case FitDataType.Goals:
                    fileName = $"goal_{file.DeviceFileName}.{fileExtension}";
                    break;
                case FitDataType.UserProfile:
                    // The user profile has a fixed name built from FileBase (or "UserProfile")
                    // without DeviceFileName, so each write overwrites the same file.
                    fileName = String.IsNullOrEmpty(fileBase) ? String.Format("UserProfile.{0}", fileExtension) : String.Format("{0}.{1}", fileBase, fileExtension);
                    break;
                default:
                    fileName = String.IsNullOrEmpty(fileBase) ? String.Format("{0}.{1}", file.DeviceFileName, fileExtension) : String.Format("{0}_{1}.{2}", fileBase, file.DeviceFileName, fileExtension);
                    break;
            }

            // Get the device file location.
            return Path.Combine(filePath, fileName);
        }

        /// <summary>
        /// Rewrites the device's installed IQ app list after a transfer. Each transferred app that
        /// appears in the Connect IQ catalog from _appServices gets a new IqStoreApp entry, and the
        /// full list is written back.
        /// </summary>
        private async Task UpdateInstalledIqAppsAsync(IDevice device, IEnumerable<SyncFile> files)
        {
            var apps = (await _appServices.GetConnectIqItemsAsync()).Select(i => i.AsConnectIqItem()).ToList();
            var req = new GetInstalledIqItemsRequest() { Device = device };
            var cts = new CancellationTokenSource();
            var op = new GetInstalledIqItemsOperation(m_deviceIo, m_deviceService, req);
            var task = op.StartAsync(cts.Token);
            op.ResourceAcquired();
            var installedAppsResponse = await task;

            List<IqStoreApp> storeApps = installedAppsResponse.StoreApps.ToList();
            List<IqPreloadedApp> preloadedApps = installedAppsResponse.PreloadedApps.ToList();
            List<Guid> orderedAppIds = installedAppsResponse.OrderedAppIds.ToList();
            List<IqStoreApp> updatedApps = new List<IqStoreApp>();

            foreach (var file in files.Where(x => x.DataTypeName.IsIqApp()))
            {
                // Apps missing from the Connect catalog are left out of the update.
                var app = apps.FirstOrDefault(x => x.AppId == file.AppId);

                if (app != null)
                {
                    var existingApp = storeApps.FirstOrDefault(x => x.AppId == file.AppId);

                    bool isDisabled = false;

                    // Datafields keep their current disabled flag; a newly installed datafield
                    // starts disabled. Other app types are always written enabled.
                    if (file.DataTypeName.GetAppType() == Networking.ITServices.Dto.ConnectIq.AppType.Datafield)
                    {
                        isDisabled = existingApp?.IsDisabled ?? true;
                    }
                                       
                    // The version and size come from the Connect catalog. The favorite flag is
                    // carried over from the existing entry (null for a new app).
                    var newApp = new IqStoreApp(file.AppId, file.DataTypeName.GetAppType(), file.DisplayName, file.DeviceFileName, isDisabled, app.LatestInternalVersionNumber, app.Size, existingApp?.IsFavorite);
                    updatedApps.Add(newApp);
                }
            }

            // Nothing matched the catalog, so the device list is not rewritten.
            if (!updatedApps.Any())
            {
                return;
            }

            //CIQ requires a particular ordering
            foreach (var updatedApp in updatedApps)
            {
                // An updated app replaces its old entry at the same index, so the existing order
                // is kept; new apps go to the end.
                var index = storeApps.FindIndex(x => x.AppId == updatedApp.AppId);
                if (index >= 0)
                {
                    storeApps.RemoveAt(index);
                    storeApps.Insert(index, updatedApp);
                }
                else
                {
                    storeApps.Add(updatedApp);
                }
            }

            // New app ids are appended to the ordered id list exactly once; ids already present
            // keep their position.
            orderedAppIds.AddRange(updatedApps.Where(x => orderedAppIds.All(y => y != x.AppId)).Select(app => app.AppId));

            var updateReq = new UpdateInstalledIqItemsRequest() { Device = device, StoreApps = storeApps, PreloadedApps = preloadedApps, OrderedAppIds = orderedAppIds };
            var updateOp = new UpdateInstalledIqItemsOperation(m_deviceIo, m_deviceService, updateReq);
            var updateTask = updateOp.StartAsync(cts.Token);
            updateOp.ResourceAcquired();
            await updateTask;
        }

        /// <summary>
        /// Deletes the cached temp files of the given items. IOExceptions are logged and ignored,
        /// so cleanup never fails the operation.
        /// </summary>
        private void CleanupTempFiles(IEnumerable<SyncFile> downloadFiles)
        {
            // Delete downloaded temp files
            foreach (var file in downloadFiles.Where(file => !String.IsNullOrWhiteSpace(file.LocalPath)))
            {
                try
                {
                    File.Delete(file.LocalPath);
                }
                catch (IOException e)
                {
                    Logger.Info(e, "Failed to clean up SyncDownloadOperation. Exception deleting file " + file.LocalPath + ".");
                }
            }
        }

        /// <summary>
        /// Acks each message id with Connect, skipping InvalidMessageID. A failed ack is logged as
        /// a warning and does not stop the rest. Each id, including skipped ones, reports one
        /// progress unit when an aggregator is given.
        /// </summary>
        private async Task AckDownloadsAsync(ProgressAggregatorSum progressAggregator, params Int64[] downloadFileIds)
        {
            // Remove the item from the connect queue only if we successfully downloaded and transferred the file to the device
            foreach (var fileMessageId in downloadFileIds)
            {
                try
                {
                    if (fileMessageId == InvalidMessageID)
                    {
                        continue; //InvalidMessageID are associated with direct sync local files, so there was no message to ack.
                    }

                    try
                    {
                        // removes the msg from the connect queue so that it is not downloaded by Dorleren Express
                        await _connectDeviceService.Value.AckDownloadAsync(fileMessageId);
                    }
                    catch (Exception e)
                    {
                        Logger.Warn(e, $"Failed to notify Connect that messageID {fileMessageId} was received by device");
                    }
                }
                finally
                {
                    progressAggregator?.GetInstance().Report(1);
                }
            }
        }

        /// <summary>
        /// Returns a copy of the queue without items whose data type is the Sports FIT name,
        /// keeping the timestamp and extension data. A null response or a null queue is returned
        /// unchanged.
        /// </summary>
        private static ConnectQueueResponse RemoveAdjustmentFiles(ConnectQueueResponse connectQueue)
        {
            if (connectQueue?.Queue == null)
                return connectQueue;

            return new ConnectQueueResponse(connectQueue.Queue.Where(q => q.DeviceDataType != Constants.FitDataTypes[FitDataType.Sports].FitName).ToList(), connectQueue.TimeStamp) { ExtensionData = connectQueue.ExtensionData };
        }
    }
}
