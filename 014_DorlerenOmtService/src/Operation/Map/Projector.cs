/*
 * Works out what a map install will do to a device before anything is written. It finds which
 * files would be removed from internal storage and from the SD card, their sizes, and which
 * software updates need reinstalling, and hands these to Projection.Create. ProjectMapAsync runs
 * the work on the thread pool. ProjectMap validates inputs, finds the map location, gathers
 * candidate removals through GetPotentialFilesToRemove, adds temporary files, and keeps only
 * candidates that exist on the device. Many candidates are built by joining update file names with
 * every directory found under a fixed list of top-level folders, so the later existence checks do
 * the real filtering.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Device.IO;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Util.IO;
using Dorleren.Omt.Service.Update.Software;
using DeviceXmlUtil;
using System.Runtime.CompilerServices;
using NLog;
using PathUtil = Dorleren.Omt.Util.IO.PathUtil;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class Projector : IProjector
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public Task<IProjection> ProjectMapAsync(IDeviceMapUpdate update, IDetailedDevice device, IDeviceIO deviceIO, IMapContent content, IEnumerable<ISoftwareUpdate> existingSoftwareUpdates = null)
        {
            // Task.Run moves the device I/O and directory recursion off the caller's thread;
            // argument errors surface as a faulted task rather than a synchronous throw.
            return Task.Run(async () => await ProjectMap(update, device, deviceIO, content, existingSoftwareUpdates));
        }

        private static async Task<IProjection> ProjectMap(IDeviceMapUpdate update, IDetailedDevice device, IDeviceIO deviceIO, IMapContent content, IEnumerable<ISoftwareUpdate> softwareReinstalls)
        {
            if (update == null)
            {
                throw new ArgumentNullException(nameof(update));
            }
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }
            if (deviceIO == null)
            {
                throw new ArgumentNullException(nameof(deviceIO));
            }
            if (content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }

            // The map location must be known before anything else; without it the install is
            // refused with InvalidMapInstallException.
            var promPath = PromUtil.GetProm(device, content);
            if (string.IsNullOrWhiteSpace(promPath))
            {
                    throw new InvalidMapInstallException("Could not determine where to install the map.");
            }

            // Find files to remove from device
            var (internalFilesToRemove, sdFilesToRemove) = await GetPotentialFilesToRemove(device, deviceIO, update, content);

            // Always add prom
            internalFilesToRemove.Add(promPath);
            sdFilesToRemove.Add(promPath);

            // Find TEMP files to remove from device
            var tempFilesToRemove = new List<DataType.File>();
            if (device.XmlDevice.MassStorageMode.DataTypes.TryGetValue("UpdateTempFiles", out var updateTempFiles))
            {
                tempFilesToRemove.AddRange(updateTempFiles.Files);
            }
            if (device.XmlDevice.MassStorageMode.DataTypes.TryGetValue("DownloadTempFiles", out var downloadTempFiles))
            {
                tempFilesToRemove.AddRange(downloadTempFiles.Files);
            }
            internalFilesToRemove.UnionWith(await deviceIO.GetInternalFilesMatchingDataTypesAsync(device, tempFilesToRemove));

            // Log out files to remove from internal
            var internalFilesSize = new Dictionary<string, long>();
            // Only files that exist are sized. A set entry cannot repeat, so Dictionary.Add does
            // not meet a duplicate key. The totals are only logged; the per-file sizes go on to
            // Projection.Create.
            foreach (var file in internalFilesToRemove.Where(x => deviceIO.FileExistsInternal(device.MountPoint, x)))
            {
                var size = deviceIO.FileSizeInternal(device.MountPoint, file);
                internalFilesSize.Add(file, size);
                Logger.Info($"Internal file to remove: {file} ({size} bytes)");
            }
            Logger.Info($"Total size of internal files to remove: {internalFilesSize.Values.Sum()} bytes");

            // Log out files to remove from SD
            var sdFilesSize = new Dictionary<string, long>();
            // SD candidates are checked only when the SD root exists; otherwise the SD size map
            // stays empty.
            if (await deviceIO.DirectoryExistsAsync(StorageLocation.Sd, device.MountPoint, string.Empty))
            {
                foreach (var file in sdFilesToRemove.Where(x => deviceIO.FileExistsSD(device.MountPoint, x)))
                {
                    var size = deviceIO.FileSizeSD(device.MountPoint, file);
                    sdFilesSize.Add(file, size);
                    Logger.Info($"SD file to remove: {file} ({size} bytes)");
                }
                Logger.Info($"Total size of SD files to remove: {sdFilesSize.Values.Sum()} bytes");
            }

            var reinstalls = new List<ISoftwareUpdate>();
            // A software update is kept for reinstall only if its file is currently on internal
            // storage; a null argument means none.
            if (softwareReinstalls != null)
            {
                reinstalls.AddRange(softwareReinstalls.Where(x => deviceIO.FileExistsInternal(device.MountPoint, x.FilePathOnUnit)));
            }

            // Create projection
            return await Projection.Create(device, content, deviceIO, internalFilesSize, sdFilesSize, promPath, reinstalls);
        }

        /// <summary>
        /// Builds the two candidate sets from four sources. These are update file names under every
        /// found directory, files of part numbers marked for removal, the current or default paths
        /// of each additional content item, and all files under Demo and Tutorials. All paths go
        /// through StandardizePath except the Demo and Tutorials results.
        /// </summary>
        private static async Task<(HashSet<string> internalFiles, HashSet<string> sdFiles)> GetPotentialFilesToRemove(IDetailedDevice device, IDeviceIO deviceIO, IDeviceMapUpdate update, IMapContent content)
        {
            var rawInternal = new HashSet<string>();
            var rawSD = new HashSet<string>();

            // Devices that support automatic OEM updates and keep maps in the cloud get no
            // candidates from here.
            if (device.Capabilities.SupportsAutoOemUpdates && device.MapStorageLocation == Networking.Omt.Dto.UnitService.MapStorageLocation.Cloud)
            {
                return (rawInternal, rawSD);
            }
            // Top-level folders searched on both volumes; each one found is added along with all
            // its subfolders.
            var important = new List<string>
            {
                "Dorleren",
                ".System",
                "System",
                "POI" // For Oregon 700 Series primarily
            };

            var dirsInternal = new List<string>();
            var dirsSD = new List<string>();
            var mp = device.MountPoint;
            foreach (var dir in important)
            {
                if (await deviceIO.DirectoryExistsAsync(StorageLocation.Internal, mp, dir))
                {
                    dirsInternal.Add(dir);
                    RecurseDirectories(mp, deviceIO, dir, dirsInternal, isSD: false);
                }
                if (await deviceIO.DirectoryExistsAsync(StorageLocation.Sd, mp, dir))
                {
                    dirsSD.Add(dir);
                    RecurseDirectories(mp, deviceIO, dir, dirsSD, isSD: true);
                }
            }

            // FilesToRemove
            foreach (var file in update.FilesToRemove)
            {
                dirsInternal.ForEach(x => rawInternal.Add(PathUtil.SafeCombine(x, file).StandardizePath()));
                dirsSD.ForEach(x => rawSD.Add(PathUtil.SafeCombine(x, file).StandardizePath()));
            }
            // PathsToRemove
            foreach (var partNumber in update.PartNumbersToRemove)
            {
                // Part numbers marked for removal add their files' paths to both sets, since which
                // volume holds them is not checked here.
                foreach (var updateFile in device.UpdateFiles[partNumber])
                {
                    var path = updateFile.BuildFullPath();
                    if (!string.IsNullOrWhiteSpace(path))
                    {
                        path = path.StandardizePath();
                        rawInternal.Add(path);
                        rawSD.Add(path);
                    }
                }
            }
            // Content
            foreach (var addition in content.AdditionalContent)
            {
                // The first update file with a non-blank path stands for the item's current
                // location and suppresses the default paths. Only when none has a path are the
                // data type's default internal and SD paths used.
                var shouldInstallDefault = true;
                foreach (var updateFile in device.UpdateFiles[addition.PartNumber])
                {
                    var path = updateFile.BuildFullPath();
                    if (!string.IsNullOrWhiteSpace(path))
                    {
                        path = path.StandardizePath();
                        rawInternal.Add(path);
                        rawSD.Add(path);
                        shouldInstallDefault = false;
                        break;
                    }
                }
                if (shouldInstallDefault)
                {
                    var (intPath, sdPath) = BuildInstallPaths(device.XmlDevice, addition);
                    if (!string.IsNullOrWhiteSpace(intPath))
                    {
                        var path = intPath.StandardizePath();
                        rawInternal.Add(path);
                    }
                    if (!string.IsNullOrWhiteSpace(sdPath))
                    {
                        var path = sdPath.StandardizePath();
                        rawSD.Add(path);
                    }
                }
            }

            // Demo and Tutorials files are added for internal storage only and are not passed
            // through StandardizePath.
            rawInternal.UnionWith(await deviceIO.EnumerateFilesAsync(StorageLocation.Internal, mp, "Demo", true));
            rawInternal.UnionWith(await deviceIO.EnumerateFilesAsync(StorageLocation.Internal, mp, "Tutorials", true));

            return (rawInternal, rawSD);
        }

        /// <summary>
        /// Depth-first walk that appends every subfolder below dirName to output. It skips LEX_PKG,
        /// EULA, DIAG and HELP in any letter case, together with everything beneath them. dirName
        /// itself is not added; callers add it first.
        /// </summary>
        private static void RecurseDirectories(IMountPoint mp, IDeviceIO deviceIO, string dirName, List<string> output, bool isSD)
        {
            if (string.IsNullOrWhiteSpace(dirName))
                return;

            IEnumerable<string> subDirectories;
            if (isSD)
            {
                subDirectories = deviceIO.EnumerateDirectoriesSD(mp, dirName, false);
            }
            else
            {
                subDirectories = deviceIO.EnumerateDirectoriesInternal(mp, dirName, false);
            }
            foreach (var directory in subDirectories)
            {
                var name = Path.GetFileName(directory);
                if (       string.Equals("LEX_PKG", name, StringComparison.InvariantCultureIgnoreCase)
                        || string.Equals("EULA", name, StringComparison.InvariantCultureIgnoreCase)
                        || string.Equals("DIAG", name, StringComparison.InvariantCultureIgnoreCase)
                        || string.Equals("HELP", name, StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                output.Add(directory);
                RecurseDirectories(mp, deviceIO, directory, output, isSD);
            }
        }

        /// <summary>
        /// Returns the default internal and SD paths for an item, each null when its data type
        /// gives no matching location. Both are null when the file name or the data type is
        /// missing. The file name is built with the flag false, while GetAdditionInstallables may
        /// pass true.
        /// </summary>
        private static Tuple<string, string> BuildInstallPaths(XmlDevice xmlDevice, IAdditionalContent addition)
        {
            var fileName = addition.BuildFileName(xmlDevice, false);
            if (string.IsNullOrWhiteSpace(fileName))
            {
                Logger.Warn($"AdditionalContent [{addition.PartNumber}] has no file name. It will not be installed.");
                return new Tuple<string, string>(null, null);
            }

            var dataType = xmlDevice.GetDataType(addition.ContentType, TransferDirection.InputToUnit);
            if (dataType == null)
            {
                Logger.Warn($"Unsupported data type [{addition.ContentType}] for AdditionContent [{addition.PartNumber}]. It will not be installed.");
                return new Tuple<string, string>(null, null);
            }

            string internalPath = null;
            string sdPath = null;

            if (!string.IsNullOrWhiteSpace(dataType.Location.ExternalPath))
            {
                sdPath = Path.Combine(dataType.Location.ExternalPath, fileName).StandardizePath();
            }
            if (!string.IsNullOrWhiteSpace(dataType.Location.Path))
            {
                internalPath = Path.Combine(dataType.Location.Path, fileName).StandardizePath();
            }


            return Tuple.Create(internalPath, sdPath);
        }
    }
}
