/*
 * Projects whether a batch of software updates will fit on a device's internal storage and which
 * files could be cleared to make room. ProjectSoftwareAsync runs the whole scan on a thread-pool
 * task. It sums the update download sizes and the sizes of files already at each target path. It
 * then gathers leftover GUPDATE.TMP files and the Demo and Tutorials contents, and finally the
 * silently deletable data-type files, growing one exclusion list so a path found earlier is not
 * listed again. The totals are stored in a read-only instance whose WillFit answers the space
 * question.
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
using Dorleren.Omt.Service.Update.Software;
using NLog;

namespace Dorleren.Omt.Service.Operation.Software
{
    /// <summary>
    /// Instances come only from ProjectSoftwareAsync, because the constructor is private, and
    /// nothing changes them afterwards.
    /// </summary>
    public class SoftwareUpdateProjection
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly long m_freeSpace;
        private readonly long m_totalSize;
        /// <summary>
        /// Holds the sizes of files already at update target paths plus any leftover GUPDATE.TMP
        /// files found.
        /// </summary>
        private readonly long m_sizeOfFilesToRemove;
        /// <summary>
        /// Sum of download sizes for updates that cannot be deleted after restart, that is, space
        /// they keep using once the device restarts.
        /// </summary>
        private readonly long m_sizeOnDiskAfterRestart;
        private readonly long m_sizeOfFilesEligibleForDeletion;
        /// <summary>
        /// Maps each part number to the size of the file already at its target path, or to 0 when
        /// no file is there.
        /// </summary>
        private readonly IReadOnlyDictionary<string, long> m_partNumberToExistingSize;
        private readonly IReadOnlyCollection<string> m_additionalFilesToRemove;
        private readonly IReadOnlyCollection<BasicFileInfo> m_filesEligibleForDeletion;

        public long FreeSpace => m_freeSpace;

        public long TotalSize => m_totalSize;

        public long SizeOfFilesToRemove => m_sizeOfFilesToRemove;

        public long SizeOnDiskAfterRestart => m_sizeOnDiskAfterRestart;

        public long SizeOfFilesEligibleForDeletion => m_sizeOfFilesEligibleForDeletion;

        public IReadOnlyDictionary<string, long> ExistingFileSizes => m_partNumberToExistingSize;

        public IReadOnlyCollection<string> AdditionalFilesToRemove => m_additionalFilesToRemove;

        public IReadOnlyCollection<BasicFileInfo> FilesEligibleForDeletion => m_filesEligibleForDeletion;

        /// <summary>
        /// The updates sequence is enumerated several times (the main loop, GetTempFiles, and the
        /// restart check), so it must yield the same items each time. Cancellation is checked only
        /// when the task starts and once per update in the first loop.
        /// </summary>
        public static Task<SoftwareUpdateProjection> ProjectSoftwareAsync(IEnumerable<ISoftwareUpdate> updates, IDevice device, ICapabilities capabilities, IDeviceIO deviceIO, CancellationToken ct)
        {
            return Task.Run(
                async () =>
                {
                    long totalSize = 0;
                    long toRemoveSize = 0;
                    long canRemoveSize = 0;
                    long sizeAfterRestart = 0;
                    var sizeOfExisting = new Dictionary<string, long>();
                    var filesToExclude = new List<string>();

                    foreach (var update in updates)
                    {
                        ct.ThrowIfCancellationRequested();

                        // An update with no known download size counts as 0 bytes.
                        var sizeOfUpdate = update.Downloadable.Size ?? 0;
                        totalSize += sizeOfUpdate;

                        long existingSize = 0;
                        // An existing file at the target path is counted as removable space. Its
                        // path is excluded so the data-type scan below does not list it again.
                        if (deviceIO.FileExistsInternal(device.MountPoint, update.FilePathOnUnit))
                        {
                            existingSize = deviceIO.FileSizeInternal(device.MountPoint, update.FilePathOnUnit);
                            toRemoveSize += existingSize;
                            filesToExclude.Add(update.FilePathOnUnit);
                        }

                        // Assignment by indexer means a repeated part number keeps only the last
                        // update's existing size.
                        sizeOfExisting[update.PartNumber] = existingSize;

                        if (!update.CanDeleteAfterRestart(capabilities))
                        {
                            sizeAfterRestart += sizeOfUpdate;
                        }
                    }

                    List<string> additionalFilesToRemove = new List<string>();

                    if (capabilities.SupportsGcmIncrementalUpdate)
                    {
                        Logger.Info("Checking for leftover GUPDATE.TMP files");
                        var (tempFiles, sizeOfTempFiles) = await GetTempFiles(device, updates, deviceIO);
                        Logger.Info($"{tempFiles.Count} temp files found, total size = {sizeOfTempFiles}");

                        additionalFilesToRemove.AddRange(tempFiles);
                        toRemoveSize += sizeOfTempFiles;
                    }

                    if (await deviceIO.DirectoryExistsAsync(StorageLocation.Internal, device.MountPoint, "Demo"))
                    {
                        additionalFilesToRemove.AddRange(await deviceIO.EnumerateFilesAsync(StorageLocation.Internal, device.MountPoint, "Demo", true));
                    }

                    if (await deviceIO.DirectoryExistsAsync(StorageLocation.Internal, device.MountPoint, "Tutorials"))
                    {
                        additionalFilesToRemove.AddRange(await deviceIO.EnumerateFilesAsync(StorageLocation.Internal, device.MountPoint, "Tutorials", true));
                    }

                    var filesEligibleForDeletion = new List<BasicFileInfo>();
                    // Temp, Demo and Tutorials files are excluded too, so they never also appear
                    // as eligible for deletion.
                    filesToExclude.AddRange(additionalFilesToRemove);

                    // DataTypes is a nested collection. It is flattened here and filtered to the
                    // types that may be silently deleted.
                    var deviceDataTypes = device.DataTypes.SelectMany(x => x).Where(y => y.CanSilentlyDelete());

                    foreach (var deviceDataType in deviceDataTypes)
                    {
                        Logger.Info("Checking for " + deviceDataType.Name + " files to delete.");
                        var filesToCheck = await GetDataTypeFiles(deviceDataType, device, deviceIO, filesToExclude);
                        var toRemove = filesToCheck.Sum(x => x.Size);
                        Logger.Info($"{filesToCheck.Count} files found, total size = {toRemove}");
                        filesEligibleForDeletion.AddRange(filesToCheck);
                        // Adding each data type's results to the exclusion list stops a later type
                        // whose folder overlaps from counting the same file twice.
                        filesToExclude.AddRange(filesToCheck.Select(x => x.Path));
                        canRemoveSize += toRemove;
                    }

                    // A missing SpaceLimits extension is treated as not allowing deletion.
                    if (device.XmlDevice.Extensions.SpaceLimits?.CanDelete ?? false)
                    {
                        if (updates.Any(x => x.IsRestartRequired))
                        {
                            // The device XML file is offered for deletion only when at least one
                            // update requires a restart. Its size is read without first checking
                            // that it exists.
                            var size = deviceIO.FileSizeInternal(device.MountPoint, "Dorleren\\DorlerenDevice.xml");
                            filesEligibleForDeletion.Add(new BasicFileInfo("Dorleren\\DorlerenDevice.xml", size));
                            canRemoveSize += size;
                        }
                    }

                    // Free space is read last, after all the scanning is done.
                    return new SoftwareUpdateProjection(deviceIO.FreeInternalSpace(device.MountPoint), totalSize, toRemoveSize, sizeAfterRestart, sizeOfExisting, additionalFilesToRemove, canRemoveSize, filesEligibleForDeletion);
                }, ct);
        }

        private SoftwareUpdateProjection(long freeSpace, long size, long sizeToRemove, long sizeAfterRestart, IReadOnlyDictionary<string, long> sizesOfExistingFiles, List<string> additionalFilesToRemove, long sizeCanRemove,
            List<BasicFileInfo> filesEligibleForDeletion)
        {
            m_freeSpace = freeSpace;
            m_totalSize = size;
            m_sizeOfFilesToRemove = sizeToRemove;
            m_sizeOnDiskAfterRestart = sizeAfterRestart;
            m_partNumberToExistingSize = sizesOfExistingFiles;
            m_additionalFilesToRemove = additionalFilesToRemove;
            m_sizeOfFilesEligibleForDeletion = sizeCanRemove;
            m_filesEligibleForDeletion = filesEligibleForDeletion;
        }

        public bool WillFit(long additionalSpace)
        {
            // The comparison is strict. For example, with free 100, remove 20, additional 0 and
            // total 120, the check 120 > 120 is false, so the updates do not fit; with total 119
            // they do. SizeOfFilesEligibleForDeletion is not added here unless the caller passes
            // it as additionalSpace.
            return FreeSpace + SizeOfFilesToRemove + additionalSpace > TotalSize;
        }

        /// <summary>
        /// Searches each folder that holds a GUPDATE-named update file, plus each update target's
        /// directory, for files named exactly GUPDATE.TMP in any letter case. It returns their
        /// paths and their combined size.
        /// </summary>
        private static async Task<(List<string>, long)> GetTempFiles(IDevice device, IEnumerable<ISoftwareUpdate> updates, IDeviceIO deviceIO)
        {
            //Get all the folders where download files are put
            var folders = new HashSet<string>(device.UpdateFiles.SelectMany(x => x).Where(x => x.FileName != null && x.FileName.StartsWith("GUPDATE", StringComparison.OrdinalIgnoreCase)).Select(x => x.FilePath));
            // The HashSet stops a folder from being scanned twice when it appears both as an
            // update-file folder and as a target directory.
            folders.UnionWith(updates.Select(x => Path.GetDirectoryName(x.FilePathOnUnit)));

            //If there are update files in there, with additional files that could match the pattern, delete those too.
            var tempFiles = new List<string>();
            long sizeOfTempFiles = 0;

            foreach (var folder in folders)
            {
                try
                {
                    // The enumeration is not recursive, so only files directly in each folder are
                    // matched.
                    foreach (var file in (await deviceIO.EnumerateFilesAsync(StorageLocation.Internal, device.MountPoint, folder, false)).Where(x => Path.GetFileName(x).Equals("GUPDATE.TMP", StringComparison.OrdinalIgnoreCase)))
                    {
                        tempFiles.Add(file);
                        sizeOfTempFiles += deviceIO.FileSizeInternal(device.MountPoint, file);
                    }

                }
                catch (IOException ex)
                {
                    //Directory didn't exist.  Skip to the next folder
                    Logger.Error(ex, "Checking for temp files");
                }
            }

            // An IOException from one folder skips only that folder. Temp files already found in
            // earlier folders are still returned.
            return (tempFiles, sizeOfTempFiles);
        }
        /// <summary>
        /// Lists this data type's files on internal storage, minus the excluded paths and minus
        /// anything outside the type's own device path pattern, each with its size.
        /// </summary>
        private static async Task<List<BasicFileInfo>> GetDataTypeFiles(DeviceDataType dataType, IDevice device, IDeviceIO deviceIO, IEnumerable<string> excludedFiles)
        {
            IEnumerable<string> filesOnDevice;

            try
            {
                // With no FilePath set, the whole internal storage is enumerated recursively.
                // Otherwise only the named folder is listed, without subfolders.
                if (string.IsNullOrWhiteSpace(dataType.FilePath))
                {
                    filesOnDevice = await deviceIO.EnumerateFilesAsync(StorageLocation.Internal, device.MountPoint, null, true);
                }
                else
                {
                    filesOnDevice = await deviceIO.EnumerateFilesAsync(StorageLocation.Internal, device.MountPoint, dataType.FilePath, false);
                }
            }
            catch (IOException ex)
            {
                Logger.Warn(ex, "Failed to enumerate device to get deletable files.");
                // A failed enumeration yields an empty list, so this data type adds nothing to the
                // deletable total instead of aborting the projection.
                return new List<BasicFileInfo>();
            }

            // Except also drops duplicate paths. It uses default string equality, so paths that
            // differ only in letter case are not treated as excluded.
            filesOnDevice = filesOnDevice.Except(excludedFiles);
            var files = new List<BasicFileInfo>();

            foreach (var file in filesOnDevice)
            {
                //Make sure this isn't in a bundled location outside of the intended indexed folder (Course pattern)
                if (!dataType.MatchesDevicePath(file))
                    continue;

                // The size is read from the device file by file, only for paths that passed the
                // pattern check.
                var size = deviceIO.FileSizeInternal(device.MountPoint, file);
                files.Add(new BasicFileInfo(file, size));
            }

            return files;
        }
    }
}
