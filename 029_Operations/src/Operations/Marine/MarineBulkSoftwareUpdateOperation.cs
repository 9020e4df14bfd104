/*
 * Downloads one software deliverable archive into a per-program local cache, quick-formats a
 * removable target drive, extracts the archive onto it, and then deletes the cache folder.
 * DorlerenDevice.xml is read from the drive before the format and written back after it, so the
 * format does not lose it. Two ProgressReporterGroup instances, one for download and one for
 * transfer, feed GetProgress. The transfer group is replaced once the archive is open so that it
 * tracks the real uncompressed size. ExecuteAsync depends on this order: download, save the xml,
 * format, restore the xml, extract, clean up.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Networking.DownloadManager;
using Networking.Omt.Dto.DeviceSoftware;
using Utilities;

namespace Operations.Marine
{
    public class MarineBulkSoftwareUpdateOperation : Operation
    {
        private readonly DriveInfo _targetDrive;
        private readonly IDownloadManager _downloadManager;
        private readonly DeviceSoftwareUpdateDeliverable _deliverable;
        private readonly ProgressReporterGroup _downloadProgress;
        /// <summary>
        /// Not readonly because ExecuteAsync replaces it with a group sized from the archive's
        /// entries.
        /// </summary>
        private ProgressReporterGroup _transferProgress;

        public MarineBulkSoftwareUpdateOperation(IDownloadManager downloadManager, DriveInfo targetDrive, DeviceSoftwareUpdateResponse update)
        {
            _targetDrive = targetDrive;
            _downloadManager = downloadManager;

            // A null Updates list, an empty list or a null Deliverable all end in the
            // OperationException below. More than one update makes SingleOrDefault throw instead.
            _deliverable = update.Updates?.SingleOrDefault()?.Deliverable;
            if (_deliverable == null)
            {
                throw new OperationException("Invalid DeviceSoftwareUpdateResponse");
            }

            _downloadProgress = new ProgressReporterGroup(_deliverable.SizeInBytes, 10 * 1024.0 * 1024.0);
            // This is only an estimate until the archive is opened, at 1.25 times the download
            // size. For example, 100000000 bytes gives 125000000.
            _transferProgress = new ProgressReporterGroup((long)(_deliverable.SizeInBytes * 1.25), 2 * 1024.0 * 1024.0);
        }

        public OperationProgress GetProgress()
        {
            if (_downloadProgress == null || _transferProgress == null)
            {
                return new OperationProgress(0, null, 0, 0);
            }

            var downloadProgress = _downloadProgress.Get();
            // When the reporter cannot yet compute a time left, the group's EstimatedDuration is
            // used instead.
            var downloadEta = downloadProgress.GetTimeLeft() ?? _downloadProgress.EstimatedDuration;

            var transferProgress = _transferProgress.Get();
            var transferEta = transferProgress.GetTimeLeft() ?? _transferProgress.EstimatedDuration;

            // The two phases are weighted equally, so values of 100 and 40 give 70. The ETAs are
            // added because the phases run one after the other.
            var overallPctComplete = (downloadProgress.GetPctComplete() + transferProgress.GetPctComplete())/2;
            var overallEta = downloadEta + transferEta;

            return new OperationProgress(
                overallPctComplete,
                overallEta,
                downloadProgress.Rate,
                transferProgress.Rate);
        }

        protected override async Task ExecuteAsync()
        {
            // The URL must be absolute, because it is passed as-is to the download manager.
            if (!Uri.TryCreate(_deliverable.DownloadUrl, UriKind.Absolute, out Uri url))
            {
                throw new OperationException("Invalid DeviceSoftwareUpdateResponse DownloadUrl " + _deliverable.DownloadUrl);
            }

            // This is a file path, not a directory. Its last segment is the deliverable's MD5.
            var downloadDestination = GetDownloadDestination(_deliverable);

            var marineBulkDirectory = Path.GetDirectoryName(downloadDestination);
            Directory.CreateDirectory(marineBulkDirectory);

            // The expected size and MD5 are given to the download manager along with a reporter
            // sized to the whole deliverable.
            var downloadable = new Downloadable(url, _deliverable.SizeInBytes, _deliverable.Md5, downloadDestination, _downloadProgress.GetReporter(_deliverable.SizeInBytes));
            await _downloadManager.DownloadFileAsync(downloadable, CancellationToken);

            string gdxmlPath = Path.Combine(_targetDrive.Name, "Dorleren", "DorlerenDevice.xml");

            // The file must be read before formatting, because the format erases the drive.
            byte[] gdxmlBytes = null;
            if (File.Exists(gdxmlPath))
            {
                gdxmlBytes = File.ReadAllBytes(gdxmlPath);
            }

            // This throws ArgumentException if the drive is not removable, before anything is
            // erased.
            await FormatDriveAsync(_targetDrive);

            if (gdxmlBytes != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(gdxmlPath));
                File.WriteAllBytes(gdxmlPath, gdxmlBytes);
            }

            using(var zipArchive = System.IO.Compression.ZipFile.Open(downloadDestination, ZipArchiveMode.Read))
            {
                // From this point GetProgress reports against the sum of the uncompressed entry
                // lengths.
                _transferProgress = new ProgressReporterGroup(zipArchive.Entries.Sum(i => i.Length), 2 * 1024.0 * 1024.0);

                string rootPath = Path.GetFullPath(_targetDrive.Name);
                // The trailing separator keeps the prefix check below from accepting a sibling
                // path that only shares the root's leading characters.
                if (!rootPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    rootPath += Path.DirectorySeparatorChar;
                }

                foreach (var entry in zipArchive.Entries)
                {
                    // Directory entries have an empty Name and are skipped. Their folders are
                    // created as needed for the files they contain.
                    if (string.IsNullOrWhiteSpace(entry.Name))
                    {
                        continue;
                    }

                    // Each entry path is resolved to an absolute path. Any entry such as "../x"
                    // that lands outside the drive root stops the extraction.
                    string outPath = Path.GetFullPath(Path.Combine(_targetDrive.Name, entry.FullName));
                    if (!outPath.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new OperationException("Invalid archive entry " + entry.FullName);
                    }

                    Directory.CreateDirectory(Path.GetDirectoryName(outPath));

                    using(var zipFileStream = entry.Open())
                    using(var outStream = File.OpenWrite(outPath))
                    {
                        // The copy gets CancellationToken.None, so cancelling the operation does
                        // not interrupt an entry in progress.
                        await zipFileStream.CopyToAsync(outStream, CancellationToken.None, _transferProgress.GetReporter(entry.Length));
                    }
                }
            }

            // This removes the cached archive and its folder. It is only reached if every entry
            // was extracted without an exception.
            Directory.Delete(marineBulkDirectory, true);
        }

        /// <summary>
        /// Runs format.com with /Q /Y against the drive, using the runas verb to request elevation.
        /// It waits for the process's Exited event and throws OperationException if the exit code
        /// is not zero.
        /// </summary>
        private static async Task FormatDriveAsync(DriveInfo driveInfo)
        {
            if (driveInfo.DriveType != DriveType.Removable)
            {
                throw new ArgumentException();
            }

            // The drive name is cut to its first two characters, so "E:\" becomes "E:".
            var startInfo = new ProcessStartInfo("format.com", (driveInfo.Name.Substring(0, 2) + " /Q /Y"))
            {
                UseShellExecute = true,
                CreateNoWindow = true,
                Verb = "runas",
            };

            var p = new Process();
            var tcs = new TaskCompletionSource<bool>();

            p.StartInfo = startInfo;
            // Exited is raised only when EnableRaisingEvents is true. Without it the awaited task
            // would never complete.
            p.EnableRaisingEvents = true;
            EventHandler onExited = null;
            // The handler unhooks itself before completing the task so it fires once; a non-zero
            // exit code fails the operation.
            onExited = (sender, e) => { p.Exited -= onExited; tcs.SetResult(p.ExitCode == 0); };
            // The handler is attached before Start, so an exit cannot happen before anyone is
            // listening for it.
            p.Exited += onExited;
            p.Start();

            if (!await tcs.Task)
            {
                throw new OperationException("Formatting drive " + driveInfo.Name + " failed");
            }
        }

        private string GetDownloadDestination(DeviceSoftwareUpdateDeliverable deliverable)
        {
            // The program name is the app domain's friendly name without its extension, which
            // keeps each program's cache separate.
            var programName = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
            var localApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return Path.Combine(localApplicationData, "Dorleren", programName, "software", "marine-bulk", deliverable.Md5);
        }

        public delegate MarineBulkSoftwareUpdateOperation Factory(DriveInfo targetDrive, DeviceSoftwareUpdateResponse update);
    }
}
