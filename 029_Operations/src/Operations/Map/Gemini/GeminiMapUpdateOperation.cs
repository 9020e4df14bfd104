using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DeviceManagement;
using Networking;
using Networking.DownloadManager;
using Networking.Omt;
using Networking.Omt.Dto.Common;
using Networking.Omt.Dto.Gemini;
using Utilities;

namespace Operations.Map.Gemini
{
    /// <summary>
    /// Installs the map sections of one release of a Gemini updates response, as the service's
    /// UpdateGeminiMapOperation does: each section's primary deliverable, and those of its
    /// additional contents, is downloaded to the map cache; the sections are activated; the
    /// contents each one replaces are deleted from the device, its file is written where the
    /// device's data type for its content type says, and its unlock (.gma) beside it.
    /// </summary>
    public class GeminiMapUpdateOperation : Operation
    {
        private record MapFile(string PartNumber, GeminiMapSection Content, GeminiContentUrl Deliverable, Uri Url, string DevicePath);

        public delegate GeminiMapUpdateOperation Factory(GetUpdatesResponse updates, Release release);

        private readonly IDeviceService _deviceService;
        private readonly IDownloadManager _downloadManager;
        private readonly Func<UnitId, IGemini> _gemini;
        private readonly IDevice _device;
        private readonly GetUpdatesResponse _updates;
        private readonly Release _release;
        private ProgressReporterGroup _downloadProgress;
        private ProgressReporterGroup _transferProgress;

        public GeminiMapUpdateOperation(IDeviceService deviceService, IDownloadManager downloadManager, Func<UnitId, IGemini> gemini,
            IDevice device, GetUpdatesResponse updates, Release release) : base(deviceService, device)
        {
            _deviceService = deviceService;
            _downloadManager = downloadManager;
            _gemini = gemini;
            _device = device;
            _updates = updates;
            _release = release;
        }

        public OperationProgress GetProgress()
        {
            // The groups exist once ExecuteAsync knows the files; download and transfer count
            // for half each.
            var download = _downloadProgress?.Get();
            var transfer = _transferProgress?.Get();
            if (download == null || transfer == null) return new OperationProgress(null, null, 0, 0);

            var timeLeft = (download.GetTimeLeft() ?? _downloadProgress.EstimatedDuration) + (transfer.GetTimeLeft() ?? _transferProgress.EstimatedDuration);
            return new OperationProgress((download.GetPctComplete() + transfer.GetPctComplete()) / 2, timeLeft, download.Rate, transfer.Rate);
        }

        protected override async Task ExecuteAsync()
        {
            var deviceManager = _deviceService.GetManager(_device) ?? throw new OperationException($"No IDeviceManager for {_device}");
            var xmlDevice = await _deviceService.GetXmlDeviceAsync(_device) ?? throw new OperationException($"No device XML for {_device}");

            var sections = _updates.Sections.Where(i => i.Release.ProductGroupCode == _release.ProductGroupCode
                && i.Release.MajorVersion == _release.MajorVersion && i.Release.MinorVersion == _release.MinorVersion).ToList();
            var files = sections.Select(i => GetMapFile(xmlDevice, i.Identifier.MapImagePartNumber, i))
                .Concat(sections.SelectMany(i => i.AdditionalContents ?? new List<GeminiMapSection>()).Select(i => GetMapFile(xmlDevice, i.PartNumber, i)))
                .Where(i => i != null).ToList();
            if (files.Count == 0) throw new OperationException("No section of this release has a file for this device.");

            var totalBytes = files.Sum(i => i.Deliverable.SizeInBytes);
            _downloadProgress = new ProgressReporterGroup(totalBytes, 10 * 1024.0 * 1024.0);
            _transferProgress = new ProgressReporterGroup(totalBytes, 5 * 1024.0 * 1024.0);

            foreach (var file in files)
            {
                var downloadable = new Downloadable(file.Url.GetTokenized(), file.Deliverable.SizeInBytes, file.Deliverable.Md5,
                    GetLocalPath(file.Deliverable), _downloadProgress.GetReporter(file.Deliverable.SizeInBytes));
                await _downloadManager.DownloadFileAsync(downloadable, CancellationToken);
            }

            // Nothing on the device changes until every file is here and the sections are activated.
            var activation = await _gemini(new UnitId(xmlDevice.Id)).ActivateAsync(sections.Select(i => i.Identifier));

            foreach (var file in files)
            {
                foreach (var replaced in file.Content.ContentsToReplace ?? new List<GeminiContentToReplace>())
                {
                    foreach (var updateFile in xmlDevice.MassStorageMode.UpdateFiles.Where(i => i.PartNumber == replaced.PartNumber && !string.IsNullOrEmpty(i.FileName)))
                    {
                        await deviceManager.DeleteAsync(Path.Combine(updateFile.Path ?? string.Empty, updateFile.FileName));
                    }
                }

                using (var inStream = File.OpenRead(GetLocalPath(file.Deliverable)))
                using (var outStream = await deviceManager.OpenWriteAsync(file.DevicePath, (ulong)file.Deliverable.SizeInBytes))
                {
                    await inStream.CopyToAsync(outStream, CancellationToken, _transferProgress.GetReporter(file.Deliverable.SizeInBytes));
                }
            }

            foreach (var unlock in activation.ContentsUnlocks)
            {
                foreach (var file in files.Where(i => unlock.PartNumbers.Contains(i.PartNumber)))
                {
                    await deviceManager.WriteBytes(Path.ChangeExtension(file.DevicePath, "gma"), unlock.Gma);
                }
            }
        }

        /// <summary>
        /// The content's primary deliverable and its path on the device: the data type's folder,
        /// the URL's file name with the data type's extension, downloaded from the foreground host. Null (skipped) when the device has
        /// no such data type or the content no primary deliverable.
        /// </summary>
        private MapFile GetMapFile(DeviceXmlUtil.XmlDevice xmlDevice, string partNumber, GeminiMapSection content)
        {
            var deliverable = content.Deliverables?.FirstOrDefault(i => i.Type == UrlType.Primary);
            if (deliverable == null || !xmlDevice.MassStorageMode.DataTypes.TryGetValue(content.ContentType ?? string.Empty, out var dataType)) return null;

            var location = dataType.Files.FirstOrDefault()?.Location;
            var url = new Uri(new Uri(_updates.DownloadHosts.ForegroundPrimaryHost), deliverable.Url);
            var fileName = Path.GetFileName(url.LocalPath);
            if (!string.IsNullOrWhiteSpace(location?.FileExtension)) fileName = Path.ChangeExtension(fileName, location.FileExtension);
            return new MapFile(partNumber, content, deliverable, url, Path.Combine(location?.Path ?? string.Empty, fileName));
        }

        /// <summary>
        /// Downloads are cached by MD5 in the maps folder that the other map operations use.
        /// </summary>
        private static string GetLocalPath(GeminiContentUrl deliverable) => Path.Combine(PathUtils.GetAppDataPath(), "maps", deliverable.Md5);
    }
}
