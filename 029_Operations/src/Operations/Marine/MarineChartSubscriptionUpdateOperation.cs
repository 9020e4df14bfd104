/*
 * Downloads a marine chart subscription and installs it onto a removable drive, keeping a SQLite
 * manifest database on that drive as the record of installed map tiles. ExecuteAsync runs
 * RunUpdateAsync, which writes the unlock file, measures the space needed, and then takes one of
 * two paths. On the update path, individual files go straight to the drive through
 * DownloadUpdateFile. On the install path, a manifest and compressed archives are staged in a
 * local cache named by MD5, and the archives are extracted onto the drive. The worker replaces the
 * progress groups under _progressLock while GetProgress reads them, and a two-second timer cancels
 * the run once the drive stops being ready.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Abstractions;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using AnalyticsApi;
using Logging;
using Microsoft.EntityFrameworkCore;
using Networking.DownloadManager;
using Networking.Omt;
using Networking.Omt.Dto.MarineSubscriptionService;
using Polly;
using Utilities;
using Policy = Polly.Policy;

namespace Operations.Marine
{
    /// <summary>
    /// Each instance is bound to one drive and one chart. The constructor opens the drive's
    /// database, and Dispose releases it together with the timer.
    /// </summary>
    public class MarineChartSubscriptionUpdateOperation : Operation, IDisposable
    {
        /// <summary>
        /// Used only as the analytics label for the path RunUpdateAsync took. It stays Unknown when
        /// the server returns no update response for a drive that already has tiles.
        /// </summary>
        private enum OperationType
        {
            NewInstall,
            Update,
            AdditionalOrResumedInstall,
            Unknown
        }

        private readonly IMarineSubscriptionService _marineSubscriptionService;
        private readonly IDownloadManager _downloadManager;
        private readonly IDriveInfo _driveInfo;
        private readonly IFileSystem _fileSystem;
        private readonly Chart _chart;
        /// <summary>
        /// Polls drive readiness so that removing the drive cancels a download that would otherwise
        /// stall.
        /// </summary>
        private readonly Timer _timer;
        /// <summary>
        /// The manifest on the drive, at drive\charts\manifest.db by default. Its MapTiles rows are
        /// what is currently installed, and they are compared against server data and against
        /// _newMapTiles.
        /// </summary>
        private readonly MarineChartManifestDbContext _dbContext;

        /// <summary>
        /// Both groups are assigned by RunUpdateAsync under _progressLock and read by GetProgress.
        /// _transferProgress is only created on the install path, so updates report download
        /// progress alone.
        /// </summary>
        private ProgressReporterGroup? _downloadProgress;
        private ProgressReporterGroup? _transferProgress;
        private readonly object _progressLock = new object();

        private AnalyticsInfo? _analyticsInfo;

        /// <summary>
        /// Filled from the downloaded manifest by DownloadManifestFile. Extraction only writes
        /// archive entries whose name matches a tile here, so while it is empty no entry is
        /// extracted.
        /// </summary>
        private MapTile[] _newMapTiles = Array.Empty<MapTile>();

        private const string GmaPath = "dorleren";
        private const string ChartsPath = @"dorleren\charts";
        private const string ManifestFilename = "manifest.db";
        /// <summary>
        /// Headroom added to the drive estimate in SdSpaceNeeded when the drive already holds
        /// tiles.
        /// </summary>
        private const int ManifestDbSizeBuffer = 1048576; // 1 MB

        public delegate MarineChartSubscriptionUpdateOperation Factory(IDriveInfo driveInfo, Chart chart);

        public MarineChartSubscriptionUpdateOperation(
            IMarineSubscriptionService marineSubscriptionService,
            IDownloadManager downloadManager,
            IFileSystem fileSystem,
            IDriveInfo driveInfo,
            Chart chart,
            DbContextOptionsBuilder<MarineChartManifestDbContext>? dbBuilder = null)
        {
            // Checked before any other field is set, so no timer or database is created for a
            // drive that is not ready.
            if (!driveInfo.IsReady) throw new OperationException($"Provided drive {driveInfo.Name} is not ready.");
            _marineSubscriptionService = marineSubscriptionService;
            _downloadManager = downloadManager;
            _driveInfo = driveInfo;
            _fileSystem = fileSystem;
            _chart = chart;
            // First tick after two seconds, then every two seconds, until TimerTick or Dispose
            // disposes the timer.
            _timer = new Timer(TimerTick, null, TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(2));
            // Creates the missing parent folders too, which SQLite needs before it can create
            // manifest.db there.
            _fileSystem.Directory.CreateDirectory(Path.Combine(_driveInfo.Name, ChartsPath));

            // When the caller supplies no options, the database file lives on the drive itself.
            if (dbBuilder == null)
            {
                dbBuilder = new DbContextOptionsBuilder<MarineChartManifestDbContext>()
                    .UseSqlite($@"Data Source={Path.Combine(_driveInfo.Name, ChartsPath, ManifestFilename)};");
            }

            _dbContext = new MarineChartManifestDbContext(dbBuilder);
            // EnsureCreated builds the schema the first time a drive is used. Journal mode delete
            // has SQLite remove its rollback journal after each transaction, so between saves only
            // the database file sits on the drive.
            _dbContext.Database.EnsureCreated();
            _dbContext.Database.ExecuteSqlRaw("PRAGMA journal_mode=delete;");
        }

        /// <summary>
        /// Reports zero until a download group exists. On the install path, percentages are
        /// averaged: 40% downloaded and 60% transferred gives 50%. Transfer time assumes 2 MB per
        /// second, so 10 MB still to transfer adds 5 seconds to the download estimate.
        /// </summary>
        public OperationProgress GetProgress()
        {
            OperationProgress operationProgress;
            lock (_progressLock)
            {
                if (_downloadProgress == null)
                {
                    operationProgress = new OperationProgress(0, null, 0, 0);
                }
                else
                {
                    var dp = _downloadProgress.Get();
                    var tleDp = dp.GetTimeLeft();
                    // Falls back to the group's own estimate while the reporter cannot yet compute
                    // a time left.
                    var tle = tleDp ?? _downloadProgress.EstimatedDuration;
                    var tp = _transferProgress?.Get();
                    // True when there is no transfer group or it has no total, as on the update
                    // path.
                    if (tp is not { TotalBytes: { } })
                    {
                        operationProgress = new OperationProgress(dp.GetPctComplete(), tle, dp.Rate, null);
                    }
                    else
                    {
                        var tpTotalBytes = (double) tp.TotalBytes;
                        var tpTimeLeft = TimeSpan.FromSeconds((tpTotalBytes - tp.CurrentBytes) / 2_097_152d /*2 MB per second*/);
                        var pctComplete = (dp.GetPctComplete() + tp.GetPctComplete()) / 2;
                        var overallTimeLeft = tle + tpTimeLeft;
                        operationProgress = new OperationProgress(pctComplete, overallTimeLeft, dp.Rate, tp.Rate);
                    }
                }
            }

            return operationProgress;
        }

        public void Dispose()
        {
            _timer.Dispose();
            _dbContext.Dispose();
        }

        /// <summary>
        /// Records drive details for analytics before any work starts. The exception filter reads
        /// drive readiness at the moment of failure. Any error raised while the drive is gone
        /// becomes a cancellation and is not tracked. Every other error is tracked and rethrown
        /// with its stack intact.
        /// </summary>
        protected override async Task ExecuteAsync()
        {
            _analyticsInfo = new AnalyticsInfo(_chart.ScrId, _driveInfo.Name, _driveInfo.DriveFormat,
                _driveInfo.AvailableFreeSpace);

            try
            {
                await RunUpdateAsync();
            }
            catch (Exception oce) when (!_driveInfo.IsReady)
            {
                throw new OperationCanceledException("Device Disconnected", oce);
            }
            catch (Exception ex)
            {
                Analytics.TrackException(ex, true, new OperationContext(Id, Name), "MarineChartSubscriptionAnalytics",
                    _analyticsInfo!);
                throw;
            }
        }

        /// <summary>
        /// Estimates bytes for the local cache as the sum of all archives' uncompressed sizes plus
        /// the manifest size, minus the length of each cached file that already exists. For
        /// example, archives of 300 and 200, a manifest of 10, and one archive already cached at
        /// 120 give 390.
        /// </summary>
        public long ComputerSpaceNeeded(ChartSubscriptionDownloadInfo subscriptionDownloadInfo)
        {
            var (compressedFileDownloadInfos, manifestFileDownloadInfo) = subscriptionDownloadInfo;
            var (fileSize, md5Bytes, url) = manifestFileDownloadInfo;
            var totalBytes = compressedFileDownloadInfos.Sum(x => x.TotalUncompressedFileSize) + fileSize;

            // remove any bytes we already have
            foreach (var compressedFileDownloadInfo in compressedFileDownloadInfos)
            {
                // BitConverter.ToString yields dash-separated uppercase hex pairs. With the dashes
                // removed, this is the same cache file name that DownloadFile writes, so existing
                // files are found.
                var md5 = BitConverter.ToString(compressedFileDownloadInfo.Md5).Replace("-", string.Empty);
                var fi = _fileSystem.FileInfo.New(GetChartDestination(md5));
                if (fi.Exists) totalBytes -= fi.Length;
            }

            var manifestMd5 = BitConverter.ToString(md5Bytes).Replace("-", string.Empty);
            var fileInfo = _fileSystem.FileInfo.New(GetChartDestination(manifestMd5));
            if (fileInfo.Exists) totalBytes -= fileInfo.Length;

            return totalBytes;
        }

        /// <summary>
        /// Estimates bytes the drive must gain. With installed tiles, it first asks the server for
        /// per-file updates and sums their deltas over the 1 MB buffer. If there are none, it
        /// downloads the manifest and compares creation days. A drive with no tiles gets the full
        /// uncompressed total plus the manifest size, with no buffer.
        /// </summary>
        public async Task<long> SdSpaceNeeded()
        {
            var buffer = (long) ManifestDbSizeBuffer;
            if (_dbContext.MapTiles?.Any() == true)
            {
                // Keys are lowercased file names, so lookups ignore case. Two rows differing only
                // by case would make ToDictionaryAsync throw.
                var existingMapTiles = await _dbContext.MapTiles.ToDictionaryAsync(x => x.FileName.ToLower());
                var fileNames = existingMapTiles
                    .Select(x => new ManifestFileInfo(x.Value.MapId, x.Value.FileName, x.Value.ProductIdentifier))
                    .ToArray();
                var fileDownload = await _marineSubscriptionService.GetUpdatedChartFileDownload(fileNames);
                // SingleOrDefault throws if the server returns more than one entry for this chart.
                var operation = fileDownload.SubscriptionDownloadInfos.SingleOrDefault(i => i.ScrId == _chart.ScrId);
                if (operation != null && operation.FileDownloadInfos.Sum(i => i.FileSize) > 0)
                {
                    foreach (var fileDownloadInfo in operation.FileDownloadInfos)
                    {
                        if (!existingMapTiles.TryGetValue(fileDownloadInfo.FileName.ToLower(), out var tile))
                        {
                            // A file not yet installed needs its full size.
                            buffer += fileDownloadInfo.FileSize;
                        }
                        else if (!string.Equals(fileDownloadInfo.Md5, tile.Md5, StringComparison.OrdinalIgnoreCase))
                        {
                            // A changed file needs only the size difference, which can be
                            // negative: 500 replacing 300 adds 200.
                            buffer += fileDownloadInfo.FileSize - tile.FileSize;
                        }
                        else if (fileDownloadInfo.RemoveFile)
                        {
                            // An unchanged file marked for removal frees its space.
                            buffer -= tile.FileSize;
                        }
                    }

                    return buffer;
                }

                var chartSubscriptionDownloadInfo =
                    await _marineSubscriptionService.GetChartSubscriptionDownloadInfo(_chart);
                // Side effect: this downloads the manifest to the local cache and replaces
                // _newMapTiles.
                await DownloadManifestFile(chartSubscriptionDownloadInfo.ManifestFileDownloadInfo);
                foreach (var newMapTile in _newMapTiles)
                {
                    // Tiles without a name, or not yet on the drive, count in full.
                    if (newMapTile.FileName == null ||
                        !existingMapTiles.TryGetValue(newMapTile.FileName.ToLower(), out var existingMapTile))
                    {
                        buffer += newMapTile.FileSize;
                        continue;
                    }

                    // Only a newer creation day adds the size difference. An equal or older tile
                    // adds nothing because extraction will skip it.
                    if (newMapTile.CreationDay > existingMapTile.CreationDay)
                    {
                        buffer += newMapTile.FileSize - existingMapTile.FileSize;
                    }
                }

                return buffer;
            }

            var (compressedFileDownloadInfos, manifestFileDownloadInfo) =
                await _marineSubscriptionService.GetChartSubscriptionDownloadInfo(_chart);
            return compressedFileDownloadInfos.Sum(x => x.TotalUncompressedFileSize) + manifestFileDownloadInfo.FileSize;
        }

        private async Task RunUpdateAsync()
        {
            // The unlock file is written before any space check. A write failure is logged and
            // rethrown, which ends the operation.
            var gmaInfos = (await _marineSubscriptionService.GetChartSubscriptionUnlocks()).GmaInfos;
            var gmaInfo = gmaInfos.SingleOrDefault(i => i.ScrId == _chart.ScrId);
            if (gmaInfo != null)
            {
                try
                {
                    File.WriteAllBytes(
                        Path.Combine(_driveInfo.Name, GmaPath, $"{gmaInfo.ScrId}.gma"),
                        Convert.FromBase64String(gmaInfo.Gma));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "MarineChartSubscriptionUpdateOperation unable to write Gma file.");
                    throw;
                }
            }

            // Computed once here and used by every space check below.
            var sdSpaceNeeded = await SdSpaceNeeded();
            _analyticsInfo!.SdSpaceNeeded = sdSpaceNeeded.ToString();
            var driveFreeSpace = _driveInfo.AvailableFreeSpace;
            // A drive with tiles asks the server again. When it reports bytes to fetch, the
            // operation runs as an update and returns before the install path.
            if (_dbContext.MapTiles?.Any() == true)
            {
                var fileNames = _dbContext.MapTiles
                    .Select(i => new ManifestFileInfo(i.MapId, i.FileName, i.ProductIdentifier)).ToArray();
                var fileDownload = await _marineSubscriptionService.GetUpdatedChartFileDownload(fileNames);
                if (fileDownload != null)
                {
                    var operation = fileDownload.SubscriptionDownloadInfos.SingleOrDefault(i => i.ScrId == _chart.ScrId);
                    // A null operation makes this comparison null, which is not greater than zero,
                    // so it falls through as an additional or resumed install.
                    if (operation?.FileDownloadInfos.Sum(i => i.FileSize) > 0)
                    {
                        _analyticsInfo.OperationType = OperationType.Update;
                        if (driveFreeSpace < sdSpaceNeeded)
                            throw new OperationException("Not enough space for marine chart subscription update " +
                                                         $"download. Needed: {sdSpaceNeeded}, Available : {driveFreeSpace}");
                        // Only a download group is created, so GetProgress reports no transfer
                        // figures for updates.
                        lock (_progressLock)
                        {
                            _downloadProgress = new ProgressReporterGroup(operation.FileDownloadInfos.Sum(i => i.FileSize),
                                10_485_760 /*10 MB*/);
                        }

                        foreach (var fileDownloadInfo in operation.FileDownloadInfos)
                        {
                            await DownloadUpdateFile(fileDownloadInfo);
                        }

                        return;
                    }

                    _analyticsInfo.OperationType = OperationType.AdditionalOrResumedInstall;
                }
            }
            else
            {
                _analyticsInfo.OperationType = OperationType.NewInstall;
            }

            // The install path covers new installs, resumed or additional installs, and the case
            // where the server gave no update response.
            var additionalOrResumeInstallInfo =
                await _marineSubscriptionService.GetChartSubscriptionDownloadInfo(_chart);
            var computerSpaceNeeded = ComputerSpaceNeeded(additionalOrResumeInstallInfo);
            // An empty MD5 makes GetChartDestination return the cache folder itself, whose root
            // names the local drive that is checked.
            var computerDriveFreeSpace =
                _fileSystem.DriveInfo.New(Path.GetPathRoot(GetChartDestination(string.Empty))).AvailableFreeSpace;
            if (computerDriveFreeSpace < computerSpaceNeeded)
                throw new OperationException("Not enough space for marine chart subscription download. " +
                                             $"Needed: {computerSpaceNeeded}, " +
                                             $"Available : {computerDriveFreeSpace}");

            var driveTotalSpace = _driveInfo.TotalSize;
            // Only additional or resumed installs are compared against the drive's current free
            // space. Every install is compared against its total size below.
            if (_analyticsInfo.OperationType == OperationType.AdditionalOrResumedInstall &&
                driveFreeSpace < sdSpaceNeeded)
                throw new OperationException("Not enough space for MarineChartSubscriptionUpdateOperation download. " +
                                             $"Needed: {sdSpaceNeeded}, Available : {driveFreeSpace}");

            if (driveTotalSpace < sdSpaceNeeded)
                throw new OperationException("Not enough space for MarineChartSubscriptionUpdateOperation download. " +
                                             $"Needed: {sdSpaceNeeded}, Available : {driveTotalSpace}");

            // Download progress counts compressed bytes plus the manifest. Transfer progress
            // counts uncompressed bytes written to the drive.
            var downloadBytes = additionalOrResumeInstallInfo.CompressedFileDownloadInfos.Sum(x => x.CompressedFileSize)
                                + additionalOrResumeInstallInfo.ManifestFileDownloadInfo.FileSize;
            var transferBytes = additionalOrResumeInstallInfo.CompressedFileDownloadInfos.Sum(x =>
                x.TotalUncompressedFileSize);
            lock (_progressLock)
            {
                _downloadProgress = new ProgressReporterGroup(downloadBytes, 10_485_760 /*10 MB*/);
                _transferProgress = new ProgressReporterGroup(transferBytes, 2_097_152 /*2 MB*/);
            }

            // Must run before extraction, which filters archive entries by _newMapTiles.
            await DownloadManifestFile(additionalOrResumeInstallInfo.ManifestFileDownloadInfo);

            foreach (var compressedFileDownloadInfo in additionalOrResumeInstallInfo.CompressedFileDownloadInfos)
            {
                await DownloadAndExtractCompressedFile(compressedFileDownloadInfo);
            }
        }

        /// <summary>
        /// Stores the manifest in the cache under its MD5 name, then opens that file as its own
        /// SQLite database on a worker thread. All of its rows are loaded into _newMapTiles,
        /// replacing any earlier set.
        /// </summary>
        private async Task DownloadManifestFile(ManifestFileDownloadInfo manifestFileDownloadInfo)
        {
            var (fileSize, md5Bytes, url) = manifestFileDownloadInfo;
            var md5String = BitConverter.ToString(md5Bytes).Replace("-", string.Empty);
            await DownloadFile(fileSize, md5String, new Uri(url));

            await Task.Run(() =>
            {
                var options = new DbContextOptionsBuilder<MarineChartManifestDbContext>()
                    .UseSqlite($"Data Source={GetChartDestination(md5String)};");
                var dbContext = new MarineChartManifestDbContext(options);
                _newMapTiles = dbContext.MapTiles?.ToArray() ?? Array.Empty<MapTile>();
            });
        }

        /// <summary>
        /// The archive is cached under its MD5 name and then unpacked into the drive's charts
        /// folder.
        /// </summary>
        private async Task DownloadAndExtractCompressedFile(CompressedFileDownloadInfo compressedFileDownloadInfo)
        {
            var (fileSize, md5Bytes, url, _) = compressedFileDownloadInfo;
            var md5 = BitConverter.ToString(md5Bytes).Replace("-", string.Empty);
            await DownloadFile(fileSize, md5, new Uri(url));
            await ExtractZipFileToDirectory(GetChartDestination(md5), Path.Combine(_driveInfo.Name, ChartsPath));
        }

        /// <summary>
        /// Rejects any entry that resolves outside the destination. For example, an entry named
        /// with a leading parent segment under E:\dorleren\charts resolves to E:\dorleren and
        /// throws, aborting the whole archive. Entries with an empty name are folders. Files
        /// missing from _newMapTiles are ignored.
        /// </summary>
        private async Task ExtractZipFileToDirectory(string sourceZipFilePath, string destinationDirectoryName)
        {
            using (var archive = ZipFile.Open(sourceZipFilePath, ZipArchiveMode.Read))
            {
                var dir = Directory.CreateDirectory(destinationDirectoryName).FullName;
                foreach (var file in archive.Entries)
                {
                    var completeFileName = Path.GetFullPath(Path.Combine(dir, file.FullName));
                    if (!IsWithinDirectory(completeFileName, dir))
                    {
                        throw new IOException("Trying to extract file outside of destination directory.");
                    }

                    var directory = Path.GetDirectoryName(completeFileName)!;
                    if (string.IsNullOrWhiteSpace(file.Name))
                    {
                        Directory.CreateDirectory(directory);
                        continue;
                    }

                    if (_newMapTiles.FirstOrDefault(x =>
                            string.Equals(x.FileName, file.Name, StringComparison.OrdinalIgnoreCase)) is { } newMapTile)
                    {
                        // An existing file with a record that is not newer is kept, but its bytes
                        // still count toward transfer progress so the percentage can reach 100.
                        if (File.Exists(completeFileName))
                        {
                            var oldMapTile =
                                _dbContext.MapTiles?.SingleOrDefault(x =>
                                    EF.Functions.Like(x.FileName, newMapTile.FileName));
                            if (oldMapTile != null)
                            {
                                if (newMapTile.CreationDay <= oldMapTile.CreationDay)
                                {
                                    lock (_progressLock)
                                    {
                                        _transferProgress?.GetReporter(file.Length).SetExistingBytes(file.Length);
                                    }

                                    continue;
                                }

                                // Only the tracked deletion happens here. The replacement row is
                                // added after extraction, and both are saved together once the
                                // loop ends.
                                _dbContext.Remove(oldMapTile);
                            }
                        }

                        Directory.CreateDirectory(directory);
                        // Retries an IOException five times, five seconds apart, which allows up
                        // to six attempts and about 25 seconds of waiting. The existing file is
                        // overwritten.
                        Policy.Handle<IOException>()
                            .WaitAndRetry(5, _ => TimeSpan.FromSeconds(5))
                            .Execute(() =>
                            {
                                file.ExtractToFile(completeFileName, true);
                                _analyticsInfo!.LastSuccessfulFileExtracted = completeFileName;
                            });
                        lock (_progressLock)
                        {
                            _transferProgress?.GetReporter(file.Length).SetExistingBytes(file.Length);
                        }

                        _dbContext.Add(newMapTile);
                    }
                }

                // All row changes from this archive are saved in one call, with the same retry
                // policy.
                await Policy.Handle<IOException>()
                    .WaitAndRetryAsync(5, _ => TimeSpan.FromSeconds(5))
                    .ExecuteAsync(UpdateDatabase);
            }
        }

        /// <summary>
        /// Handles one server file on the update path. The destination is built from
        /// server-supplied folder and name, and it must resolve strictly inside the charts folder,
        /// not onto the folder itself. After that the file is skipped if unchanged, deleted if
        /// flagged, or otherwise replaced through a temporary file.
        /// </summary>
        private async Task DownloadUpdateFile(FileDownloadInfo fdi)
        {
            var mapTile = _dbContext.MapTiles?.SingleOrDefault(x => EF.Functions.Like(x.FileName, fdi.FileName));
            var chartsDirectory = _fileSystem.Path.GetFullPath(Path.Combine(_driveInfo.Name, ChartsPath));
            var destination =
                _fileSystem.Path.GetFullPath(Path.Combine(chartsDirectory, fdi.DownloadFilePath, fdi.FileName));
            if (!IsWithinDirectory(destination, chartsDirectory) ||
                string.Equals(destination.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar),
                    chartsDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar),
                    StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("Chart file path resolves outside of the charts directory.");
            }

            // A matching MD5 and length returns here before the removal flag is checked, and
            // counts as already downloaded.
            if (mapTile != null && string.Equals(fdi.Md5, mapTile.Md5, StringComparison.OrdinalIgnoreCase))
            {
                var fileInfo = _fileSystem.FileInfo.New(destination);
                if (fileInfo.Exists && fdi.FileSize == fileInfo.Length)
                {
                    lock (_progressLock)
                    {
                        _downloadProgress?.GetReporter(fdi.FileSize).SetExistingBytes(fdi.FileSize);
                    }

                    return;
                }
            }

            if (fdi.RemoveFile)
            {
                // The database row is removed only when one exists. The file is deleted
                // regardless.
                _fileSystem.File.Delete(destination);

                if (mapTile != null)
                {
                    _dbContext.MapTiles.Remove(mapTile);
                    await Policy.Handle<IOException>()
                        .WaitAndRetryAsync(5, _ => TimeSpan.FromSeconds(5))
                        .ExecuteAsync(UpdateDatabase);
                }

                return;
            }

            // The download lands beside the destination, not in the cache, so the old file stays
            // in place until the new one has fully arrived.
            var destinationTempFile = $"{destination}.tmp";
            await DownloadFile(fdi.FileSize, fdi.Md5, new Uri(fdi.Url), destinationTempFile);

            // The old row is removed and saved before the file swap. A separate row for the new
            // file is added afterwards.
            if (mapTile != null)
            {
                _dbContext.MapTiles.Remove(mapTile);
                await Policy.Handle<IOException>()
                    .WaitAndRetryAsync(5, _ => TimeSpan.FromSeconds(5))
                    .ExecuteAsync(UpdateDatabase);
            }

            // File.Delete does nothing when the file is absent, so first-time downloads pass
            // through this line too.
            _fileSystem.File.Delete(destination);
            _fileSystem.File.Move(destinationTempFile, destination);
            _analyticsInfo!.SuccessfulFilesCopied++;

            // FileFlags is parsed as hexadecimal, so "1F" is stored as 31. Boolean flags are
            // stored as 0 or 1.
            mapTile = new MapTile
            {
                CreationDay = fdi.CreationDay,
                DownloadedFilePath = fdi.DownloadFilePath,
                Expires = fdi.Expires ? 1 : 0,
                FileFlags = Convert.ToInt64(fdi.FileFlags, 16),
                FileName = fdi.FileName,
                FileSize = fdi.FileSize,
                MapId = fdi.MapId,
                Md5 = fdi.Md5,
                ProductIdentifier = fdi.ProductIdentifier,
                RemoveFile = fdi.RemoveFile ? 1 : 0
            };
            _dbContext.Add(mapTile);

            await Policy.Handle<IOException>()
                .WaitAndRetryAsync(5, _ => TimeSpan.FromSeconds(5))
                .ExecuteAsync(UpdateDatabase);
        }

        /// <summary>
        /// Strips the old token parameter and keeps any other query values. A query holding the
        /// token and x=1 becomes just ?x=1, and a query holding only the token leaves a bare path.
        /// The URL is then tokenized again. Without a download group the reporter is null. The
        /// analytics counter rises only when the download manager returns without throwing.
        /// </summary>
        private async Task DownloadFile(long fileSize, string md5, Uri downloadUrl, string? destination = null)
        {
            var nameValueCollection = HttpUtility.ParseQueryString(downloadUrl.Query);
            //remove old token from file URL as URL will be tokenized again.
            nameValueCollection.Remove("garmindlm");
            downloadUrl = nameValueCollection.Count > 0
                ? new Uri($"{downloadUrl.GetLeftPart(UriPartial.Path)}?{nameValueCollection}")
                : new Uri(downloadUrl.GetLeftPart(UriPartial.Path));

            ProgressReporter? progressReporter;
            lock (_progressLock)
            {
                progressReporter = _downloadProgress?.GetReporter(fileSize);
            }

            var downloadable = new Downloadable(downloadUrl.GetTokenized(), fileSize, md5,
                destination ?? GetChartDestination(md5), progressReporter);
            await _downloadManager.DownloadFileAsync(downloadable, CancellationToken);
            if (_analyticsInfo != null) _analyticsInfo.SuccessfulDownloads++;
        }

        private static string GetChartDestination(string md5)
        {
            // Cache files live under local application data, in a folder named after the running
            // program without its extension, so each program gets its own cache.
            var progName = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
            var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return Path.Combine(localAppData, "Dorleren", progName, "charts", md5);
        }

        /// <summary>
        /// Compares case-insensitively after trimming trailing separators. The separator appended
        /// to the prefix stops E:\charts2 from counting as inside E:\charts.
        /// </summary>
        private static bool IsWithinDirectory(string fullPath, string directory)
        {
            var trimmed = directory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var trimmedPath = fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return string.Equals(trimmedPath, trimmed, StringComparison.OrdinalIgnoreCase) ||
                   fullPath.StartsWith(trimmed + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Wrapped by the retry policies. The counter rises only after a save succeeds.
        /// </summary>
        private async Task UpdateDatabase()
        {
            await _dbContext.SaveChangesAsync();
            _analyticsInfo!.SuccessfulDbUpdates++;
        }

        /// <summary>
        /// Runs on a thread-pool thread. Once cancellation is requested, later ticks do nothing,
        /// and disposing the timer stops further ticks after a disconnect.
        /// </summary>
        private void TimerTick(object? state)
        {
            if (_driveInfo.IsReady || CancellationToken.IsCancellationRequested) return;
            Log.Error($"MarineChartSubscriptionUpdateOperation stopping due to {_driveInfo.Name}" +
                      $" drive being disconnected.");
            Cancel();
            _timer.Dispose();
        }

        /// <summary>
        /// Mutable record sent with tracked exceptions. Its counters and last-extracted path show
        /// how far the run got before failing.
        /// </summary>
        private class AnalyticsInfo
        {
            public OperationType OperationType { get; set; } = OperationType.Unknown;
            /// <summary>
            /// Stored as text so "Unknown" remains when the failure happens before the estimate is
            /// made.
            /// </summary>
            public string SdSpaceNeeded { get; set; } = "Unknown";
            public string LastSuccessfulFileExtracted { get; set; } = "";

            public AnalyticsInfo(string chartScrId, string sdDriveName, string sdDriveFormat, long sdFreeSpace)
            {
                ChartScrId = chartScrId;
                SdDriveName = sdDriveName;
                SdDriveFormat = sdDriveFormat;
                SdFreeSpace = sdFreeSpace;
            }

            public string ChartScrId { get; }
            public string SdDriveName { get; }
            public string SdDriveFormat { get; }
            public long SdFreeSpace { get; }
            public int SuccessfulDownloads { get; set; }
            public int SuccessfulFilesCopied { get; set; }
            public int SuccessfulDbUpdates { get; set; }
        }
    }
}
