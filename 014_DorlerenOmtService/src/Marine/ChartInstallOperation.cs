/*
 * Downloads one or more marine chart images and their additions, builds or copies each onto an
 * installation volume, then writes device unlock files and looks up display names for the unlocked
 * devices. The constructor checks the request and its dependencies, and defers computing the chart
 * projection (paths, sizes, free space) until RunAsync starts. RunAsync reports the preparing
 * phase, validates the projection and seeds progress totals, then runs every part concurrently
 * while computer sleep is held off. All concurrent part tasks report through the one shared
 * SubProgressAggregator, keyed by part number and phase. After every part finishes, unlocks are
 * fetched once for the chart region and written while the display-info request runs alongside.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Application.Analytics;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Map.Build;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Shared.IO;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Shared.Net;
using Dorleren.Omt.Util.Progress;
using Networking;
using Networking.Omt;
using Networking.Omt.Dto.MarineChartService;
using NLog;

namespace Dorleren.Omt.Service.Marine
{
    public class ChartInstallOperation : IAsyncRunnable<ChartInstallResponse>
    {
        public const long MaxInstallationVolumeSize = 34359720776L;

        /// <summary>
        /// Binary gigabyte, used as a safety margin when choosing where the temporary build file
        /// goes.
        /// </summary>
        private const int OneGigabyte = 1024 * 1024 * 1024;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IAccount m_account;
        private readonly IReadOnlyList<ChartImage> m_images;
        private readonly string m_installPath;

        private readonly HttpClient m_httpClient;
        private readonly IFileDownloader m_fileDownloader;
        private readonly IDeviceService m_deviceService;
        /// <summary>
        /// Created once per operation for the account's customer, so every unlock request in this
        /// operation is made for that customer.
        /// </summary>
        private readonly IMarineChartService _marineChartService;

        /// <summary>
        /// Deferred so the projection is computed when RunAsync starts, not at construction.
        /// </summary>
        private readonly Func<Task<IChartProjection>> m_projector;

        /// <summary>
        /// Shared by every concurrent part task and by the Express info getters; its totals are
        /// seeded in SetupInitialProgress before any transfer starts.
        /// </summary>
        private readonly SubProgressAggregator m_statusAggregator;

        private readonly IComputerPowerUtil m_computerPowerUtil;
        private readonly IProgress<IOperationStatus> m_progress;
        private readonly MapBuildQueue m_buildQueue;
        private readonly IFileUtil m_fileUtil;

        private readonly Networking.Omt.Dto.MarineChartService.IChartInfo m_chartInfo;
        private readonly string m_productName;
        private readonly bool m_allowOverwrite;
        /// <summary>
        /// Selected and recommended fields both take the same region id and product name from the
        /// request.
        /// </summary>
        private readonly ExpressMapUpdateInfo m_expressMapUpdateInfo;

        public OperationToken Token { get; }

        public ChartInstallOperation(ChartInstallRequest request,
            IProgress<IOperationStatus> progress,
            IFileDownloader fileDownloader,
            HttpClient httpClient,
            IComputerPowerUtil computerPowerUtil,
            Func<ChartInstallRequest, Task<IChartProjection>> projectionFactory,
            MapBuildQueue buildQueue,
            IFileUtil fileUtil,
            IDeviceService deviceService,
            Func<CustomerGuid, IMarineChartService> marineChartServiceFactory)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            if (request.Account == null) throw new ArgumentException("request.Account can not be null");
            if (request.ChartImages == null || !request.ChartImages.Any())
                throw new ArgumentException("request.ChartImages can not be empty");
            if (request.ChartInfo == null) throw new ArgumentException("request.ChartInfo can not be null");
            if (string.IsNullOrWhiteSpace(request.InstallPath))
                throw new ArgumentException("request.InstallPath can not be empty");
            if (fileDownloader == null) throw new ArgumentNullException(nameof(fileDownloader));
            if (projectionFactory == null) throw new ArgumentNullException(nameof(projectionFactory));
            if (computerPowerUtil == null) throw new ArgumentNullException(nameof(computerPowerUtil));
            if (buildQueue == null) throw new ArgumentNullException(nameof(buildQueue));
            if (fileUtil == null) throw new ArgumentNullException(nameof(fileUtil));
            if (deviceService == null) throw new ArgumentNullException(nameof(deviceService));

            m_account = request.Account;
            m_images = request.ChartImages.AsReadOnly();
            m_chartInfo = request.ChartInfo;
            m_installPath = request.InstallPath;
            m_allowOverwrite = request.AllowOverwrite;
            m_productName = request.ProductName;
            m_fileDownloader = fileDownloader;
            m_httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            m_computerPowerUtil = computerPowerUtil;
            m_progress = progress;
            m_buildQueue = buildQueue;
            m_fileUtil = fileUtil;
            m_deviceService = deviceService;
            // The account's CustomerGuid string is parsed with new Guid, which throws
            // FormatException when the string is not a valid GUID.
            _marineChartService = marineChartServiceFactory(new CustomerGuid(new Guid(m_account.CustomerGuid)));
            m_expressMapUpdateInfo = new ExpressMapUpdateInfo
            {
                GroupCode = request.ChartInfo.GroupCode,
                MajorVersion = request.ChartInfo.MajorVersion,
                MinorVersion = request.ChartInfo.MinorVersion,
                PartNumber = request.ChartInfo.SellableChartRegionId,
                RecommendedContentPartNumber = request.ChartInfo.SellableChartRegionId,
                SelectedContentPartNumber = request.ChartInfo.SellableChartRegionId,
                SelectedContentDisplayName = request.ProductName,
                RecommendedContentDisplayName = request.ProductName,
            };
            Token = new OperationToken(Guid.NewGuid(), OperationType.ChartInstall, request.Account.CustomerGuid);
            // The aggregator is labelled with the first image's part number, which the earlier
            // empty check guarantees exists.
            m_statusAggregator = new SubProgressAggregator(Token,
                OperationType.ChartInstall,
                request.ChartImages.First().PartNumber);

            m_projector = () => projectionFactory(request);
        }

        public async Task<ChartInstallResponse> RunAsync(CancellationToken token)
        {
            // Order matters: the projection must exist before Validate can reject the install and
            // before progress totals can be seeded, and PreparationComplete is set only after
            // both.
            m_statusAggregator.SetPhase(Phase.Preparing).ReportTo(m_progress);
            var projection = await m_projector();
            Validate(projection);
            SetupInitialProgress(projection);

            m_statusAggregator.PreparationComplete = true;

            // The linked source lets this method cancel in-flight work on failure without
            // cancelling the caller's token.
            using (var innerCts = CancellationTokenSource.CreateLinkedTokenSource(token))
            {
                try
                {
                    m_computerPowerUtil.TryPreventComputerSleep();
                    return await InstallChartAsync(m_images, m_chartInfo, projection, innerCts.Token);
                }
                catch
                {
                    // Cancels the linked token so any work still observing it stops, then rethrows
                    // the original exception unchanged.
                    innerCts.Cancel();
                    throw;
                }
                finally
                {
                    // Runs on success, failure and cancellation, so sleep is restored whenever it
                    // was held off.
                    m_computerPowerUtil.TryRestoreComputerSleep();
                }
            }
        }

        /// <summary>
        /// Registers a zero-progress entry with its total for every image, addition and build
        /// output, so overall progress has its denominators before any bytes move; a part with no
        /// Downloadable is registered with a total of 0.
        /// </summary>
        private void SetupInitialProgress(IChartProjection projection)
        {
            foreach (var chartImage in m_images ?? Enumerable.Empty<ChartImage>())
            {
                m_statusAggregator.UpdateSubPhaseProgress(chartImage.PartNumber, Phase.MarineChart,
                    new TransferProgressBytes(0, chartImage.Deliverable.Downloadable?.Size ?? 0, 0));

                foreach (var addition in chartImage.Additions ?? Enumerable.Empty<ChartAddition>())
                {
                    m_statusAggregator.UpdateSubPhaseProgress(addition.PartNumber, Phase.MarineChart,
                        new TransferProgressBytes(0, addition.Downloadable?.Size ?? 0, 0));
                }
            }

            foreach (var buildSize in projection.BuildSizes ?? Enumerable.Empty<KeyValuePair<string, long>>())
            {
                m_statusAggregator.UpdateSubPhaseProgress(buildSize.Key, Phase.Building,
                    new TransferProgressBytes(0, buildSize.Value, 0));
            }
        }

        /// <summary>
        /// Checks run in order and the first failing one throws, before any file is downloaded or
        /// deleted.
        /// </summary>
        private void Validate(IChartProjection projection)
        {
            if (!projection.InstallationPathExists)
                throw new IOException("installation path does not exist");

            if (projection.IsInstallationVolumeReadOnly)
                throw new ReadOnlyException(m_installPath);

            // A null computer free space is treated as unlimited, so this check then always
            // passes.
            var computerCapacity = projection.ComputerVolumeFreeSpace ?? long.MaxValue;
            var computerFreeSpace = projection.ComputerVolumeExpectedFreeSpace;
            if (computerFreeSpace > computerCapacity)
                throw new NotEnoughDiskSpaceException("Insufficient space on computer to download chart", computerFreeSpace,
                    projection.ComputerVolumeCapacity);

            var installCapacity = projection.InstallVolumeCapacity;
            // A null expected free space on the install volume is treated as unlimited; for
            // example, BuiltSize 5 GB against 4 GB free throws NotEnoughSpaceException.
            var installFreeSpace = projection.InstallVolumeExpectedFreeSpace ?? long.MaxValue;
            var builtSize = projection.BuiltSize;

            if (builtSize > installFreeSpace)
                throw new NotEnoughSpaceException("Insufficient space on installation volume to install chart", builtSize, installCapacity);

            // Critical files may be replaced only when the request set AllowOverwrite.
            if (projection.CriticalFilesOverwritten.Any() && !m_allowOverwrite)
                throw new OverwriteException(projection.CriticalFilesOverwritten.ToArray());
        }

        /// <summary>
        /// Starts one task per image deliverable and per addition all at once, with no limit on
        /// concurrency.
        /// </summary>
        private async Task<ChartInstallResponse> InstallChartAsync(IReadOnlyList<ChartImage> chartImages, Networking.Omt.Dto.MarineChartService.IChartInfo chartInfo,
            IChartProjection projection, CancellationToken token)
        {
            var tasks = new List<Task>();
            foreach (var image in chartImages)
            {
                tasks.Add(DownloadAndTransferAsync(image.Deliverable, image.PartNumber, image.UpdateKey, projection, token));
                foreach (var addition in image.Additions ?? Enumerable.Empty<ChartAddition>())
                {
                    tasks.Add(DownloadAndTransferAsync(addition, addition.PartNumber, addition.UpdateKey, projection, token));
                }
            }

            // Waits for every part; if any task faults, the await throws one of the exceptions and
            // the unlock step is never reached.
            await Task.WhenAll(tasks);

            m_statusAggregator.SetPhase(Phase.Finalizing).ReportTo(m_progress);
            // Unlocks are requested once for the whole chart region, only after every part is
            // installed.
            var unlock = await _marineChartService.GetChartUnlocksAsync(chartInfo.SellableChartRegionId);

            var response = unlock;
            // Unlock files are written on the thread pool while the display-info request runs; an
            // exception from writing surfaces at the await below.
            var writeTask = Task.Run(() => WriteUnlocks(response, projection), token);

            var getDisplayInfoTask = GetDisplayInfoAsync(response, token);

            await writeTask;

            var deviceDisplayRes = await getDisplayInfoTask;
            // When display info fails or is cancelled it is null, so the response carries null
            // devices rather than failing.
            return new ChartInstallResponse(m_productName, deviceDisplayRes?.DisplayDevices);
        }

        private async Task DownloadAndTransferAsync(IContentDeliverable deliverable, string partNumber, IUpdateKey updateKey,
            IChartProjection projection, CancellationToken token)
        {
            // A part with no projected install path fails before anything is downloaded.
            projection.InstallationPaths.TryGetValue(partNumber, out var installPath);
            if (string.IsNullOrWhiteSpace(installPath))
            {
                throw new InvalidOperationException("Can't install chart part " + partNumber + " without a path.");
            }

            // The temp file sits beside the install path with a .tmp extension, e.g. charts/A.img
            // gives charts/A.tmp.
            string tempPath = Path.ChangeExtension(installPath, ".tmp");

            m_statusAggregator.SetSubPhase(partNumber, Phase.Downloading).ReportTo(m_progress);
            var downloaded = (await DownloadAsync(deliverable, updateKey, partNumber, token)).ToList();
            // A manifest in the download, found by a case-sensitive suffix match on manifest.xml,
            // means the part must be built; otherwise the downloaded image is copied as is.
            var manifestFile = downloaded.FirstOrDefault(x => x.FilePath.EndsWith("manifest.xml"));

            // The existing file at the install path is removed before building or copying, so a
            // later failure leaves no file there.
            m_fileUtil.DeleteFile(installPath);

            if (manifestFile != null)
            {
                // The temp file moves beside the downloaded files only if the computer has room
                // for everything plus 1 GiB, e.g. 20 GB free > 5 + 8 + 1 GB; a null free space
                // makes the comparison false, so it stays beside the install path.
                if (projection.ComputerVolumeFreeSpace > projection.ComputerVolumeExpectedFreeSpace + projection.BuiltSize + OneGigabyte)
                {
                    tempPath = Path.Combine(Path.GetDirectoryName(manifestFile.FilePath), Path.GetFileName(tempPath));
                    // Removes any stale temp file from an earlier run; File.Delete does not throw
                    // when the file is absent.
                    File.Delete(tempPath);
                }

                m_statusAggregator.SetSubPhase(partNumber, Phase.Building).ReportTo(m_progress);
                await BuildChartAsync(manifestFile, tempPath, partNumber, projection.BuildSizes?[partNumber] ?? 0, token);

                m_statusAggregator.SetSubPhase(partNumber, Phase.Copying).ReportTo(m_progress);
                CopyProgressDelegate progress = x =>
                    m_statusAggregator.UpdateSubPhaseProgress(partNumber, Phase.Copying, x).ReportTo(m_progress);
                // Moves the built temp file into place, reporting copy progress under this part
                // number.
                m_fileUtil.MoveFile(tempPath, installPath, progress);
            }
            else
            {
                // The image is the downloaded file whose key matches the deliverable's download
                // key; with no downloadable or no match the method returns without copying, and
                // the earlier delete still applies.
                var imageFile = downloaded.FirstOrDefault(x => x.DownloadableKey == deliverable.Downloadable?.DownloadKey);
                if (deliverable.Downloadable == null || imageFile == null) return;

                CopyProgressDelegate progress = x =>
                    m_statusAggregator.UpdateSubPhaseProgress(partNumber, Phase.Copying, x).ReportTo(m_progress);
                await Task.Run(() =>
                {
                    m_statusAggregator.SetSubPhase(partNumber, Phase.Copying);
                    m_fileUtil.CopyFile(imageFile.FilePath, installPath, progress);
                }, token);
            }
        }

        private async Task<IEnumerable<IDownloadFile>> DownloadAsync(IContentDeliverable deliverable, IUpdateKey updateKey,
            string partNumber, CancellationToken token)
        {
            // Files listed by the manifest URL take priority; the single Downloadable is used only
            // when there is no manifest URL or it listed nothing.
            var files = new List<IDownloadable>();
            if (deliverable.ManifestUrl != null)
            {
                files = (await m_httpClient.DownloadManifestAsync(deliverable.ManifestUrl, updateKey, deliverable.DownloadHosts)).ToList();
            }

            if (!files.Any() && deliverable.Downloadable != null)
            {
                files.Add(deliverable.Downloadable);
            }

            IProgress<ITransferProgress> progress = null;
            // Without a progress sink no progress object is created and the downloader gets null.
            if (m_progress != null)
            {
                progress = new Progress<ITransferProgress>(p =>
                    m_statusAggregator.UpdateSubPhaseProgress(partNumber, Phase.Downloading, p).ReportTo(m_progress));
            }

            var downloaded =
                await m_fileDownloader.DownloadDeliverablesAsync(files, token, progress);

            // A null result from the downloader becomes an empty sequence, which later sends the
            // part down the copy branch and returns early there.
            return downloaded ?? Enumerable.Empty<IDownloadFile>();
        }

        private Task<string> BuildChartAsync(IDownloadFile manifestFile, string destinationPath, string partNumber,
            long imageSize, CancellationToken cancelToken)
        {
            // The manifest is read synchronously before the build is queued; its directory is the
            // build source, and the destination path is split into directory and file name for the
            // queue.
            var xml = XElement.Load(manifestFile.FilePath);
            var manifest = new ImageManifest(xml);
            var srcDirectory = Path.GetDirectoryName(manifestFile.FilePath);
            var dstDirectory = Path.GetDirectoryName(destinationPath);
            var filename = Path.GetFileName(destinationPath);
            IProgress<ITransferProgress> progress = null;
            if (m_progress != null)
            {
                // Starting a day in the past makes the first report always pass the throttle.
                var lastReported = DateTime.Now.AddDays(-1);

                progress = new Progress<ITransferProgress>(p =>
                {
                    var now = DateTime.Now;
                    // Throttle to 2 progress reports a second
                    if (p.Completed < p.Total)
                    {
                        // Intermediate reports within half a second of the last one are dropped;
                        // the final report (Completed reaching Total) always goes through.
                        if (((now - lastReported).TotalSeconds) < 0.5) return;
                    }

                    // Rescales the builder's units to the projected image size, e.g. imageSize
                    // 1,000,000 and Total 500 give scale 2000, so Completed 250 reports 500,000
                    // bytes; a zero Total uses scale 1.
                    var scale = p.Total > 0 ? imageSize / p.Total : 1;


                    // Once the build reports completion, the full imageSize is reported instead of
                    // a scaled value.
                    var transferProgress = new TransferProgressBytes(p.Total > p.Completed ? (long) (p.Completed * scale) : imageSize,
                        imageSize, p.Rate * scale);

                    m_statusAggregator
                        .UpdateSubPhaseProgress(partNumber, Phase.Building, transferProgress)
                        .ReportTo(m_progress);
                    lastReported = now;
                });
            }

            return m_buildQueue.BuildMapAsync(
               manifest,
               srcDirectory,
               dstDirectory,
               progress,
               null,
               cancelToken, filename);
        }

        /// <summary>
        /// Non-blank unlock strings are joined with line breaks and written as UTF-8 to the unlock
        /// path only when at least one exists; a null response writes nothing.
        /// </summary>
        private void WriteUnlocks(ChartUnlocksResponse unlock, IChartProjection projection)
        {
            var gmapunlock = new StringBuilder();
            var unlocks = unlock?.DeviceUnlocks.Select(x => x.Unlock) ?? Enumerable.Empty<string>();
            foreach (var u in unlocks.Where(x => !string.IsNullOrWhiteSpace(x)))
            {
                if (gmapunlock.Length > 0) gmapunlock.AppendLine();
                gmapunlock.Append(u);
            }

            if (gmapunlock.Length > 0)
            {
                var bytes = Encoding.UTF8.GetBytes(gmapunlock.ToString());
                m_fileUtil.WriteFile(projection.UnlockInstallationPath, bytes);
            }

            // The Gma bytes get their own file, written only when non-empty.
            if (unlock != null && unlock.Gma.Any())
            {
                m_fileUtil.WriteFile(projection.GmaInstallationPath, unlock.Gma);
            }
        }

        private async Task<DeviceDisplayInfoResponse> GetDisplayInfoAsync(ChartUnlocksResponse unlock, CancellationToken token)
        {
            // Asks about every unit that received an unlock; a null unlock response sends an empty
            // unit list.
            var request = new DeviceDisplayInfoRequest
            {
                UnitIds = unlock?.DeviceUnlocks.Select(x => x.UnitId).ToList() ?? new List<long>(),
                Locale = m_account.Country?.Locale
            };
            try
            {
                var response = await m_deviceService.GetDeviceDisplayInfoAsync(request);

                // The request itself takes no token; cancellation is checked only after it
                // returns, and then the result is discarded.
                if (token.IsCancellationRequested)
                {
                    Logger.Debug("GetDisplayInfo cancelled");
                    return null;
                }

                return response;
            }
            catch (Exception ex)
            {
                // Any failure is logged and turned into null, so display info never fails the
                // install.
                Logger.Warn(ex, "Failed to get display info for unlocked devices");
                return null;
            }
        }

        private ExpressDownloadInfo GetDownloadInfo()
        {
            // Uses the first Downloading entry in the aggregator; bytes become kilobytes by
            // truncation, e.g. 1,536,000 bytes gives 1500 KB.
            var downloading = m_statusAggregator.PhaseProgresses.FirstOrDefault(p => p.Phase == Phase.Downloading);
            return new ExpressDownloadInfo
            {
                TransferredKb = (long)( (downloading?.Completed ?? 0.0) / 1024),
                ExpectedKb = (long)((downloading?.Total ?? 0.0) / 1024),
            };
        }

        private ExpressInstallInfo GetInstallInfo()
        {
            var copying = m_statusAggregator.PhaseProgresses.FirstOrDefault(p => p.Phase == Phase.Copying);
            var building = m_statusAggregator.PhaseProgresses.FirstOrDefault(p => p.Phase == Phase.Building);
            var completed = (copying?.Completed ?? 0.0) + (building?.Completed ?? 0.0);
            // Each phase's rate is weighted by its completed bytes, e.g. building 3000 bytes at
            // rate 100 and copying 1000 at rate 500 give (300,000 + 500,000) / 4000 = 200.
            var buildBytes = building != null ? (building.Rate * building.Completed) : 0.0;
            var copyBytes = copying != null ? (copying.Rate * copying.Completed) : 0.0;
            var avgRate = completed > 0 ? (buildBytes + copyBytes) / completed : 0.0;
            return new ExpressInstallInfo
            {
                InstalledPartNumbers = new List<string> { m_chartInfo.DownloadPartNumber },
                IsSdInstall = true,
                TransferredKb = (long)(completed / 1024),
                AverageSpeedKbps = (long) (avgRate / 1024),
            };
        }
    }
}
