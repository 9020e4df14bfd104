/*
 * Copies backup data from a connected device into a local folder, then prunes older sibling
 * folders. RunAsync waits for the operation's resource, and for the device to attach if it is not
 * already present. It then builds a list of transfer objects. If any device data type supports
 * backup, the list comes from GetTransferObjectsFromDataTypesAsync; otherwise
 * GetBackupFilesFromDevice supplies device-relative paths, whose folders are mirrored under the
 * backup path. The list goes to a single IDeviceIO.TransferFiles call whose progress callback
 * feeds the shared OperationStatus, and CleanupBackupDirectory runs only after that call returns.
 * The response is false when nothing was found to copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Util.IO;
using NLog;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public class BackupAutomotiveOperation : OperationBase<BackupResponse>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IDeviceIO m_io;
        private readonly IDeviceService m_deviceService;
        private readonly string m_backupPath;
        /// <summary>
        /// One status object is reused across all phases; each SetPhase or UpdatePhaseProgress
        /// result is reported to m_progress.
        /// </summary>
        private readonly OperationStatus m_status;
        private readonly IProgress<IOperationStatus> m_progress;
        /// <summary>
        /// Per-device key passed to OperationStatus; for example, UnitID 1234 gives
        /// BackupAutomotiveOperation_1234.
        /// </summary>
        private readonly string m_logKey;

        public BackupAutomotiveOperation(BackupOperationRequest request, IDeviceIO io, IDeviceService deviceService) : base(request, deviceService, OperationType.BackupAutomotive)
        {
            // Rejects a null request, device, io or service, a device without data-backup
            // capability, and a null or empty backup path; a whitespace-only path passes these
            // checks.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            if (request.Device == null)
            {
                throw new ArgumentException($"argument can not be null, {nameof(request)}.{nameof(request.Device)}");
            }
            if (!request.Device.Capabilities.SupportsDataBackup)
            {
                throw new ArgumentException("device must support data backup.");
            }
            if (io == null)
            {
                throw new ArgumentNullException(nameof(io));
            }
            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }
            if (string.IsNullOrEmpty(request.BackupPath))
            {
                throw new ArgumentException("backupPath must have a value.");
            }

            m_io = io;
            m_deviceService = deviceService;
            m_backupPath = request.BackupPath;
            m_progress = request.Progress;
            m_logKey = $"BackupAutomotiveOperation_{request.Device.UnitID}";
            // The status starts out marked as prepared; RunAsync then moves it through the waiting
            // and copying phases.
            m_status = new OperationStatus(base.Token, OperationType.BackupAutomotive, "Backup", m_logKey, false)
            {
                PreparationComplete = true
            };
        }

        protected override async Task<BackupResponse> RunAsync(CancellationToken cancelToken)
        {
            // WaitingForResource is reported only when the resource is not already held, so an
            // immediate acquisition skips that status update.
            var acquireResourceTask = WhenAcquiredAsync();
            if (!acquireResourceTask.IsCompleted)
            {
                m_status.SetPhase(Phase.WaitingForResource).ReportTo(m_progress);
            }

            await acquireResourceTask;

            // When no device is returned, the phase becomes WaitingForDeviceConnection and the
            // call waits for a device matching the client id converted to uint; Convert.ToUInt32
            // throws if that id does not fit.
            var device = await GetDeviceAsync(cancelToken);
            if (device == null)
            {
                m_status.SetPhase(Phase.WaitingForDeviceConnection).ReportTo(m_progress);
                device = await WhenDeviceAttachedAsync(Convert.ToUInt32(base.Token.ClientId), cancelToken);
            }

            // From here on the status reports the operation as not cancelable, although
            // cancelToken is still passed to the Task.Run calls below.
            m_status.CanBeCanceled = false;
            var transfers = new List<TransferObject>();

            // DataTypes is a nested collection: one backup-capable data type anywhere selects the
            // data-type path, and the folder scan runs only when none is found.
            if (device.DataTypes.Any(i => i.Any(o => o.SupportsBackup)))
            {
                // Only the root is created here, because data-type transfers are written directly
                // into it under each data type's Name.
                Directory.CreateDirectory(m_backupPath);
                transfers.AddRange(await GetTransferObjectsFromDataTypesAsync(device));
            }
            else
            {
                var backupFiles = (await GetBackupFilesFromDevice(device)).ToList();
                foreach (var backupFile in backupFiles)
                {
                    // Each device path keeps its folder under the backup root; for example,
                    // Trips/a.gpx becomes <backup>/Trips/a.gpx. A bare file name has an empty
                    // directory and lands in the root. The folder exists before the transfer is
                    // queued.
                    var backupFileDirectory = Path.GetDirectoryName(backupFile);
                    var fileName = Path.GetFileName(backupFile);
                    var destBaseName = Path.Combine(m_backupPath, backupFileDirectory);

                    Directory.CreateDirectory(destBaseName);

                    var src = backupFile;
                    var to = Path.Combine(destBaseName, fileName);
                    var transfer = TransferObject.CreateFileTransferObject(to, src, StorageLocation.Internal, TransferObject.TransferDirection.FromDevice);

                    transfers.Add(transfer);
                }
            }

            // With an empty list, a false response is returned before the Copying phase is entered
            // and without pruning old backups.
            if (!transfers.Any())
            {
                Logger.Info("No files to backup: " + m_status.DisplayName);
                return new BackupResponse(false);
            }

            m_status.SetPhase(Phase.Copying).ReportTo(m_progress);

            // Each progress tick from TransferFiles updates the Copying phase and is pushed to
            // m_progress.
            ProgressDelegate transferProgress = delegate(Dorleren.Omt.Util.Progress.ITransferProgress p)
            {
                m_status.UpdatePhaseProgress(Phase.Copying, p).ReportTo(m_progress);
            };

            //copy all files to alternate storage
            await Task.Run(() => m_io.TransferFiles(device.MountPoint, transfers, transferProgress), cancelToken);
            // Pruning runs only after TransferFiles returns without throwing, so a failed copy
            // leaves older backup folders in place.
            await Task.Run(() => CleanupBackupDirectory(), cancelToken);
            return new BackupResponse(true);
        }

        private async Task<HashSet<TransferObject>> GetTransferObjectsFromDataTypesAsync(IDevice device)
        {
            // Results go into a HashSet, so duplicates are dropped according to TransferObject's
            // own equality.
            var transfers = new HashSet<TransferObject>();

            // The scan runs inside Task.Run, calling the synchronous FileExistsInternal once for
            // each candidate data type.
            await Task.Run(() => {
                foreach (DeviceDataType dataType in device.DataTypes.SelectMany(i => i))
                {
                    // Only backup-capable, output-from-unit types with both a base name and a
                    // folder are considered.
                    if(!dataType.SupportsBackup
                        || dataType.TransferDirection != TransferDirectionType.OutputFromUnit
                        || string.IsNullOrWhiteSpace(dataType.FileBase)
                        || string.IsNullOrWhiteSpace(dataType.FilePath))
                    {
                        continue;
                    }

                    // For example, FileBase data, FileExtension db and FilePath Dir give dbPath
                    // Dir/data.db; ChangeExtension inserts the dot.
                    var localDbPath = Path.ChangeExtension(dataType.FileBase, dataType.FileExtension);
                    var dbPath = PathUtil.SafeCombine(dataType.FilePath, localDbPath);

                    //if this doesn't exist log warn and continue.
                    if (!m_io.FileExistsInternal(device.MountPoint, dbPath))
                    {
                        Logger.Warn($"Unable to locate file to be backed up from device at {dbPath}");
                        continue;
                    }

                    // The local file is named by dataType.Name directly in the backup root with no
                    // extension added, so two types sharing a Name target the same file.
                    var fileName = Path.Combine(m_backupPath, dataType.Name);
                    var transfer = TransferObject.CreateFileTransferObject(fileName, dbPath, StorageLocation.Internal, TransferObject.TransferDirection.FromDevice);

                    transfers.Add(transfer);
                }
            });

            return transfers;
        }

        /// <summary>
        /// Collects device-relative paths in three passes. First come files with a gpx, gpi or db
        /// extension in folders of data types using those extensions. Next, every file in three
        /// fixed folders is added. Finally, paths listed as update files are removed.
        /// </summary>
        private async Task<IEnumerable<string>> GetBackupFilesFromDevice(IDevice device)
        {
            // Folders compare case-insensitively, but filesToBackUp uses default ordinal
            // comparison, so the update-file removal below needs an exact-case match.
            var foldersToCheck = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var filesToBackUp = new HashSet<string>();

            // Both forms are listed, so a bare FileExtension value and Path.GetExtension output,
            // which includes the dot, both match.
            var fileExtensions = new HashSet<string> { "gpx", ".gpx", "gpi", ".gpi", "db", ".db" };

            //add file paths where we expect the names to be in a known format.
            foreach (var dataType in device.DataTypes.SelectMany(x => x))
            {
                // ToLower is called on every data type's extension, so a null FileExtension throws
                // here.
                if (fileExtensions.Contains(dataType.FileExtension.ToLower()))
                {
                    foldersToCheck.Add(dataType.FilePath);
                }
            }

            //get all files we're interested in from those folders, and add to list
            foreach (string folderPath in foldersToCheck)
            {
                var files = await m_io.EnumerateFilesAsync(StorageLocation.Internal, device.MountPoint, folderPath, false);

                foreach (string file in files)
                {
                    var ext = Path.GetExtension(file);
                    // A file without an extension yields an empty string and is skipped.
                    if (ext != null && fileExtensions.Contains(ext.ToLower()))
                    {
                        filesToBackUp.Add(file);
                    }
                }
            }

            //Next: Iterate some of the known folders on device
            //and add all files in them to the list of files to backup.
            foldersToCheck.Clear();
            // The same set is reused for the fixed folders, and their files are added with no
            // extension filter.
            foldersToCheck.Add(Path.Combine("Trips"));
            foldersToCheck.Add(Path.Combine("Reports"));
            foldersToCheck.Add(Path.Combine(".System", "Trips"));

            foreach (var folder in foldersToCheck)
            {
                var files = await m_io.EnumerateFilesAsync(StorageLocation.Internal, device.MountPoint, folder, false);
                filesToBackUp.UnionWith(files);
            }

            //Finally remove any known tbd files from list.
            foreach (var updateGroup in device.UpdateFiles)
            {
                foreach (var updateFile in updateGroup)
                {
                    if (!string.IsNullOrWhiteSpace(updateFile.FilePath) && !string.IsNullOrWhiteSpace(updateFile.FileName))
                    {
                        // Removal matches Path.Combine of the update file's folder and name
                        // against the enumerated paths exactly as written.
                        filesToBackUp.Remove(Path.Combine(updateFile.FilePath, updateFile.FileName));
                    }
                }
            }

            return filesToBackUp.ToList();
        }

        /// <summary>
        /// Keeps the three most recently created subfolders of the backup path's parent and deletes
        /// the rest recursively. For example, with five folders the two oldest by CreationTimeUtc
        /// go. Every subfolder counts, not only backups. A failed delete is logged and the loop
        /// continues; a root backup path, with a null parent, skips pruning.
        /// </summary>
        private void CleanupBackupDirectory()
        {
            var parentPath = Path.GetDirectoryName(m_backupPath);
            if (parentPath == null)
            {
                return;
            }

            var baseDir = new DirectoryInfo(parentPath);

            foreach (var directoryInfo in baseDir.GetDirectories().OrderByDescending(x => x.CreationTimeUtc).Skip(3))
            {
                try
                {
                    directoryInfo.Delete(true);
                }
                catch (Exception e)
                {
                    Logger.Warn(e, "Failed to delete backup file at " + directoryInfo.FullName + ".");
                }
            }
        }
    }
}
