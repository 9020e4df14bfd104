/*
 * Installs a universal map on this computer in four ordered steps. ExecuteAsync parses the
 * request's XML manifest and downloads each listed file into the common application data maps
 * folder, recording the first installer and the first .tdb file on the way. It then runs that
 * installer through msiexec with the runas verb. Last, it activates unlocks for the device,
 * appends the first code to a per-user unlock list and saves the returned gma bytes. MsiPath,
 * TdbPath and the progress group are filled in by the download step and read later by the install
 * step and GetProgress, so the steps must run in this order.
 */
using DeviceManagement;
using Logging;
using Networking.DownloadManager;
using Networking.Omt;
using Networking.Omt.Dto.UniversalMaps;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Threading.Tasks;
using System.Linq;
using Utilities;

namespace Operations.Map
{
    public sealed class UniversalMapComputerInstallOperation : Operation
    {
        /// <summary>
        /// Lives under the per-user roaming application data folder, unlike the downloads, which go
        /// under the machine-wide common folder.
        /// </summary>
        private static readonly string ComputerMapsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Dorleren", "Maps");
        private static readonly string ComputerUnlockFilePath = Path.Combine(ComputerMapsPath, "UnlockCodes.ucx");
        /// <summary>
        /// Root of the maps path, for example "C:\"; it is used as msiexec's working directory.
        /// </summary>
        private static readonly string Drive = Path.GetPathRoot(ComputerMapsPath);

        private readonly IDeviceService _deviceService;
        private readonly IUniversalMaps _universalMaps;
        private readonly IDownloadManager _downloadManager;
        private readonly IDevice _device;
        private readonly UniversalMapComputerInstallOperationRequest _request;
        private readonly string _baseServiceDataPath;

        /// <summary>
        /// Set during download to the first .msi whose URL lacks "/USB_"; the install step throws
        /// if it is still null.
        /// </summary>
        private string MsiPath { get; set; }
        private string TdbPath { get; set; }
        private MapInstallIdentifier MapInstallIdentifier { get; }
        private ProgressReporterGroup _progress;
        
        private string DefaultComputerInstallPath => Path.Combine(_baseServiceDataPath, "Maps");

        public bool DownloadFinished { get; set; } = false;

        public delegate UniversalMapComputerInstallOperation Factory(UniversalMapComputerInstallOperationRequest request);

        public UniversalMapComputerInstallOperation(IDeviceService deviceService, IUniversalMaps universalMaps, IDownloadManager downloadManager, IDevice device, UniversalMapComputerInstallOperationRequest request)
        {
            _deviceService = deviceService;
            _universalMaps = universalMaps;
            _downloadManager = downloadManager;
            _device = device;
            _request = request;

            // Only the first install option's identifier is used. Null InstallOptions throws
            // ArgumentNullException, and an empty list makes First throw.
            MapInstallIdentifier = _request.Map.InstallOptions?.First().Identifier ?? throw new ArgumentNullException($"{nameof(MapInstallIdentifier)}");
            
            // Despite the variable name, this is the machine-wide CommonApplicationData folder.
            var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            _baseServiceDataPath = Path.Combine(localAppData, "Dorleren");
        }

        /// <summary>
        /// Before the download step creates the group, every field is null. Afterwards the time
        /// left falls back to the group's estimated duration when no estimate is available yet.
        /// </summary>
        public OperationProgress GetProgress()
        {
            if (_progress is null)
            {
                return new OperationProgress(null, null, null, null);
            }

            var progress = _progress.Get();
            return new OperationProgress(progress.GetPctComplete(), progress.GetTimeLeft() ?? _progress.EstimatedDuration, progress.Rate, null);
        }

        /// <summary>
        /// The download must come before the install because it sets MsiPath. The unlocks are
        /// written only after msiexec reports one of its accepted exit codes.
        /// </summary>
        protected override async Task ExecuteAsync()
        {
            List<ManifestFile> files = await ParseManifest();
            await DownloadMapFilesAsync(files);
            await StartMsiInstallerAsync();
            await WriteUnlocksAsync();
        }

        private async Task<List<ManifestFile>> ParseManifest()
        {
            try
            {
                List<ManifestFile> manifest = new List<ManifestFile>();

                XmlDocument xmlDocument = new XmlDocument();
                // A null resolver keeps the loader from fetching external DTDs or entities named
                // in the manifest.
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(_request.Map.ComputerInstall?.Manifest!);
                // Each child of the root element becomes one entry. A missing child element fails
                // on InnerText, and a non-numeric size fails in ulong.Parse; either way the error
                // is logged and rethrown.
                foreach (XmlNode file in xmlDocument.DocumentElement!.ChildNodes)
                {
                    manifest.Add(new ManifestFile(
                        file["RelativeUrl"]!.InnerText,
                        file["RelativeDLPath"]!.InnerText,
                        ulong.Parse(file["Size"]!.InnerText),
                        file["MD5"]!.InnerText,
                        ulong.Parse(file["SizeInBytes"]!.InnerText)));
                }

                return manifest;
            }
            catch (Exception e)
            {
                Log.Error(e, "UniversalMapComputerInstallOperation: Failed while parsing manifest");
                throw;
            }
        }

        /// <summary>
        /// Downloads the files listed in the manifest to the common application data folder.
        /// </summary>
        private async Task DownloadMapFilesAsync(List<ManifestFile> files)
        {
            try
            {
                // Because _baseServiceDataPath is already rooted, Path.Combine discards Drive, so
                // this equals DefaultComputerInstallPath.
                string path = System.IO.Path.Combine(Drive, _baseServiceDataPath, "Maps");
                string host = _request.DownloadHosts.ForegroundPrimaryHost.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                
                // The total is the sum of SizeInBytes over all files; each file then takes a
                // reporter for its own share.
                _progress = new ProgressReporterGroup((long) files.Sum(x => x.SizeInBytes), 10 * 1024 * 1024);
                foreach (ManifestFile file in files)
                {
                    var progressReporter = _progress.GetReporter((long)file.SizeInBytes);
                    
                    var downloadLocation = new Uri(new Uri(host), file.RelativeUrl);

                    // Leading separators are trimmed so that Path.Combine does not treat the
                    // relative URL as rooted and drop the maps folder.
                    var fileLocation = Path.Combine(path, file.RelativeUrl.TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                    // A RelativeUrl such as "../x.dll" resolves outside the maps folder and aborts
                    // the whole download.
                    EnsureInsideFolder(path, fileLocation);
                    // Only the first match counts, because later files see MsiPath already set.
                    if(MsiPath == null && file.RelativeUrl.EndsWith(".msi") && !file.RelativeUrl.Contains("/USB_"))
                    {
                        MsiPath = fileLocation;
                    }
                    if(TdbPath == null && file.RelativeUrl.EndsWith(".tdb"))
                    {
                        TdbPath = fileLocation;
                    }

                    var downloadable = new Downloadable(downloadLocation.GetTokenized(),
                        (long) file.SizeInBytes,
                        file.MD5,
                        fileLocation, 
                        progressReporter);
                    // Files download one at a time, in manifest order, and cancelling the
                    // operation stops the loop.
                    await _downloadManager.DownloadFileAsync(downloadable, CancellationToken);
                }

                // This is set only after every file has downloaded without throwing.
                DownloadFinished = true;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "UniversalMapComputerInstallOperation: Failed while downloading files"); 
                throw;
            }
        }

        private static void EnsureInsideFolder(string baseFolder, string filePath)
        {
            // The trailing separator stops a sibling folder from passing the prefix test: with a
            // base of "C:\X\Maps", the path "C:\X\MapsOld\a" does not start with "C:\X\Maps\". The
            // comparison ignores case.
            string basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(filePath);
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new OperationException("Manifest file path points outside the maps folder.");
            }
        }

        private async Task WriteUnlocksAsync()
        {
            try
            {
                var xmlDeviceResponse = await _deviceService.GetXmlDeviceAsync(_device);
                string gdxml = xmlDeviceResponse?.ToString();
                if (string.IsNullOrWhiteSpace(gdxml))
                {
                    throw new OperationException("Failed to read GDXML from the device.");
                }

                var request = new ActivateUpdatesRequest(gdxml, MapInstallIdentifier);
                var unlocks = (await _universalMaps.ActivateAsync(request)).Unlocks;
                // A null list or null codes throws here; an empty list makes First throw instead.
                // Only the first unlock and its first code are used.
                if (unlocks?.First().Codes is null)
                {
                    throw new OperationException("Failed to get unlocks from ActivateUpdatesRequest.");
                }

                var gma = unlocks.First().Gma;
                var unlock = unlocks.First().Codes.First();

                // The folder is needed both for the unlock list and for the .gma file written
                // below.
                if (!Directory.Exists(Path.GetDirectoryName(ComputerUnlockFilePath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(ComputerUnlockFilePath));
                }

                string unlockDescription = $"unitID = {_request.DeviceUnitId}";

                string namespaceUri = "http://www.dorleren.com/xmlschemas/UnlockCodes/v1";

                XElement list;
                if (File.Exists(ComputerUnlockFilePath))
                {
                    list = XElement.Load(ComputerUnlockFilePath);
                    // The existing file's default namespace is reused so that the new elements
                    // match the entries already in the list.
                    namespaceUri = list.GetDefaultNamespace().NamespaceName;
                }
                else
                {
                    list = new XElement(XName.Get("List", namespaceUri));
                }

                XElement jsonUnlock = new XElement(XName.Get("Unlock", namespaceUri));
                XElement code = new XElement(XName.Get("Code", namespaceUri));
                XElement description = new XElement(XName.Get("Description", namespaceUri));
                code.Value = unlock.Code;
                description.Value = unlockDescription;

                jsonUnlock.Add(code);
                jsonUnlock.Add(description);
                list.Add(jsonUnlock);

                // The whole list is rewritten, keeping the earlier entries and adding this one at
                // the end.
                list.Save(ComputerUnlockFilePath);
                // A fresh GUID name is used each run, so earlier .gma files are kept rather than
                // overwritten.
                File.WriteAllBytes(Path.Combine(ComputerMapsPath, $"{Guid.NewGuid()}.gma"), gma);
            }
            catch (Exception e)
            {
                Log.Error(e, "UniversalMapComputerInstallOperation: Failed getting unlocks");
                throw;
            }
        }

        private async Task StartMsiInstallerAsync()
        {
            // Double quotes are removed so that the path cannot close the quoted /i argument
            // early.
            var msiPath = MsiPath?.Replace('/', '\\').Replace("\"", string.Empty);
            var destinationPath = msiPath ?? throw new ArgumentNullException($"{nameof(MsiPath)}");
            var baseCampPath = _request.BaseCampPath;
            // Whitespace and quotes are stripped because LANG is passed unquoted. A null locale
            // leaves "LANG=" empty.
            var locale = _request.Locale == null ? null : new string(_request.Locale.Where(c => !char.IsWhiteSpace(c) && c != '"').ToArray());

            try {
                if (string.IsNullOrWhiteSpace(baseCampPath)) {
                    // Falls back to the same common-data maps folder the files were downloaded
                    // into.
                    baseCampPath = DefaultComputerInstallPath;
                }
                baseCampPath = baseCampPath.Replace("\"", string.Empty);
                Process msiProcess = new Process {
                    StartInfo = {
                        FileName = "msiexec.exe",
                        WorkingDirectory = Drive,
                        Arguments = $"/i \"{destinationPath}\" TARGETDIR=\"{baseCampPath}\" /passive LANG={locale} ALLUSERS=1",
                        Verb = "runas",
                        UseShellExecute = true,
                    },
                    EnableRaisingEvents = true
                };

                Log.Information("UniversalMap Install to Computer MSI process - Starting");
                msiProcess.Start();
                msiProcess.WaitForExit();
                // Exit codes 0, 1641 and 3010 count as success; any other exit code throws, and
                // the unlock step is skipped.
                if (msiProcess.ExitCode.Equals(0) || msiProcess.ExitCode.Equals(1641) || msiProcess.ExitCode.Equals(3010))
                {
                    Log.Information($"UniversalMap Install to Computer MSI process succeeded with ExitCode:{msiProcess.ExitCode}");
                }
                else
                {
                    throw new Exception($"UniversalMap Install to Computer MSI process failed with ExitCode:{msiProcess.ExitCode}");
                }

                Log.Information($"msi has exited. Exit time: {msiProcess.ExitTime}, Exit code: {msiProcess.ExitCode}, Elapsed time: {Math.Round((msiProcess.ExitTime - msiProcess.StartTime).TotalMilliseconds)}");
                // The .tdb timestamp is touched only after a successful install. Its attributes
                // are reset to Normal before its write time is set to now.
                if(!string.IsNullOrEmpty(TdbPath) && File.Exists(TdbPath))
                {
                    Log.Information("Updating TDB file write time.");
                    File.SetAttributes(TdbPath, FileAttributes.Normal);
                    File.SetLastWriteTime(TdbPath, System.DateTime.Now);
                }
            } catch (Exception e) {
                Log.Error(e, "Failed during install to computer");
                throw;
            }
        }

        /// <summary>
        /// SizeInBytes drives both the progress weights and the size handed to the download
        /// manager.
        /// </summary>
        private record ManifestFile(
            string RelativeUrl,
            string RelativeDLPath,
            ulong Size,
            string MD5,
            ulong SizeInBytes);
    }
}
