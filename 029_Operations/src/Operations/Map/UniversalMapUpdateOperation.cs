/*
 * Installs, moves, updates and removes universal map content on one connected device. It checks
 * host and device space, prunes the local download cache and removes files for uninstall requests.
 * A producer task then downloads each planned file and a consumer task writes it to the device,
 * with an AsyncCollection between them, and each map's content is activated last. Every step
 * records a per-map success or error in one shared FluentResults object under a lock, and a failed
 * step cancels that map's token source so its later steps are skipped. A disconnect message for
 * this device cancels the whole run, and Dispose removes that subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AnalyticsApi;
using DeviceManagement;
using DeviceManagement.Messages;
using DeviceXmlUtil;
using FluentResults;
using Logging;
using Networking.DownloadManager;
using Networking.Omt;
using Networking.Omt.Dto.UniversalMaps;
using Newtonsoft.Json.Linq;
using Nito.AsyncEx;
using Polly;
using Services;
using Utilities;
using ActivateUpdatesRequest = Networking.Omt.Dto.UniversalMaps.ActivateUpdatesRequest;
using FileToRemove = Networking.Omt.Dto.Common.FileToRemove;
using DownloadHosts = Networking.Omt.Dto.Common.DownloadHosts;
using DeliverableOption = Networking.Omt.Dto.UniversalMaps.DeliverableOption;

namespace Operations.Map
{
    public sealed class UniversalMapUpdateOperation : Operation<UniversalMapUpdateOperationResponse>, IDisposable
    {
        /// <summary>
        /// One cached file and where it goes on the device. As a record it has value equality, so
        /// GetUpdatesAndReinstalls merges requests into one key only when every field, including
        /// both progress reporters, compares equal.
        /// </summary>
        private record MapFile(
            DeliverableOption Deliverable,
            DownloadHosts DownloadHosts,
            string DownloadPath,
            long DownloadDeltaBytes,
            ProgressReporter DownloadProgress,
            string DevicePath,
            string PartNumber,
            StorageLocation StorageLocation,
            ProgressReporter TransferProgress);

        public delegate UniversalMapUpdateOperation Factory(UniversalMapRequest[] maps);

        private readonly IDeviceService _deviceService;
        private readonly IDeviceManager _deviceManager;
        private readonly IDownloadManager _downloadManager;
        private readonly IFileSystem _fileSystem;
        private readonly IUniversalMaps _universalMaps;
        private readonly IDevice _device;
        private readonly ISubscriptionService _subscriptionService;
        /// <summary>
        /// The requests as passed in; the constructor gives each one its own
        /// CancellationTokenSource, which CreateTokenSource links to.
        /// </summary>
        private readonly IEnumerable<UniversalMapRequest> _maps;
        /// <summary>
        /// Both groups are sized to the same total byte count of every file that will be downloaded
        /// and transferred; GetUpdatesAndReinstalls takes one reporter per file from each.
        /// </summary>
        private readonly ProgressReporterGroup _downloadProgress;
        private readonly ProgressReporterGroup _transferProgress;
        private readonly IAnalyticsProvider _analytics;

        /// <summary>
        /// Written by the download task, the transfer task and the disconnect handler, so every
        /// read and write takes a lock on this object.
        /// </summary>
        private Result TheResult { get;  } = new();

        public UniversalMapUpdateOperation(IDeviceService deviceService, IDownloadManager downloadManager,
            IFileSystem fileSystem, IAnalyticsProvider analytics, IUniversalMaps universalMaps, ISubscriptionService subscriptionService, IDevice device, UniversalMapRequest[] maps) : base(deviceService, device)
        {
            _deviceService = deviceService;
            // Construction fails with OperationException when the device service has no manager
            // for this device.
            _deviceManager = deviceService.GetManager(device) ?? throw new OperationException("No IDeviceManager");
            _downloadManager = downloadManager;
           
            _universalMaps = universalMaps;
            _fileSystem = fileSystem;
            _device = device;
            _subscriptionService = subscriptionService;
            _maps = maps;
            _analytics = analytics;

            foreach (var map in maps)
            {
                map.CancellationTokenSource = new CancellationTokenSource();
            }

            // Total bytes over every file of each install, move or update request, counting only
            // the single http deliverable per file; Single throws if there is not exactly one.
            // Example: files of 3 GB and 1 GB give 4 GB.
            var mapSize = _maps
                .Where(i => i.MapAction is MapAction.InstallInternal or MapAction.MoveToInternal or MapAction.InstallRemovable or MapAction.UpdateRemovable or MapAction.MoveToRemovable)
                .SelectMany(i => i.Option.Files)
                .Select(i => i.DeliverableOptions.Single(o => o.Type == Networking.Omt.Dto.Common.UrlType.http).SizeInBytes)
                .DefaultIfEmpty(0ul).Sum();
            
            // Convert.ToInt64 throws OverflowException if the total is above long.MaxValue.
            _downloadProgress = new ProgressReporterGroup(Convert.ToInt64(mapSize), 10.0 * 1024.0 * 1024.0);
            _transferProgress = new ProgressReporterGroup(Convert.ToInt64(mapSize), 5.0 * 1024.0 * 1024.0);

            // Dispose removes this subscription; without it the handler keeps a reference to this
            // operation.
            _subscriptionService.Subscribe<DeviceDisconnectedMessage>(DeviceDisconnected);
        }

        /// <summary>
        /// Shared by every instance. ExecuteAsync adds a device once any file was deleted from or
        /// written to it, even when the run later failed, and CanRun then returns false for that
        /// device for the rest of the process.
        /// </summary>
        private static readonly HashSet<IDevice> CompletedDevices = new HashSet<IDevice>();
        public static bool CanRun(IDevice device)
        {
            return !CompletedDevices.Contains(device);
        }

        public async Task<UniversalMapSpaceRequirements> GetMapSpaceRequirements()
        {
            // Unlike the constructor, this takes the largest single file rather than the sum.
            // Example: files of 3 GB and 1 GB need 3 GB of host space.
            var mapSize = _maps
                .Where(i => i.MapAction is MapAction.InstallInternal or MapAction.MoveToInternal or MapAction.InstallRemovable or MapAction.UpdateRemovable or MapAction.MoveToRemovable)
                .SelectMany(i => i.Option.Files)
                .Select(i => i.DeliverableOptions.Single(o => o.Type == Networking.Omt.Dto.Common.UrlType.http).SizeInBytes)
                .DefaultIfEmpty(0ul).Max();
            
            // With no deliverable the path names the cache folder itself rather than a file in it.
            var destination = GetMapDestination(null);
            var cacheDirectory = _fileSystem.DirectoryInfo.New(destination);
            var drive = _fileSystem.DriveInfo.New(Path.GetPathRoot(destination));
            // Counts only files directly in the cache folder; these are reported as freeable
            // because FreeSpaceForDownloadAsync may delete them.
            var cachedFilesSize = (ulong)cacheDirectory.EnumerateFiles().Sum(i => i.Length);

            var spaceReqs = new UniversalMapSpaceRequirements
            {
                DownloadBytesNeeded = mapSize,
                DownloadBytesFree = (ulong)drive.AvailableFreeSpace,
                DownloadBytesFreeable = cachedFilesSize
            };

            // When the host cannot take the download, the device is not queried and the
            // device-side fields keep their initial values.
            if (!spaceReqs.SpaceForDownload)
                return spaceReqs;

            // One byte figure per device file across all requests; its keys carry the storage
            // location, which the two sums below split on.
            var deviceProjection = await BuildUpdateProjectionAsync();


            var internalBytesNeeded = deviceProjection
                .Where(i => i.Key.StorageLocation == StorageLocation.Internal)
                .Sum(i => i.Value);

            var sdBytesNeeded = deviceProjection
                .Where(i => i.Key.StorageLocation == StorageLocation.Sd)
                .Sum(i => i.Value);

            var internalBytesFree = (long)await _deviceManager.GetFreeSpaceAsync(StorageLocation.Internal);

            long sdBytesFree = 0;
            // Without an SD location its free space stays 0.
            if (await _deviceManager.StorageLocationExistsAsync(StorageLocation.Sd))
            {
                sdBytesFree = (long)await _deviceManager.GetFreeSpaceAsync(StorageLocation.Sd);
            }

            // Copies the host figures and adds the device figures.
            return spaceReqs with
            {
                InternalBytesNeeded = internalBytesNeeded,
                InternalBytesFree = internalBytesFree,
                SdBytesNeeded = sdBytesNeeded,
                SdBytesFree = sdBytesFree
            };
        }

        public OperationProgress GetProgress()
        {
            // Created reports nothing yet, Started reports live figures, and every other status
            // reports 100% with no time left.
            switch (Status)
            {
                case OperationStatus.Created:
                    return new OperationProgress(null, null, 0, 0);
                case OperationStatus.Started:
                    var downloadProgress = _downloadProgress.Get();
                    var transferProgress = _transferProgress.Get();
                    // The two phases weigh equally. Example: downloads at 80% and transfers at 20%
                    // give 50%.
                    double? pctComplete = (downloadProgress.GetPctComplete() + transferProgress.GetPctComplete()) / 2;
                    // At 0% there is no rate to estimate from, so time and rates stay unknown.
                    if (pctComplete == 0)
                        return new OperationProgress(null, null, 0, 0);
                    
                    // When a reporter has no estimate yet, the group's EstimatedDuration for that
                    // phase is used in its place.
                    var timeLeft = (downloadProgress.GetTimeLeft() ?? _downloadProgress.EstimatedDuration) +
                                   (transferProgress.GetTimeLeft() ?? _transferProgress.EstimatedDuration);

                    return new OperationProgress(pctComplete, timeLeft, downloadProgress.Rate, transferProgress.Rate);
                default:
                    return new OperationProgress(1, TimeSpan.Zero, 0, 0);
            }
        }

        public void Dispose()
        {
            // Undoes the subscription made in the constructor.
            _subscriptionService.Unsubscribe<DeviceDisconnectedMessage>(DeviceDisconnected);
        }

        protected override async Task<UniversalMapUpdateOperationResponse> ExecuteAsync()
        {
            try
            {
                // Without the XML device the unlock step cannot build its request, so every
                // actionable request is returned as failed.
                var xmlDevice = await _deviceService.GetXmlDeviceAsync(_device);
                if (xmlDevice == null)
                {
                    lock (TheResult) TheResult.WithError($"Unable to get {nameof(XmlDevice)} for {_device}");

                    return new UniversalMapUpdateOperationResponse(new(),
                        _maps.Where(i => i.MapAction != MapAction.None).ToList());
                }
                var spaceReqs = await GetMapSpaceRequirements();

                // Any shortage fails every actionable request before anything is deleted or
                // downloaded; the space figures go into the error's metadata through a JSON round
                // trip.
                if (!spaceReqs.SpaceForDownload || !spaceReqs.SpaceForTransfer)
                {
                    lock (TheResult) TheResult.WithError(new Error("Not enough space for Universal Map download/transfer.")
                        .WithMetadata(JObject.FromObject(spaceReqs).ToObject<Dictionary<string, object>>()));

                    return new UniversalMapUpdateOperationResponse(new(),
                        _maps.Where(i => i.MapAction != MapAction.None).ToList());
                }

                // Pruning runs before the plan is built, so the partial lengths read by
                // GetUpdatesAndReinstalls reflect what survived.
                await PruneUniversalMapCacheAsync();

                // Each item carries the writer lock on the downloaded file; DownloadsAsync takes
                // it and TransfersAsync releases it after the write.
                var files = new AsyncCollection<(MapFile, IDisposable)>();

                var updatesAndReinstalls = GetUpdatesAndReinstalls();
               
                // Uninstall requests run one by one before any download; they count as done if no
                // step error was recorded for them.
                foreach (var map in _maps.Where(i => i.MapAction == MapAction.UninstallInternal))
                {
                    await UninstallMapFilesAsync(map, StorageLocation.Internal);

                    lock (TheResult) if (!TheResult.HasError<MapStepError>(i => i.Map == map))
                        TheResult.WithSuccess(new MapSuccess(map));
                }

                foreach (var map in _maps.Where(i => i.MapAction == MapAction.UninstallRemovable))
                {
                    await UninstallMapFilesAsync(map, StorageLocation.Sd);
                    lock (TheResult) if (!TheResult.HasError<MapStepError>(i => i.Map == map))
                        TheResult.WithSuccess(new MapSuccess(map));
                }

                var downloadsTask = Task.Run(() => DownloadsAsync(files, updatesAndReinstalls));
                var transfersTask = Task.Run(() => TransfersAsync(files, updatesAndReinstalls));

                // The downloads and transfers work in separate threads, and are written to handle being run simultaneously to maximize usage of network connection AND/OR SD resource while the device is connected
                await Task.WhenAll(downloadsTask, transfersTask);

                // Runs only after both tasks end, so every transfer has either succeeded or
                // recorded its error.
                await UnlocksAsync(xmlDevice);

                var maps = new List<UniversalMapRequest>();
                var errors = new List<UniversalMapRequest>();

                // A request counts as done only when MapSuccess was recorded, which happens in the
                // uninstall loops above or in UnlocksAsync; download and transfer successes alone
                // do not count.
                foreach (var map in _maps.Where(i => i.MapAction != MapAction.None))
                {
                    lock (TheResult) if (TheResult.HasSuccess<MapSuccess>(i => i.Map == map))
                    {
                        maps.Add(map);
                    }
                    else
                    {
                        errors.Add(map);
                    }
                }

                // A run whose operation token was cancelled keeps the status already set elsewhere
                // instead of becoming Failed.
                if (errors.Count > 0 && !CancellationToken.IsCancellationRequested)
                {
                    Status = OperationStatus.Failed;
                }

                return new UniversalMapUpdateOperationResponse(maps, errors);
            }
            finally
            {
                // Runs even when a step threw, so a device that was changed is still recorded.
                lock (TheResult) if (TheResult.HasSuccess<UninstallFileSuccess>() || TheResult.HasSuccess<TransferFileSuccess>())
                {
                    CompletedDevices.Add(_device);
                }

                // Logged in the finally block, so the report is written on every exit path.
                lock (TheResult) LogOperationReport();
            }
        }

         /// <summary>
         /// Keeps the most recently accessed cache files and deletes the older ones once the
         /// running total passes the limit.
         /// </summary>
         private async Task PruneUniversalMapCacheAsync()
        {
            const long maxSize = 10 * 1_073_741_824L; // 10 GB

            var destination = GetMapDestination(null);
            var cacheDirectory = _fileSystem.DirectoryInfo.New(destination);

            var totalSize = 0L;
            foreach (var file in cacheDirectory.GetFiles().OrderByDescending(i => i.LastAccessTime))
            {
                // The newest file is always kept, even when it is larger than the limit on its
                // own.
                if (totalSize == 0)
                {
                    totalSize = file.Length;
                }
                else
                {
                    // The total also counts files that were deleted, so once the limit is passed
                    // every older file is deleted. Example: files of 6, 3, 2 and 1 GB give totals
                    // of 6, 9, 11 and 12 GB, so the 2 GB and 1 GB files are deleted.
                    totalSize += file.Length;

                    if (totalSize <= maxSize)
                        continue;
                    try
                    {
                        file.Delete();
                    }
                    catch (Exception ex)
                    {
                        // A file that cannot be deleted is reported and logged, and pruning goes
                        // on with the next file.
                        Analytics.TrackException(ex, isFatal: true, new OperationContext(Id, Name));
                        Log.Warning(ex, "Failed to clean up Universal Map.");
                    }
                   
                }
            }
        }

         /// <summary>
         /// NOTE: Multiple replacement maps act at differently depending on the update/reinstall logic
         /// Because of this, the MapFiles are parsed to combine results at the end of the maps loop, in order to get the combined download/transfer results.
         /// </summary>
         private Dictionary<MapFile, UniversalMapRequest[]> GetUpdatesAndReinstalls()
        {
            var results = new Dictionary<MapFile, List<UniversalMapRequest>>();
            
            // Only requests that put content on the device produce files; uninstall requests are
            // handled in ExecuteAsync.
            foreach (var map in _maps.Where(i => i.MapAction is MapAction.InstallInternal or MapAction.InstallRemovable or MapAction.MoveToInternal or MapAction.MoveToRemovable or MapAction.UpdateRemovable))
            {
                foreach (var content in map.Option.Files)
                {
                    // Single throws unless exactly one http deliverable exists for the file.
                    var deliverable = content.DeliverableOptions.Single(i => i.Type == Networking.Omt.Dto.Common.UrlType.http);
                    var downloadProgress = _downloadProgress.GetReporter(Convert.ToInt64(deliverable.SizeInBytes));
                    var transferProgress = _transferProgress.GetReporter(Convert.ToInt64(deliverable.SizeInBytes));
                    // Cached files are named by their Md5, so requests delivering the same content
                    // share one cached file.
                    var downloadPath = GetMapDestination(_fileSystem, deliverable);
                    var fileInfo = _fileSystem.FileInfo.New(downloadPath);
                    var existingLength = fileInfo.Exists ? fileInfo.Length : 0L;
                    // Bytes still to fetch for this file. Example: a 500 MB file with 200 MB
                    // already cached needs 300 MB.
                    var bytesNeeded = Convert.ToInt64(deliverable.SizeInBytes) - existingLength;

                    var deviceStorageLocation = StorageLocation.Internal;
                    var devicePath = content.FileName;
                    // Removable actions go to the SD card only when the file has an external name;
                    // otherwise the file goes to internal storage under its regular name.
                    if (!string.IsNullOrWhiteSpace(content.ExternalFileName) && map.MapAction is MapAction.InstallRemovable or MapAction.UpdateRemovable or MapAction.MoveToRemovable)
                    {
                        deviceStorageLocation = StorageLocation.Sd;
                        devicePath = content.ExternalFileName;
                    }

                    var mapFile = new MapFile(deliverable, map.Map.DownloadHosts, downloadPath,
                        bytesNeeded, downloadProgress, devicePath,
                        content.PartNumber, deviceStorageLocation,
                        transferProgress);
                   
                    // Requests yielding an equal MapFile share one key, so the file is downloaded
                    // and written once for all of them.
                    if (!results.ContainsKey(mapFile))
                    {
                        results[mapFile] = new List<UniversalMapRequest>();
                    }

                    results[mapFile].Add(map);
                }
            }

            return results.ToDictionary(i => i.Key, i => i.Value.ToArray());
        }
        
        /// <summary>
        /// Deletes a request's files to remove from one storage location, recording a success or
        /// error for each file.
        /// </summary>
        private async Task UninstallMapFilesAsync(UniversalMapRequest map, StorageLocation storageLocation)
        {
            // The check ignores the location, so once any file of a request has been deleted, a
            // later call for the other location does nothing.
            lock (TheResult) if (TheResult.HasError<MapStepError>(i => i.Map == map) || TheResult.HasSuccess<UninstallFileSuccess>(i => i.Map == map))
                return;

            // A null list is treated as nothing to remove.
            foreach (var ftr in map.Map.FilesToRemove ?? Array.Empty<FileToRemove>())
            {
                try
                {
                    await _deviceManager.DeleteAsync(ftr.FileName, storageLocation);
                    lock (TheResult) TheResult.WithSuccess(new UninstallFileSuccess(map, ftr, storageLocation));
                }
                catch (Exception exception)
                {
                    // A failed delete cancels the request, but the remaining files are still
                    // tried.
                    lock (TheResult) TheResult.WithError(new UninstallFileError(exception, map, ftr, storageLocation));
                    map.Cancel();
                }
            }
        }

        private record FileToDelete(string FileName, ulong SizeInBytes, StorageLocation StorageLocation);
        
        private async Task DownloadsAsync(AsyncCollection<(MapFile, IDisposable)> coll, Dictionary<MapFile, UniversalMapRequest[]> updatesAndReinstalls)
        {
            // Files with the fewest bytes still to fetch are downloaded first.
            foreach (var mapFile in updatesAndReinstalls.Keys.OrderBy(i => i.DownloadDeltaBytes))
            {
                var impactedMaps = updatesAndReinstalls[mapFile];

                // A file is skipped when any request sharing it has already failed a step.
                lock (TheResult) if (TheResult.HasError<MapStepError>(i => impactedMaps.Contains(i.Map)))
                    continue;

                using var mapCts = CreateTokenSource(impactedMaps);
                if(mapCts.IsCancellationRequested) continue;

                // The lock is held until the transfer of this file ends, so cache cleanup that
                // takes the same lock cannot remove the file mid-write.
                var fileLock = await FileLocker.WriterLockAsync(mapFile.DownloadPath);
                try
                {
                    if (!await FreeSpaceForDownloadAsync(mapFile, updatesAndReinstalls, mapCts.Token))
                    {
                        throw new IOException("Unable to free enough space for map download.");
                    }
                    
                    // The queue has one entry per attempt, and each attempt dequeues the next
                    // host.
                    var retryHosts = new Queue<string>();
                    // on first attempt try first host twice then use the recovery
                    retryHosts.Enqueue(mapFile.DownloadHosts.ForegroundPrimaryHost);
                    retryHosts.Enqueue(mapFile.DownloadHosts.ForegroundPrimaryHost);

                    foreach (var host in mapFile.DownloadHosts.FailoverHosts)
                    {
                        retryHosts.Enqueue(host);
                    }

                    Uri downloadUri = null;
                    // if the first host fails try failover servers until done, reset delay
                    var httpPolicy = Policy.Handle<Exception>().WaitAndRetryAsync(retryHosts.Count - 1, _ => TimeSpan.FromSeconds(10));
                    await httpPolicy.ExecuteAsync(async _ =>
                    {
                        var hostUri = new Uri(retryHosts.Dequeue(), UriKind.Absolute);
                        // The deliverable URL is resolved against the chosen host.
                        downloadUri = new Uri(hostUri, mapFile.Deliverable.Url);
                        var downloadable = new Downloadable(downloadUri.GetTokenized(),
                            Convert.ToInt64(mapFile.Deliverable.SizeInBytes), mapFile.Deliverable.Md5,
                            mapFile.DownloadPath, mapFile.DownloadProgress);

                        await _downloadManager.DownloadFileAsync(downloadable, mapCts.Token);
                    }, mapCts.Token);

                    
                    // Records the success for every request sharing this file.
                    foreach (var map in updatesAndReinstalls[mapFile])
                        lock (TheResult) TheResult.WithSuccess( new DownloadFileSuccess(map, mapFile, downloadUri));

                    // From here the consumer owns the lock and releases it.
                    await coll.AddAsync((mapFile, fileLock));
                }
                catch (Exception exception)
                {
                    // The lock was not handed on, so it is released here before the error is
                    // recorded for every request sharing the file.
                    fileLock.Dispose();
                    foreach (var map in impactedMaps)
                    {
                        lock (TheResult) TheResult.WithError(new DownloadFileError(exception, map, mapFile));
                        map.Cancel();
                    }
                }
            }

            // Lets OutputAvailableAsync in TransfersAsync return false once the queue is empty,
            // ending that loop.
            coll.CompleteAdding();
        }

        private async Task TransfersAsync(AsyncCollection<(MapFile, IDisposable)> coll, Dictionary<MapFile, UniversalMapRequest[]> updatesAndReinstalls)
        {
            // Waits for the next downloaded file and ends once the producer completes and the
            // queue is empty.
            while (await coll.OutputAvailableAsync())
            {
                var (mapFile, fileLock) = await coll.TakeAsync();

                // Releases the cache file's writer lock at the end of each item, including items
                // skipped with continue.
                using (fileLock)
                {
                    var impactedMaps = updatesAndReinstalls[mapFile];

                    lock (TheResult) if (TheResult.HasError<MapStepError>(i => impactedMaps.Contains(i.Map)))
                        continue;

                    using var mapCts = CreateTokenSource(impactedMaps);

                    if (mapCts.IsCancellationRequested) continue;

                    // The request's old files are removed before the new file is written.
                    foreach (var map in impactedMaps)
                    {
                        await UninstallMapFilesAsync(map, StorageLocation.Internal);
                        await UninstallMapFilesAsync(map, StorageLocation.Sd);
                    }

                    // Checked again because removing old files may have failed or cancelled the
                    // request.
                    lock (TheResult) if (TheResult.HasError<MapStepError>(i => impactedMaps.Contains(i.Map)) ||  mapCts.IsCancellationRequested)
                        continue;
                    
                    try
                    {
                        // The existing device file at the target path is deleted first, so its
                        // space is counted as free.
                        await _deviceManager.DeleteAsync(mapFile.DevicePath, mapFile.StorageLocation);
                        
                        var deviceFreeBytes = await _deviceManager.GetFreeSpaceAsync(mapFile.StorageLocation);
                        // if there is not enough space, delete all maps
                        if (deviceFreeBytes < mapFile.Deliverable.SizeInBytes)
                        {
                            // Uninstalls files of every actionable request, not only those sharing
                            // this file.
                            foreach (var map in _maps.Where(i => i.MapAction != MapAction.None))
                            {
                               await UninstallMapFilesAsync(map, StorageLocation.Internal);
                               await UninstallMapFilesAsync(map, StorageLocation.Sd);
                            }
                            deviceFreeBytes = await _deviceManager.GetFreeSpaceAsync(mapFile.StorageLocation);
                        }

                        // The free space is read again after the mass uninstall, so this check
                        // counts the room that it freed.
                        if (deviceFreeBytes < mapFile.Deliverable.SizeInBytes)
                        {
                            throw new IOException("There is not enough space on the device to install the map file.");
                        }

                        
                        // Two retries with 15 seconds between them give at most three attempts.
                        // Each attempt opens both streams again, so the copy restarts from the
                        // beginning.
                        var httpPolicy = Policy.Handle<Exception>().WaitAndRetryAsync(2, _ => TimeSpan.FromSeconds(15));
                        await httpPolicy.ExecuteAsync(async _ =>
                        {
                            using var inStream = _fileSystem.File.OpenRead(mapFile.DownloadPath);
                            using var outStream = await _deviceManager.OpenWriteAsync(mapFile.DevicePath, mapFile.Deliverable.SizeInBytes,
                                mapFile.StorageLocation);
                            await inStream.CopyToAsync(outStream, mapCts.Token, mapFile.TransferProgress);
                        }, mapCts.Token);

                        
                        foreach (var map in impactedMaps)
                            lock (TheResult) TheResult.WithSuccess( new TransferFileSuccess(map, mapFile));
                    } 
                    catch(Exception exception)
                    {
                        // A failed write cancels every request sharing the file.
                        foreach (var map in impactedMaps)
                        {
                            lock (TheResult) TheResult.WithError(new TransferFileError(exception, map, mapFile));
                            map.Cancel();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Activates each install, move or update request that has no step error and is not
        /// cancelled.
        /// </summary>
        private async Task UnlocksAsync(XmlDevice xmlDevice)
        {
            foreach (var map in _maps.Where(i => i.MapAction is MapAction.InstallInternal or MapAction.MoveToInternal or MapAction.InstallRemovable or MapAction.UpdateRemovable or MapAction.MoveToRemovable))
            {
                lock (TheResult) if (TheResult.HasError<MapStepError>(i => i.Map == map))
                    continue;

                using var mapCts = CreateTokenSource(map);

                if (mapCts.IsCancellationRequested) continue;

                try
                {
                    // Five retries with 5 seconds between them give at most six attempts, each
                    // repeating the whole activation and writing every returned unlock again.
                    var httpPolicy = Policy.Handle<Exception>().WaitAndRetryAsync(5, _ => TimeSpan.FromSeconds(5));
                    await httpPolicy.ExecuteAsync(async ct =>
                    {
                        var request = new ActivateUpdatesRequest($"{xmlDevice}", map.Option.Identifier);
                        var response = await _universalMaps.ActivateAsync(request);
                        foreach (var unlock in response.Unlocks)
                        {
                            // Unlock data is written to internal storage even for content placed
                            // on the SD card.
                            await _deviceManager.WriteBytes(unlock.FileName, unlock.Gma, StorageLocation.Internal);
                        }
                    }, mapCts.Token);

                    lock (TheResult) TheResult.WithSuccess(new UnlockSuccess(map));
                    // This MapSuccess is what ExecuteAsync counts for install, move and update
                    // requests.
                    lock (TheResult) TheResult.WithSuccess(new MapSuccess(map));
                }
                catch (Exception exception)
                {
                    lock (TheResult) TheResult.WithError(new UnlockError(exception, map));
                    map.Cancel();
                }
            }
        }

        /// <summary>
        /// Makes room on the host drive for one download in three stages, checking after each
        /// deletion.
        /// </summary>
        private async Task<bool> FreeSpaceForDownloadAsync(MapFile mapFile, Dictionary<MapFile, UniversalMapRequest[]> updatesAndReinstalls, CancellationToken token)
        {
            var destination = GetMapDestination(null);
            var cacheDirectory = _fileSystem.DirectoryInfo.New(destination);
            // Free space is read from the drive holding the cache folder.
            var driveInfo = _fileSystem.DriveInfo.New(cacheDirectory.Root.Name);
            // Cache files are named by Md5, so this set matches the names of files still needed by
            // the plan.
            var md5s = updatesAndReinstalls.Keys.Select(i => i.Deliverable.Md5).ToImmutableHashSet();
            // the space needed when the previous file is not removed
            if (driveInfo.AvailableFreeSpace >= mapFile.DownloadDeltaBytes)
            {
                return true;
            }

            // delete files that aren't needed
            foreach (var fileInfo in cacheDirectory.EnumerateFiles()
                         .OrderByDescending(i => i.LastAccessTime)
                         .Where(i => !md5s.Contains(i.Name)))
            {
                    try
                    {
                        Log.Information($"FreeSpaceForDownloadAsync: Deleting {fileInfo.FullName}");
                        fileInfo.Delete();
                    }
                    catch (Exception ex)
                    {
                        Log.Warning(ex,
                            $"Attempting to free space for {nameof(MapFile)} {mapFile.PartNumber}. Unable to delete {fileInfo.FullName}");
                    }

                // if we have enough room, exit the loop
                if (driveInfo.AvailableFreeSpace >= mapFile.DownloadDeltaBytes) { return true; }
            }

            // delete any remaining files (again trying to find free space)
            foreach (var fileInfo in cacheDirectory.EnumerateFiles()
                         .OrderByDescending(i => i.LastAccessTime))
            {
                    try
                    {
                        Log.Information($"FreeSpaceForDownloadAsync: Deleting {fileInfo.FullName}");
                        using var fileLock = await FileLocker.WriterLockAsync(fileInfo.FullName, token);
                        fileInfo.Delete();
                    }
                    catch (Exception ex)
                    {
                        Log.Warning(ex,
                            $"Attempting to free space for {nameof(MapFile)} {mapFile.PartNumber}. Unable to delete {fileInfo.FullName}");
                    }
                

                // if we have enough room, exit the loop
                if (driveInfo.AvailableFreeSpace >= mapFile.DownloadDeltaBytes) { return true; }
            }

            // even if we have enough space now, it may only be because we deleted files that were needed (not just older than currently used).
            // if so, we can re-download in the future, so return true
            return driveInfo.AvailableFreeSpace >= mapFile.DownloadDeltaBytes;
        }

        /// <summary>
        /// Links each request's token with the operation token, so cancelling any of them cancels
        /// the result. Callers own the returned source and dispose it.
        /// </summary>
        private CancellationTokenSource CreateTokenSource(params UniversalMapRequest[] maps)
        {
            var cancellationTokens = maps.Select(i => i.CancellationTokenSource.Token).ToList();
            cancellationTokens.Add(CancellationToken);

            return CancellationTokenSource.CreateLinkedTokenSource(cancellationTokens.ToArray());
        }

        private void DeviceDisconnected(DeviceDisconnectedMessage msg)
        {
            // Messages for other devices are ignored.
            if (msg.Device == _device)
            {
                // Records a plain error, sets the status, and cancels the operation, which also
                // cancels every token source made by CreateTokenSource.
                lock (TheResult) TheResult.WithError($"{DateTime.UtcNow} - Device Disconnected");
                Status = OperationStatus.DeviceDisconnected;
                Cancel();
            }
        }
        
        private string GetMapDestination(DeliverableOption deliverable)
        {
            return GetMapDestination(_fileSystem, deliverable);
        }

        /// <summary>
        /// Builds the cache path under the local application data folder, using the app domain's
        /// friendly name without its extension, and creates the folder on each call.
        /// </summary>
        private static string GetMapDestination(IFileSystem fileSystem, DeliverableOption deliverable)
        {
            var root = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
            var destination = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dorleren", root, "maps");
            fileSystem.Directory.CreateDirectory(destination);
            // With a deliverable, the cached file's name is its Md5.
            return Path.Combine(destination, deliverable?.Md5 ?? string.Empty);
        }
        
        /// <summary>
        /// Merges the per-request device projections into one figure per device file.
        /// </summary>
        private async Task<Dictionary<FileKey, long>> BuildUpdateProjectionAsync()
        {
            var deviceProjection = new Dictionary<FileKey, long>();

            foreach (var map in _maps)
            {
                var projection = await UniversalMapProjection.CreateAsync(_deviceManager, map.Map, map.Option, map.MapAction);

                foreach (var kvp in projection)
                {
                    if (deviceProjection.TryGetValue(kvp.Key, out var existingBytes))
                    {
                        // The larger figure wins, so a file affected by two requests counts once.
                        // Example: 2 GB from one request and 3 GB from another give 3 GB.
                        deviceProjection[kvp.Key] = Math.Max(existingBytes, kvp.Value);
                    }
                    else
                    {
                        deviceProjection[kvp.Key] = kvp.Value;
                    }
                }
            }

            return deviceProjection;
        }

        /// <summary>
        /// Base for successes tied to one request, stamped with UTC time; the HasSuccess filters
        /// match on Map.
        /// </summary>
        private abstract class MapStepSuccess : Success
        {
            protected MapStepSuccess(UniversalMapRequest map)
            {
                Map = map;
                Time = DateTime.UtcNow;
            }
            public UniversalMapRequest Map { get; }
            public DateTime Time { get; }

        }

        private class UninstallFileSuccess : MapStepSuccess
        {
            public UninstallFileSuccess(UniversalMapRequest map, FileToRemove file, StorageLocation storageLocation) : base(map)

            {
                File = file;
                StorageLocation = storageLocation;
            }
            public FileToRemove File { get; }
            public StorageLocation StorageLocation { get; }
        }
        private class DownloadFileSuccess : MapStepSuccess
        {
            public DownloadFileSuccess(UniversalMapRequest map, MapFile file, Uri uri) : base(map)
            {
                File = file;
                Uri = uri;
            }
            public MapFile File { get; }
            public Uri Uri { get; }
        }
        private class TransferFileSuccess : MapStepSuccess
        {
            public TransferFileSuccess(UniversalMapRequest map, MapFile file) : base(map)

            {
                File = file;
            }
            public MapFile File { get; }
        }
        private class UnlockSuccess : MapStepSuccess
        {
            public UnlockSuccess(UniversalMapRequest map) : base(map)
            {
            }
        }
        
        /// <summary>
        /// Marks a request as fully done; ExecuteAsync partitions requests on this alone.
        /// </summary>
        private class MapSuccess : MapStepSuccess
        {
            public MapSuccess(UniversalMapRequest map) : base(map)
            {
            }
        }
        
        /// <summary>
        /// Base for step errors tied to one request; any such error makes every later step skip
        /// that request.
        /// </summary>
        private abstract class MapStepError : ExceptionalError
        {
            protected MapStepError(Exception exception, UniversalMapRequest map) : base(exception)
            {
                Map = map;
                Time = DateTime.UtcNow;
            }
            public UniversalMapRequest Map { get; }
            public DateTime Time { get; }
        }
        private class UninstallFileError : MapStepError
        {
            public UninstallFileError(Exception exception, UniversalMapRequest map, FileToRemove file, StorageLocation storageLocation) : base(exception, map)
            {
                File = file;
                StorageLocation = storageLocation;
            }
            public FileToRemove File { get; }
            public StorageLocation StorageLocation { get; }
        }
        private class DownloadFileError : MapStepError
        {
            public DownloadFileError(Exception exception, UniversalMapRequest map,  MapFile file) : base(exception, map)
            {
                File = file;
            }
            public MapFile File { get; }
        }
        private class TransferFileError : MapStepError
        {
            public TransferFileError(Exception exception, UniversalMapRequest map, MapFile file) : base(exception, map)
            {
                File = file;
            }
            public MapFile File { get; }
        }
        
        private class UnlockError : MapStepError
        {
            public UnlockError(Exception exception, UniversalMapRequest map) : base(exception, map)
            {
            }
        }
        
        /// <summary>
        /// Builds a one-line-per-reason report from TheResult; callers hold the lock on it.
        /// </summary>
        private void LogOperationReport()
        {
            var sb = new StringBuilder();

            sb.AppendLine($"{nameof(UniversalMapUpdateOperation)} ({Id}) Completion Report:");
            foreach (var reason in TheResult.Reasons)
            {
                // The step types come before IError because each of them is also an IError; plain
                // string errors fall to the IError case.
                switch (reason)
                {
                    case UninstallFileSuccess success:
                        sb.AppendLine($"{success.Time} - Deleted {success.File.FileName}");
                        break;
                    case DownloadFileSuccess success:
                        sb.AppendLine($"{success.Time} - Downloaded file {success.Uri} > {success.File.DownloadPath}");
                        break;
                    case TransferFileSuccess success:
                        sb.AppendLine($"{success.Time} - Transferred file {success.File.DownloadPath} > {success.File.DevicePath}");
                        break;
                    case UnlockSuccess success:
                        sb.AppendLine($"{success.Time} - Unlocked {success.Map.Option?.DisplayName}");
                        break;
                    case MapSuccess success:
                        sb.AppendLine($"{success.Time} - {success.Map.MapAction} Success: {success.Map.Option?.DisplayName ?? success.Map.Map.DisplayName}");
                        break;
                    case UninstallFileError error:
                        sb.AppendLine($"{error.Time} - Error deleting {error.File.FileName}: {error.Exception}");
                        break;
                    case DownloadFileError error:
                        sb.AppendLine($"{error.Time} - Error downloading {error.File.Deliverable.Url} > {error.File.DownloadPath}: {error.Exception}");
                        break;
                    case TransferFileError error:
                        sb.AppendLine($"{error.Time} - Error transferring {error.File.DownloadPath} > {error.File.DevicePath}: {error.Exception}");
                        break;
                    case UnlockError error:
                        sb.AppendLine($"{error.Time} - Error unlocking {error.Map.Option?.DisplayName}: {error.Exception}");
                        break;
                    case IError other:
                        sb.AppendLine(other.Message);
                        break;
                    default:
                        sb.AppendLine($"Unexpected Reason: {reason}");
                        break;
                }
            }

            Log.Information(sb.ToString());
            
            // Only exceptional errors carry an exception to report, so plain string errors are
            // logged above but not tracked.
            if (TheResult.IsFailed)
            {
                var context = new OperationContext(Id, Name);
                foreach (var error in TheResult.Errors.OfType<ExceptionalError>())
                {
                    _analytics.TrackException(error.Exception, true, context);
                }
            }
        }
    }
}
