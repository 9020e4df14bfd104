/*
 * Runs a map update for one device. It finds the device or waits for it to attach, turns the
 * update's sections into a list of files, and checks space, capacity and lock state on the device
 * and the transport volume. It then frees download cache, downloads and activates the content,
 * copies files and unlock data onto the transport volume, and marks the sections completed. A
 * failed transport-volume check returns a response with a prerequisite rather than throwing.
 * ContinueAsync then reruns UpdateMapAsync on the volume it is given, so it needs the device and
 * file list that RunAsync stored.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Shared.Analytics;
using Dorleren.Omt.Service.Shared.IO;
using Dorleren.Omt.Service.Shared.Net;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Map.Gemini;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Util.IO;
using Dorleren.Omt.Util.Progress;
using Networking.Omt;
using Networking.Omt.Dto.Common;
using Networking.Omt.Dto.Gemini;

namespace Dorleren.Omt.Service.Operation.Map
{
    /// <summary>
    /// The constructor sets up one progress aggregator that every phase reports through to the
    /// request's progress sink.
    /// </summary>
    public class UpdateGeminiMapOperation : ContinuableOperationBase<ContinueGeminiUpdateMapRequest, UpdateGeminiMapResponse>
    {
        private readonly GeminiMapOperationRequest m_request;
        private readonly IComputerPowerUtil m_computerPowerUtil;
        private readonly IFileDownloader m_fileDownloader;
        private readonly IFileUtil m_fileUtil;
        private readonly IUpdateService m_updateService;
        private readonly IDownloadUtil m_downloadUtil;
        private readonly IOperationMonitor m_operationMonitor;
        private readonly IGemini _geminiService;
        private readonly IProgress<IOperationStatus> m_progress;
        private SubProgressAggregator m_subProgressAggregator;
        /// <summary>
        /// Non-null only while DownloadGeminiMapAsync is awaiting the downloader, which lets
        /// CancelDownload stop a download that is in flight.
        /// </summary>
        private CancellationTokenSource m_downloadCanceller;
        /// <summary>
        /// Set by RunAsync and read by UpdateMapAsync, so ContinueAsync works only after RunAsync
        /// has filled it.
        /// </summary>
        private List<GeminiMapFile> m_geminiMapFiles;
        /// <summary>
        /// Stored by RunAsync so that ContinueAsync can reuse the same device without looking it up
        /// again.
        /// </summary>
        private IDevice m_device;

        /// <summary>
        /// 32,000,000,000 bytes; a transport volume whose capacity is above this is refused as too
        /// large, and the value is also passed into every prerequisite built here.
        /// </summary>
        private const long DefaultMaxSize = 32000000000;

        public UpdateGeminiMapOperation(GeminiMapOperationRequest request, IDeviceService deviceService, ITelemetryClient telemetry, IComputerPowerUtil computerPowerUtil, IFileDownloader fileDownloader, IFileUtil fileUtil, IUpdateService updateService, IDownloadUtil downloadUtil, IOperationMonitor operationMonitor, IGemini geminiService)
            : base(request, deviceService, telemetry, OperationType.GeminiMapUpdate)
        {
            // deviceService is only forwarded to the base class, but a null value is still
            // rejected here.
            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }

            // m_request must be assigned before SetupAggregrateProgress runs, because that method
            // reads m_request.MapUpdate.
            m_request = request ?? throw new ArgumentNullException(nameof(request));
            m_computerPowerUtil = computerPowerUtil ?? throw new ArgumentNullException(nameof(computerPowerUtil));
            m_fileDownloader = fileDownloader ?? throw new ArgumentNullException(nameof(fileDownloader));
            m_fileUtil = fileUtil ?? throw new ArgumentNullException(nameof(fileUtil));
            m_updateService = updateService ?? throw new ArgumentNullException(nameof(updateService));
            m_downloadUtil = downloadUtil ?? throw new ArgumentNullException(nameof(downloadUtil));
            m_operationMonitor = operationMonitor ?? throw new ArgumentNullException(nameof(operationMonitor));
            _geminiService = geminiService;

            m_progress = request.Progress;
            // This reads the first section through First(), so a MapUpdate with no sections throws
            // during construction.
            SetupAggregrateProgress(request.MapUpdate);
        }

        protected override async Task<UpdateGeminiMapResponse> RunAsync(CancellationToken cancelToken)
        {
            // A null device means it is not connected, and the operation then blocks until a
            // device with the requested UnitID attaches.
            var d = await GetDeviceAsync(cancelToken);
            var deviceIsConnected = d != null;
            if (!deviceIsConnected)
            {
                m_subProgressAggregator.SetPhase(Phase.WaitingForDeviceConnection).ReportTo(m_progress);
                d = await WhenDeviceAttachedAsync(m_request.Device.UnitID, cancelToken).ConfigureAwait(false);
                m_subProgressAggregator.SetPhase(Phase.Preparing).ReportTo(m_progress);
            }

            // A blank creation time on the device skips the check; otherwise it must match the
            // update, e.g. device "A" with update "B" throws.
            var xmlTime = d.GetXmlCreationTime();
            var xmlTimesAreEqual = xmlTime == m_request.MapUpdate.XmlTime;
            if (!(string.IsNullOrWhiteSpace(xmlTime) || xmlTimesAreEqual))
            {
                throw new ArgumentException("GeminiMapUpdate was not created by this Device.");
            }

            m_device = d;
            // The lookup may return null, which leaves deviceVol null; that null is passed on as
            // the volume for the projection.
            var dmDevice = DeviceManagementInterop.GetDevice(d.UnitID);
            var deviceVol = dmDevice?.GetVolume();
            try
            {
                m_subProgressAggregator.SetPhase(Phase.Preparing).ReportTo(m_progress);
                // Paired with the restore in finally, so sleep is allowed again on success, on a
                // prerequisite return and on exceptions.
                m_computerPowerUtil.TryPreventComputerSleep();

                m_geminiMapFiles = GetMapFilesFromSections(m_request.MapUpdate, m_request.Device);
                // Sections whose content type is unknown to the device or that lack a primary
                // deliverable are dropped, so the list can be empty even when sections exist.
                if (m_geminiMapFiles.Any() == false)
                {
                    throw new ArgumentException("Must have at least one section to install");
                }

                return await UpdateMapAsync(m_request, d, deviceVol, cancelToken);
            }
            catch (Exception)
            {
                // Any failure, cancellation included, stops a download still in flight before the
                // exception is rethrown.
                CancelDownload();
                throw;
            }
            finally
            {
                m_computerPowerUtil.TryRestoreComputerSleep();
            }
        }

        /// <summary>
        /// The volume comes from the continue request instead of the device lookup; m_device and
        /// m_geminiMapFiles must already be set by RunAsync.
        /// </summary>
        protected override async Task<UpdateGeminiMapResponse> ContinueAsync(ContinueGeminiUpdateMapRequest request, CancellationToken cancelToken)
        {
            try
            {
                m_subProgressAggregator.SetPhase(Phase.Preparing).ReportTo(m_progress);
                m_computerPowerUtil.TryPreventComputerSleep();

                return await UpdateMapAsync(m_request, m_device, request.Volume, cancelToken);
            }
            catch (Exception)
            {
                CancelDownload();
                throw;
            }
            finally
            {
                m_computerPowerUtil.TryRestoreComputerSleep();
            }
        }

        /// <summary>
        /// Both the download and copy phases start at zero of TotalSizeOfContent, so their totals
        /// exist before any per-file progress arrives.
        /// </summary>
        private void SetupAggregrateProgress(GeminiMapUpdate update)
        {
            var mapImagePartNumber = m_request.MapUpdate.Sections.First().Identifier.MapImagePartNumber;
            m_subProgressAggregator = new SubProgressAggregator(Token, OperationType.GeminiMapUpdate, mapImagePartNumber);

            var totalDownloadSize = update.TotalSizeOfContent;
            m_subProgressAggregator.UpdatePhaseProgress(Phase.Downloading, new TransferProgressBytes(0, totalDownloadSize, 0));

            var totalCopySize = update.TotalSizeOfContent;
            m_subProgressAggregator.UpdatePhaseProgress(Phase.Copying, new TransferProgressBytes(0, totalCopySize, 0));
        }

        /// <summary>
        /// The checks run in a fixed order: device space throws, then the transport volume is
        /// checked for too small, too large and locked. The first transport check that fails
        /// returns a response with a single prerequisite and nothing is downloaded.
        /// </summary>
        private async Task<UpdateGeminiMapResponse> UpdateMapAsync(IUpdateGeminiMapRequest request, IDevice device, string volume, CancellationToken cancelToken)
        {
            var projection = await GeminiProjection.ProjectAsync(m_request, m_geminiMapFiles, m_fileUtil, volume);

            // Only the primary content size of each file is counted; for example, files of 3,000
            // and 2,000 bytes give 5,000.
            var totalSize = m_geminiMapFiles.Sum(x => x.ContentUrl.SizeInBytes);
            // Picks the first OEM volume whose name contains "gdxml" in any case and whose
            // Permissions equals 1; when none matches, the device space check is skipped.
            DeviceXmlUtil.OEMVolume deviceMemory = DeviceXmlUtil.Serializer.Deserialize(device.DeviceXml).Extensions.OEMDeviceExtension?.Volumes
                .FirstOrDefault(x => x.Name.ToLowerInvariant().Contains("gdxml") && x.Permissions == 1);
            // Files that the projection will remove count as free space, e.g. 1,000 free plus 500
            // removable is less than 2,000 needed, so this throws.
            if (deviceMemory != null && deviceMemory.FreeSpace + projection.SizeOfRemovableFilesOnDeviceVolume < totalSize)
            {
                throw new NotEnoughSpaceException("The specified map will not fit on the device.");
            }

            // Removable files count as free here because they are deleted before copying; e.g. 800
            // free plus 400 removable covers 1,100 needed. Capacity must also reach the total on
            // its own.
            var freeSpace = projection.TransportVolumeFreeSpace + projection.SizeOfRemovableFilesOnTransportVolume;
            var capacity = projection.TransportVolumeCapacity;
            var regionPartNumber = request.MapUpdate.Sections.FirstOrDefault()?.Identifier.RegionPartNumber;
            if (freeSpace < totalSize || capacity < totalSize)
            {
                Prerequisite prerequisite = Prerequisite.CreateSdTooSmall(totalSize, DefaultMaxSize, totalSize, regionPartNumber);
                return new UpdateGeminiMapResponse(Token, request.MapUpdate, projection.TransportVolume, new List<Prerequisite> { prerequisite });
            }

            // Checked only after the size test passes, so a volume that is both too small and too
            // large reports too small.
            if (capacity > DefaultMaxSize)
            {
                Prerequisite prerequisite = Prerequisite.CreateSdTooLarge(totalSize, DefaultMaxSize, totalSize, regionPartNumber);
                return new UpdateGeminiMapResponse(Token, request.MapUpdate, projection.TransportVolume, new List<Prerequisite> { prerequisite });
            }

            if (projection.IsTransportLocked)
            {
                Prerequisite prerequisite = Prerequisite.CreateLockedSd(totalSize, DefaultMaxSize, totalSize, regionPartNumber);
                return new UpdateGeminiMapResponse(Token, request.MapUpdate, projection.TransportVolume, new List<Prerequisite> { prerequisite });
            }

            // Handling DiskSpace
            var availableCacheSize = m_fileUtil.GetFreeDiskSpace(m_fileDownloader.DownloadPath) ?? 0;
            var downLoadedSize = m_fileDownloader.GetAllCompletedDownloadBytes(m_geminiMapFiles.Select(x => x.Downloadable.DownloadKey).ToList());
            // Downloads that already finished are subtracted, e.g. 5,000 total with 3,000 done
            // needs only 2,000 more.
            var requiredCacheSize = totalSize - downLoadedSize;
            if (availableCacheSize < requiredCacheSize)
            {
                if (m_request.PrecedingOperations?.Any() == true)
                {
                    // The tasks of all preceding operations must finish before the cache is
                    // cleared.
                    var precedentTasks = m_request.PrecedingOperations.Select(token => m_operationMonitor.GetTask(token)).ToList();
                    await Task.WhenAll(precedentTasks);
                }

                CancelDownload();

                await m_downloadUtil.TryClearMapCacheAsync(requiredCacheSize, availableCacheSize, cancelToken);
            }

            // Set only after every volume check has passed and cache space has been handled.
            m_subProgressAggregator.PreparationComplete = true;

            // Download
            m_subProgressAggregator.SetPhase(Phase.Downloading).ReportTo(m_progress);
            var downloaderResponse = await DownloadGeminiMapAsync(m_geminiMapFiles, cancelToken);
            IEnumerable<IDownloadFile> deliverables = downloaderResponse.Deliverables;

            m_subProgressAggregator.SetPhase(Phase.Activating).ReportTo(m_progress);
            // Only the flattened unlocks are used; the second tuple element is always null.
            var (unlocks, _) = await ActivateAsync();

            // Copy to device
            var dataType = device.DataTypes["ManifestGmf"].FirstOrDefault();
            List<TransferObject> transfers = GetTransfersFromDeliverables(m_geminiMapFiles, unlocks, deliverables, dataType != null);

            if (dataType != null)
            {
                UpdateDotTxt.BuildForGemini(m_fileUtil, dataType, transfers, projection.ScriptDeleteFiles);
            }

            // Deletes the removable files before any copy, which the free-space sum above relies
            // on.
            m_fileUtil.DeleteFiles(projection.RemovableFilesOnTransportVolume);

            m_subProgressAggregator.SetPhase(Phase.Copying).ReportTo(m_progress);
            foreach (var transfer in transfers)
            {
                // Progress is keyed by the device path, which matches the DestinationPath keys
                // registered in GetMapFilesFromSections for map files.
                var copyProgress = new CopyProgressDelegate(x =>
                {
                    m_subProgressAggregator.UpdateSubPhaseProgress(transfer.DevicePath, Phase.Copying, x).ReportTo(m_progress);
                });

                if (transfer.ComputerPath != null)
                {
                    m_fileUtil.CopyFile(transfer.ComputerPath, PathUtil.SafeCombine(projection.TransportVolume, transfer.DevicePath), copyProgress);
                }
                else if (transfer.SourceData != null)
                {
                    // Data transfers such as checksum files are written in one call without
                    // progress reporting.
                    m_fileUtil.WriteFile(PathUtil.SafeCombine(projection.TransportVolume, transfer.DevicePath), transfer.SourceData);
                }
            }

            var setMapUpdatesRequest = new SetCompletedGeminiUpdatesRequest
            {
                Device = device,
                Sections = request.MapUpdate.Sections
            };
            // Runs only after every transfer has been copied or written, so an exception during
            // copying leaves the sections unmarked.
            await m_updateService.SetCompletedGeminiUpdatesAsync(setMapUpdatesRequest);

            // A response without prerequisites tells the caller that the update is done.
            return new UpdateGeminiMapResponse(Token, request.MapUpdate, projection.TransportVolume);
        }

        /// <summary>
        /// Sections are read from the request's detailed device, not from the device found by
        /// RunAsync. An additional content is considered only when its parent section qualified.
        /// ToDictionary throws if a replacement list repeats a part number.
        /// </summary>
        private List<GeminiMapFile> GetMapFilesFromSections(GeminiMapUpdate update, IDetailedDevice detailedDevice)
        {
            // The set merges files with the same part number and MD5 using GeminiMapFile.Equals.
            var geminiMapfiles = new HashSet<GeminiMapFile>();
            foreach (var section in update.Sections)
            {
                var primaryDataType = detailedDevice.DataTypes[section.ContentType].FirstOrDefault();
                var primaryContentUrl = section.Deliverables.FirstOrDefault(d => d.Type == UrlType.Primary);

                if (primaryDataType != null && primaryContentUrl != null)
                {
                    var primaryGeminiMapFile = new GeminiMapFile
                    {
                        PartNumber = section.Identifier.MapImagePartNumber,
                        ContentUrl = primaryContentUrl,
                        RelativePath = primaryContentUrl.Url,
                        DestinationPath = BuildDestinationPath(primaryContentUrl, primaryDataType),
                        Downloadable = DownloadableFromContentUrl(primaryContentUrl, section.Identifier.MapImagePartNumber, update.DownloadHosts),
                        PartNumbersToReplace = section.ContentsToReplace.ToDictionary(x => x.PartNumber, x => x.SizeInBytes),
                    };

                    // Registers a zero-progress copy entry per destination path so the copy total
                    // is known before copying starts.
                    m_subProgressAggregator.UpdateSubPhaseProgress(primaryGeminiMapFile.DestinationPath,
                        Phase.Copying, new TransferProgressBytes(0, primaryGeminiMapFile.ContentUrl.SizeInBytes, 0));

                    geminiMapfiles.Add(primaryGeminiMapFile);

                    foreach (var additionalContent in section.AdditionalContents)
                    {
                        var additionalDataType = detailedDevice.DataTypes[additionalContent.ContentType].FirstOrDefault();
                        var additionalContentUrl = additionalContent.Deliverables.FirstOrDefault(d => d.Type == UrlType.Primary);

                        if (additionalDataType != null && additionalContentUrl != null)
                        {
                            var additionalGeminiMapFile = new GeminiMapFile
                            {
                                PartNumber = additionalContent.PartNumber,
                                ContentUrl = additionalContentUrl,
                                RelativePath = additionalContentUrl.Url,
                                DestinationPath = BuildDestinationPath(additionalContentUrl, additionalDataType),
                                Downloadable = DownloadableFromContentUrl(additionalContentUrl, additionalContent.PartNumber, update.DownloadHosts),
                                PartNumbersToReplace = additionalContent.ContentsToReplace.ToDictionary(x => x.PartNumber, x => x.SizeInBytes),
                            };

                            m_subProgressAggregator.UpdateSubPhaseProgress(additionalGeminiMapFile.DestinationPath,
                                Phase.Copying, new TransferProgressBytes(0, additionalGeminiMapFile.ContentUrl.SizeInBytes, 0));

                            geminiMapfiles.Add(additionalGeminiMapFile);
                        }
                    }
                }
            }

            return geminiMapfiles.ToList();
        }

        /// <summary>
        /// The key is built from the map update type and the part number. Enum.Parse maps the URL
        /// type by name and throws if the target enum has no member with that name.
        /// </summary>
        private Downloadable DownloadableFromContentUrl(GeminiContentUrl contentUrl, string partNumber, IDownloadHosts hosts)
        {
            var key = new UpdateKey(UpdateType.Map, partNumber);
            var urlDto = new Cartography.Services.Interface.ProtoBufService.Dto.MapUpdate.UrlDto
            {
                Url = contentUrl.Url,
                Md5 = contentUrl.Md5,
                Size = contentUrl.SizeInBytes,
                Type = (Cartography.Services.Interface.ProtoBufService.Dto.Common.UrlTypeEnum)Enum.Parse(typeof(Cartography.Services.Interface.ProtoBufService.Dto.Common.UrlTypeEnum), contentUrl.Type.ToString()),
                IsRelative = true
            };

            return Downloadable.Create(key, urlDto, hosts);
        }

        /// <summary>
        /// Example: a file name "abc.bin" with extension "img" and path "Map" becomes "abc.img" and
        /// is then combined under "Map". Path.GetFileName is used when the URL helper returns a
        /// blank name.
        /// </summary>
        private string BuildDestinationPath(GeminiContentUrl contentUrl, DeviceDataType dataType)
        {
            var filename = contentUrl.Url.GetFilenameFromUrl();
            if (string.IsNullOrWhiteSpace(filename))
            {
                filename = Path.GetFileName(contentUrl.Url);
            }

            if (!string.IsNullOrWhiteSpace(dataType.FileExtension))
            {
                filename = Path.ChangeExtension(filename, dataType.FileExtension);
            }

            if (!string.IsNullOrWhiteSpace(dataType.FilePath))
            {
                filename = PathUtil.SafeCombine(dataType.FilePath, filename);
            }

            return filename;
        }

        private async Task<FileDownloaderResponse> DownloadGeminiMapAsync(IEnumerable<GeminiMapFile> mapFiles, CancellationToken cancelToken)
        {
            IProgress<ITransferProgress> progress = null;
            FileDownloaderResponse response;
            // The linked source is cancelled by either the caller's token or CancelDownload.
            using (m_downloadCanceller = CancellationTokenSource.CreateLinkedTokenSource(cancelToken))
            {
                if (m_progress != null)
                {
                    progress = new Progress<ITransferProgress>(p =>
                    {
                        // Progress for every file is reported under the first file's part number;
                        // RunAsync has already made sure the list is not empty.
                        m_subProgressAggregator.UpdateSubPhaseProgress(mapFiles.FirstOrDefault().PartNumber, Phase.Downloading, p).ReportTo(m_progress);
                    });
                }

                try
                {
                    response = await m_fileDownloader.DownloadAsync(mapFiles.Select(x => x.Downloadable), m_downloadCanceller.Token, progress);
                }
                finally
                {
                    // Cleared before the using block disposes the source, so a later
                    // CancelDownload finds null instead of a disposed source.
                    m_downloadCanceller = null;
                }
            }

            return response;
        }

        private void CancelDownload()
        {
            // Does nothing when no download is in flight; clearing the field stops a second call
            // from touching the same source.
            m_downloadCanceller?.Cancel();
            m_downloadCanceller = null;
        }

        /// <summary>
        /// Deliverables are matched to map files by download key, and a deliverable with no match
        /// adds no transfers. Each match adds its file, a .chk file when asked, and at most one set
        /// of unlock transferables.
        /// </summary>
        private List<TransferObject> GetTransfersFromDeliverables(List<GeminiMapFile> geminiMapFiles, IEnumerable<Unlock> unlocks, IEnumerable<IDownloadFile> deliverables, bool includeCheckFile)
        {
            List<TransferObject> transfers = new List<TransferObject>();
            // Byte arrays compare by reference, so only the same Gma array instance counts as
            // already added.
            HashSet<byte[]> addedGmaFiles = new HashSet<byte[]>();

            foreach (var deliverable in deliverables)
            {
                var mapFile = geminiMapFiles.FirstOrDefault(gmf => gmf.Downloadable.DownloadKey == deliverable.DownloadableKey);
                if (mapFile == null)
                {
                    continue;
                }

                transfers.Add(TransferObject.CreateFileTransferObject(deliverable.FilePath, mapFile.DestinationPath, StorageLocation.Internal, TransferObject.TransferDirection.ToDevice));

                if (includeCheckFile)
                {
                    // Example: "Map/abc.img" gets the checksum destination "Map/abc.chk", which
                    // holds the raw MD5 bytes.
                    var chkDestination = Path.ChangeExtension(mapFile.DestinationPath, "chk");
                    transfers.Add(TransferObject.CreateDataTransferObject(StringToByteArray(mapFile.ContentUrl.Md5), chkDestination, StorageLocation.Internal));
                }

                // Uses the first unlock whose Key equals the file's part number.
                var unlock = unlocks.FirstOrDefault(u => u.Key == mapFile.PartNumber);
                if (unlock != null && !addedGmaFiles.Contains(unlock.Gma))
                {
                    addedGmaFiles.Add(unlock.Gma);
                    transfers.AddRange(unlock.GetUnlockTransferables(mapFile.DestinationPath, StorageLocation.Internal));
                }
            }

            return transfers;
        }

        /// <summary>
        /// Activates every section of the request. Each content-unlock entry becomes one Unlock per
        /// part number, and all of them share that entry's Gma array.
        /// </summary>
        private async Task<(List<Unlock> unlocks, List<EmbeddedUnlock> embeddedUnlocks)> ActivateAsync()
        {
            var sections = m_request.MapUpdate.Sections.Select(x => new GeminiMapSectionIdentifier { MapImagePartNumber = x.Identifier.MapImagePartNumber, RegionPartNumber = x.Identifier.RegionPartNumber }).ToArray();
            var response = await _geminiService.ActivateAsync(sections);

            var embeddedUnlocks = response.ContentsUnlocks;
            var unlocks = new List<Unlock>();
            foreach (var unlock in embeddedUnlocks)
            {
                unlocks.AddRange(unlock.PartNumbers.Select(x => new Unlock(x, null, unlock.Gma)));
            }
            return (unlocks, null);
        }

        /// <summary>
        /// Reads two hex digits at each even index, e.g. "0aff" gives bytes 10 and 255. An odd
        /// length makes the last Substring throw.
        /// </summary>
        private static byte[] StringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                .Where(x => x % 2 == 0)
                .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                .ToArray();
        }

        /// <summary>
        /// Equal files share an MD5, so hashing on the MD5 alone agrees with Equals. Both need
        /// ContentUrl to be non-null.
        /// </summary>
        public class GeminiMapFile
        {
            public string PartNumber { get; set; }
            public GeminiContentUrl ContentUrl { get; set; }
            /// <summary>
            /// Holds the content URL unchanged.
            /// </summary>
            public string RelativePath { get; set; }
            public string DestinationPath { get; set; }
            public Downloadable Downloadable { get; set; }

            public override bool Equals(object obj)
            {
                var other = obj as GeminiMapFile;
                return other != null && PartNumber == other.PartNumber && ContentUrl.Md5 == other.ContentUrl.Md5;
            }

            /// <summary>
            /// Keyed by each replaced part number, with that part's size in bytes, copied from the
            /// content's replacement list.
            /// </summary>
            public Dictionary<string, long> PartNumbersToReplace { get; set; }

            public override int GetHashCode()
            {
                return ContentUrl.Md5.GetHashCode();
            }
        }
    }
}
