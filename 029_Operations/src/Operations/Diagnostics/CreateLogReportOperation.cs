/*
 * Builds one zip diagnostic report and returns its path. ExecuteAsync clears the LogReports folder
 * under the app data path, creates a zip named by the current UTC tick count, and passes the open
 * archive to five helpers in turn: temp-folder installer logs, devices parsed from
 * devices_list.xml, connected MTP devices, a snapshot of the bound device's storage, and recent
 * log files. Each helper catches and logs its own failures, so a bad file or device usually costs
 * only its own entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DeviceManagement;
using DeviceXmlUtil;
using Logging;
using Newtonsoft.Json;
using Utilities;

namespace Operations.Diagnostics
{
    public sealed class CreateLogReportOperation : Operation<string>
    {
        /// <summary>
        /// Root prefix for internal-storage manifest keys: the enum's numeric value ("D" format),
        /// then the volume and directory separators, giving a drive-style prefix.
        /// </summary>
        private static readonly string
            s_internalRoot = $"{StorageLocation.Internal:D}{Path.VolumeSeparatorChar}{Path.DirectorySeparatorChar}";

        private static readonly string
            s_sdRoot = $"{StorageLocation.Media:D}{Path.VolumeSeparatorChar}{Path.DirectorySeparatorChar}";

        /// <summary>
        /// 2 MiB (2,097,152 bytes); device files must be strictly smaller than this to be copied
        /// into the report.
        /// </summary>
        private static readonly long s_maxDeviceFileSize = 1024 * 1024 * 2;

        /// <summary>
        /// Creates an operation bound to one device, with the device service supplied separately.
        /// </summary>
        public delegate CreateLogReportOperation Factory(IDevice device);

        private readonly IDeviceService _deviceService;
        /// <summary>
        /// May be null; AddDeviceContentAsync then adds no device content.
        /// </summary>
        private readonly IDevice _device;

        public CreateLogReportOperation(IDeviceService deviceService, IDevice device)
        {
            _deviceService = deviceService;
            _device = device;
        }

        protected override async Task<string> ExecuteAsync()
        {
            // Any earlier report is deleted along with the whole folder, so only the newest zip
            // remains on disk.
            var reportDir = Path.Combine(PathUtils.GetAppDataPath(), "LogReports");
            if(Directory.Exists(reportDir))
            {
                Directory.Delete(reportDir, true);
            }

            Directory.CreateDirectory(reportDir);
            string zipPath = Path.Combine(reportDir, $"{DateTime.UtcNow.Ticks}.zip");
            // The file and archive are disposed only when this method finishes, after all helpers
            // have run, so the zip is complete once the returned task ends.
            using var fs = File.Create(zipPath);
            using var zip = new ZipArchive(fs, ZipArchiveMode.Create);

            // Add installer logs
            await AddInstallerLogsAsync(zip);

            // Add devices_list.xml
            AddDevicesListDevices(zip);

            // Add connected devices
            await AddConnectedDevicesAsync(zip);

            // Add Device Content
            await AddDeviceContentAsync(zip);

            // Add logs
            await AddLogsAsync(zip);

            return zipPath;
        }

        private async Task AddLogsAsync(ZipArchive zip)
        {
            var commonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var logsPath = Path.Combine(commonApplicationData, "Dorleren", "Logs");
            if(!Directory.Exists(logsPath))
            {
                return;
            }

            // Midnight seven days ago in local time; only files modified strictly after it are
            // included.
            var weekAgo = DateTime.Today.AddDays(-7);
            var logDirFiles =
                from filePath in Directory.EnumerateFiles(logsPath, "*.log", SearchOption.AllDirectories)
                where File.GetLastWriteTime(filePath) > weekAgo
                select filePath;
            foreach(var path in logDirFiles)
            {
                // logsPath ends in "Logs", so cutting its length minus four keeps that folder
                // name. For example, ...\Dorleren\Logs\sub\a.log becomes the entry
                // "Logs\sub\a.log".
                var entryName = path.Remove(0, logsPath.Length - 4);
                try
                {
                    using var entryStream = zip.CreateEntry(entryName).Open();
                    // FileShare.ReadWrite lets the copy open logs that another handle still has
                    // open for writing.
                    using var inStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    await inStream.CopyToAsync(entryStream);
                }
                catch(Exception ex)
                {
                    // A failure skips only this file; the loop goes on with the rest.
                    Log.Warning(ex, $"Unable to add log at {path}");
                }
            }
        }

        private async Task AddInstallerLogsAsync(ZipArchive zip)
        {
            var weekAgo = DateTime.Today.AddDays(-7);
            var tempDirFiles =
                from filePath in Directory.EnumerateFiles(Path.GetTempPath(), "Dorleren*.log")
                where File.GetLastWriteTime(filePath) > weekAgo
                select filePath;
            foreach(var path in tempDirFiles)
            {
                try
                {
                    var entryName = "InstallerLogs/" + Path.GetFileName(path);
                    using var entryStream = zip.CreateEntry(entryName).Open();
                    using var inStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    await inStream.CopyToAsync(entryStream);
                }
                catch(Exception ex)
                {
                    Log.Warning(ex, $"Unable to add installer log at {path}");
                }
            }
        }

        private void AddDevicesListDevices(ZipArchive zip)
        {
            var commonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var devicesListPath = Path.Combine(commonApplicationData, "Dorleren", "CoreService", "devices_list.xml");
            if(!File.Exists(devicesListPath))
            {
                return;
            }

            try
            {
                // Singleline lets '.' cross line breaks, and the lazy '+?' stops each match at the
                // nearest closing tag, so every DeviceXml element becomes its own match.
                Regex devicesListRx =
                    new Regex("<b:DeviceXml>(.+?)<\\/b:DeviceXml>", RegexOptions.Singleline);
                var devicesList = File.ReadAllText(devicesListPath);
                foreach(Match match in devicesListRx.Matches(devicesList))
                {
                    try
                    {
                        // The inner XML is stored escaped inside the outer file, so it is decoded
                        // before it is deserialized.
                        var escaped = WebUtility.HtmlDecode(match.Groups[1].Value);
                        var xmlDevice = Serializer.Deserialize(escaped);
                        var bytes = Encoding.UTF8.GetBytes(xmlDevice.ToString());
                        string entryName = $"DevicesList/{xmlDevice.Id}.xml";
                        using var entryStream = zip.CreateEntry(entryName).Open();
                        entryStream.Write(bytes, 0, bytes.Length);
                    }
                    catch(Exception ex)
                    {
                        // A malformed entry skips only that device; the outer catch handles a
                        // failure to read the file itself.
                        Log.Warning(ex, "Failed parsing devices_list.xml");
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Warning(ex, "AddDevicesListDevices");
            }
        }

        private async Task AddConnectedDevicesAsync(ZipArchive zip)
        {
            foreach(var device in await _deviceService.GetDevicesAsync())
            {
                try
                {
                    // Non-MTP devices, and MTP devices whose XML lookup gives null, are skipped
                    // without an entry.
                    if(device.DeviceType != DeviceType.MTP
                    || await _deviceService.GetXmlDeviceAsync(device) is not { } xmlDevice)
                    {
                        continue;
                    }

                    byte[] bytes = Encoding.UTF8.GetBytes(xmlDevice.ToString());
                    string entryName = $"Connected/{xmlDevice.Id}.xml";
                    using var entryStream = zip.CreateEntry(entryName).Open();
                    entryStream.Write(bytes, 0, bytes.Length);
                }
                catch(Exception ex)
                {
                    Log.Warning(ex, $"Failed adding connected {device.DeviceType} device.");
                }
            }
        }

        private async Task AddDeviceContentAsync(ZipArchive zip)
        {
            // Without a bound device or a manager for it there is nothing to snapshot, so the
            // report gets no device content.
            if(_device is null
            || _deviceService.GetManager(_device) is not { } deviceManager)
            {
                return;
            }

            try
            {
                // Capacity values are nullable, so the snapshot can hold a location whose capacity
                // was not reported.
                var capacity = new Dictionary<StorageLocation, ulong?>(); var manifest = new Dictionary<string, long>();
                var dorlerenDirFiles = new Dictionary<string, long>();

                var xmlDevice = await deviceManager.GetXmlDeviceAsync();

                {
                    // Folders for tracks, podcasts, audiobooks and playlists are excluded from the
                    // walk of both storage locations.
                    HashSet<string> mediaPaths = GetMediaDirectories(xmlDevice);

                    capacity[StorageLocation.Internal] =
                        await deviceManager.GetCapacityAsync(StorageLocation.Internal);
                    await foreach(var deviceFilePath in EnumerateDeviceFiles(deviceManager,
                                                      StorageLocation.Internal,
                                                      mediaPaths))
                    {
                        var length = (long)await deviceManager.GetFileSizeAsync(deviceFilePath,
                            StorageLocation.Internal);
                        // Every internal file is recorded with its size, whether or not it is
                        // copied later.
                        manifest[Path.Combine(s_internalRoot, deviceFilePath)] = length;
                        // Only internal files under paths starting with "Dorleren", in any case,
                        // are candidates for copying.
                        if(deviceFilePath.StartsWith("Dorleren", StringComparison.OrdinalIgnoreCase))
                        {
                            dorlerenDirFiles[deviceFilePath] = length;
                        }
                    }

                    // The media location is optional; when it is missing, the snapshot has no
                    // Media capacity and no Media paths.
                    if(await deviceManager.StorageLocationExistsAsync(StorageLocation.Media))
                    {
                        capacity[StorageLocation.Media] =
                            await deviceManager.GetCapacityAsync(StorageLocation.Media);
                        await foreach(var deviceFilePath in EnumerateDeviceFiles(deviceManager,
                                                          StorageLocation.Media,
                                                          mediaPaths))
                        {
                            // Example: with StorageLocation.Media formatting as "2" and
                            // Windows separators, the file "logs\a.txt" gets the key
                            // "2:\logs\a.txt".
                            manifest[Path.Combine(s_sdRoot, deviceFilePath)] =
                                (long)await deviceManager.GetFileSizeAsync(deviceFilePath,
                                    StorageLocation.Media);
                        }
                    }

                    {
                        // Written before any files are copied, so the manifest survives even if a
                        // later copy fails.
                        using var entryStream = zip.CreateEntry($"{xmlDevice.Id}.json").Open();
                        var jsonText = JsonConvert.SerializeObject(new DeviceSnapshot(capacity, manifest));
                        var bytes = Encoding.UTF8.GetBytes(jsonText);
                        entryStream.Write(bytes, 0, bytes.Length);
                    }
                }

                {
                    // Files of exactly 2 MiB or more appear only in the manifest.
                    var filesToCopy = dorlerenDirFiles.Where(i => i.Value < s_maxDeviceFileSize);
                    foreach(var file in filesToCopy)
                    {
                        // Copied files sit under a folder named by the device Id, keeping their
                        // path on the device.
                        string entryName = Path.Combine(xmlDevice.Id.ToString(), file.Key);
                        using var entryStream = zip.CreateEntry(entryName).Open();
                        // Files come only from internal storage; media files are listed but never
                        // copied.
                        using var inStream = await deviceManager.OpenReadAsync(file.Key, StorageLocation.Internal);
                        await inStream.CopyToAsync(entryStream);
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Warning(ex, "AddDeviceContentAsync");
            }
        }

        /// <summary>
        /// Walks depth-first from path: the files in the current folder first, then each subfolder
        /// in turn. The manager is asked for one level at a time so that skipped folders are never
        /// entered.
        /// </summary>
        private async IAsyncEnumerable<string> EnumerateDeviceFiles(IDeviceManager deviceManager,
            StorageLocation storageLocation,
            HashSet<string> pathsToSkip,
            string path = "")
        {
            var files = await deviceManager.EnumerateFilesAsync(path, false, storageLocation);
            foreach(var filePath in files)
            {
                yield return filePath;
            }

            var directories = await deviceManager.EnumerateDirectoriesAsync(path, false, storageLocation);
            foreach(var directoryPath in directories)
            {
                // The folder path is normalized to match the form stored by GetMediaDirectories; a
                // skipped folder's whole subtree is left out.
                if(pathsToSkip.Contains(NormalizePath(directoryPath)))
                {
                    continue;
                }

                await foreach(var filePath in EnumerateDeviceFiles(deviceManager,
                                                  storageLocation,
                                                  pathsToSkip,
                                                  directoryPath))
                {
                    yield return filePath;
                }
            }
        }

        private HashSet<string> GetMediaDirectories(XmlDevice xmlDevice)
        {
            string[] mediaDataTypeNames =
            {
                "MEDIA_TRACK",
                "MEDIA_PODCAST",
                "MEDIA_AUDIOBOOK",
                "MEDIA_PLAYLIST",
            };
            var mediaPaths = new HashSet<string>();
            foreach(string typeName in mediaDataTypeNames)
            {
                // Media types the device does not declare are ignored; duplicate locations
                // collapse in the set.
                if(xmlDevice.MassStorageMode.DataTypes.TryGetValue(typeName, out var dataType))
                {
                    foreach(var file in dataType.Files)
                    {
                        mediaPaths.Add(NormalizePath(file.Location.Path));
                    }
                }
            }

            return mediaPaths;
        }

        /// <summary>
        /// Trims both kinds of separator from each end, turns alternate separators into the primary
        /// one, and lowercases. For example, on Windows "/Music/Podcasts/" becomes
        /// "music\podcasts", so comparisons ignore case and separator style.
        /// </summary>
        private static string NormalizePath(string path)
        {
            return path.Trim(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                .Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar)
                .ToLowerInvariant();
        }

        /// <summary>
        /// Serialized as the device's JSON entry: capacity per storage location, and each file's
        /// root-prefixed path mapped to its size.
        /// </summary>
        private record DeviceSnapshot(
            Dictionary<StorageLocation, ulong?> Capacity,
            Dictionary<string, long> Manifest);
    }
}
