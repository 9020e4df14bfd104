/*
 * Serves every device-agent call for a device mounted as a volume, straight from the file system.
 * Each path call goes through GetRoot, which picks the mount point's Path for internal memory or
 * the MapSdCardId folder for the SD card. It then goes through GetFullPath, which joins a
 * device-relative path onto that root. Enumeration strips the root off again, so its results can
 * be passed back in. Apart from the mount point, nothing is kept between calls, so calls need no
 * set order. All Media calls, restart, reset, remount, time setting, wifi validation and media
 * types throw NotSupportedException, and ejecting reports false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes.MountPoints;

namespace Dorleren.Omt.Device.IO.DotNet.MassStorage
{
    /// <summary>
    /// A device agent for a device mounted as a volume: internal memory is the folder at the mount
    /// point's path, the SD card the volume its MapSdCardId names. Device paths are relative to
    /// those roots and may use either separator.
    /// </summary>
    internal class MassStorageDeviceAgent : IDeviceAgent
    {
        /// <summary>
        /// The only state the agent has. It is read on every call rather than cached.
        /// </summary>
        private readonly MassStorageMountPoint m_mountPoint;

        public MassStorageDeviceAgent(MassStorageMountPoint mountPoint)
        {
            // Rejecting null here lets every later call read m_mountPoint without a check.
            if (null == mountPoint) { throw new ArgumentNullException("mountPoint"); }
            m_mountPoint = mountPoint;
        }

        /// <summary>
        /// No file handle outlives a call, because each operation opens and closes its own, so
        /// there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        #region Paths

        /// <summary>
        /// The root folder of a storage location; null when the device has no SD card.
        /// </summary>
        private string GetRoot(DataTypes.StorageLocation storageLocation)
        {
            // Sd yields a root only when MapSdCardId is set and that folder exists at the moment
            // of the call, so a card removed after mounting gives null. Any location other than
            // Internal and Sd, Media included, throws NotSupportedException.
            switch (storageLocation)
            {
                case DataTypes.StorageLocation.Internal:
                    return m_mountPoint.Path;
                case DataTypes.StorageLocation.Sd:
                    return !string.IsNullOrEmpty(m_mountPoint.MapSdCardId) && Directory.Exists(m_mountPoint.MapSdCardId) ? m_mountPoint.MapSdCardId : null;
                default:
                    throw new NotSupportedException("Mass storage devices have no media volume.");
            }
        }

        private string GetFullPath(DataTypes.StorageLocation storageLocation, string path)
        {
            string root = GetRoot(storageLocation);
            // A null root can only mean Sd with no card. Reads, deletes, transfers and listings on
            // the SD therefore throw DirectoryNotFoundException here.
            if (root == null)
            {
                throw new DirectoryNotFoundException("The device has no SD card.");
            }
            // Both separators become the platform's own, and a null path becomes empty, which
            // resolves to the root itself.
            string relative = (path ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
            // A path that already starts with the root, ignoring case, is taken as full, so paths
            // returned by TransferFile can be passed back unchanged. Otherwise leading separators
            // are trimmed, because Path.Combine drops the root when its second part is rooted.
            // With root E:\ and path /Music/a.mp3, the result is E:\Music\a.mp3.
            if (!relative.StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                relative = Path.Combine(root, relative.TrimStart(Path.DirectorySeparatorChar));
            }
            return relative;
        }

        private IEnumerable<string> Enumerate(DataTypes.StorageLocation storageLocation, string path, bool recursive, bool directories)
        {
            // The root is fetched on its own to cut its length off each result.
            string root = GetRoot(storageLocation);
            string folder = GetFullPath(storageLocation, path);
            var option = recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            // A folder that the device lacks holds nothing (the map projection lists Demo and Tutorials on every device).
            if (!Directory.Exists(folder))
            {
                return new List<string>();
            }
            // Results come back rooted. The Substring drops the root's length and TrimStart
            // removes the separator left behind, so /mnt/dev/Music/a.mp3 under root /mnt/dev
            // becomes Music/a.mp3. ToList runs the enumeration now, so access errors surface in
            // this call rather than while the caller iterates.
            var entries = directories ? Directory.EnumerateDirectories(folder, "*", option) : Directory.EnumerateFiles(folder, "*", option);
            return entries.Select(x => x.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar)).ToList();
        }

        private bool FileExists(DataTypes.StorageLocation storageLocation, string path)
        {
            // GetRoot is checked first so that an absent SD card answers false instead of letting
            // GetFullPath throw. DirectoryExists below does the same.
            return GetRoot(storageLocation) != null && File.Exists(GetFullPath(storageLocation, path));
        }

        private bool DirectoryExists(DataTypes.StorageLocation storageLocation, string path)
        {
            return GetRoot(storageLocation) != null && Directory.Exists(GetFullPath(storageLocation, path));
        }

        private DriveInfo GetDrive(DataTypes.StorageLocation storageLocation)
        {
            string root = GetRoot(storageLocation);
            // Sizes are those of the whole volume holding the root: the root is made absolute and
            // cut to its path root, so E:\Device gives drive E:\. No SD card gives null, which the
            // capacity and free-space calls turn into 0.
            return root == null ? null : new DriveInfo(Path.GetPathRoot(Path.GetFullPath(root)));
        }

        #endregion

        #region Implementation of IDeviceAgent

        public IEnumerable<string> EnumerateStorageLocation(DataTypes.StorageLocation storageLocation, string path, bool recursive, ProgressDelegate progress)
        {
            // The progress delegate is not used, and the listing is returned complete.
            return Enumerate(storageLocation, path, recursive, false);
        }

        public IEnumerable<string> EnumerateInternal(string path, bool recursive, ProgressDelegate progress)
        {
            return Enumerate(DataTypes.StorageLocation.Internal, path, recursive, false);
        }

        public IEnumerable<string> EnumerateSD(string path, bool recursive)
        {
            return Enumerate(DataTypes.StorageLocation.Sd, path, recursive, false);
        }

        public IEnumerable<string> EnumerateDirectoriesAtStorageLocation(DataTypes.StorageLocation storageLocation, string path, bool recursive)
        {
            return Enumerate(storageLocation, path, recursive, true);
        }

        public IEnumerable<string> EnumerateDirectoriesInternal(string path, bool recursive)
        {
            return Enumerate(DataTypes.StorageLocation.Internal, path, recursive, true);
        }

        public IEnumerable<string> EnumerateDirectoriesSD(string path, bool recursive)
        {
            return Enumerate(DataTypes.StorageLocation.Sd, path, recursive, true);
        }

        public long TotalCapacityOfStorageLocation(DataTypes.StorageLocation storageLocation)
        {
            return GetDrive(storageLocation)?.TotalSize ?? 0;
        }

        public long TotalInternalCapacity()
        {
            return TotalCapacityOfStorageLocation(DataTypes.StorageLocation.Internal);
        }

        public long TotalSDCapacity()
        {
            return TotalCapacityOfStorageLocation(DataTypes.StorageLocation.Sd);
        }

        public long FreeSpaceAtStorageLocation(DataTypes.StorageLocation storageLocation)
        {
            return GetDrive(storageLocation)?.AvailableFreeSpace ?? 0;
        }

        public long FreeInternalSpace()
        {
            return FreeSpaceAtStorageLocation(DataTypes.StorageLocation.Internal);
        }

        public long FreeSDSpace()
        {
            return FreeSpaceAtStorageLocation(DataTypes.StorageLocation.Sd);
        }

        public long TotalMediaCapacity()
        {
            // Media reaches the default case of GetRoot, so this throws NotSupportedException
            // rather than returning 0. FreeMediaSpace does the same.
            return TotalCapacityOfStorageLocation(DataTypes.StorageLocation.Media);
        }

        public long FreeMediaSpace()
        {
            return FreeSpaceAtStorageLocation(DataTypes.StorageLocation.Media);
        }

        public long FileSizeAtStorageLocation(DataTypes.StorageLocation storageLocation, string path)
        {
            // Gives 0 for a missing file or an absent SD card, so a result of 0 does not tell an
            // empty file from a missing one.
            return FileExists(storageLocation, path) ? new FileInfo(GetFullPath(storageLocation, path)).Length : 0;
        }

        public long FileSizeInternal(string path)
        {
            return FileSizeAtStorageLocation(DataTypes.StorageLocation.Internal, path);
        }

        public long FileSizeSD(string path)
        {
            return FileSizeAtStorageLocation(DataTypes.StorageLocation.Sd, path);
        }

        /// <summary>
        /// A card whose write-protect switch is set mounts as a read-only volume.
        /// </summary>
        public bool IsSDCardLocked()
        {
            string root = GetRoot(DataTypes.StorageLocation.Sd);
            // With no card present, the answer is false.
            return root != null && new DirectoryInfo(root).Attributes.HasFlag(FileAttributes.ReadOnly);
        }

        public bool FileExistsAtStorageLocation(DataTypes.StorageLocation storageLocation, string path)
        {
            return FileExists(storageLocation, path);
        }

        public bool FileExistsInternal(string path)
        {
            return FileExists(DataTypes.StorageLocation.Internal, path);
        }

        public bool FileExistsSD(string path)
        {
            return FileExists(DataTypes.StorageLocation.Sd, path);
        }

        /// <summary>
        /// The volume is read live, so there is nothing to refresh.
        /// </summary>
        public void RefreshSD()
        {
        }

        public bool DirectoryExistsAtStorageLocation(DataTypes.StorageLocation storageLocation, string path)
        {
            return DirectoryExists(storageLocation, path);
        }

        public bool DirectoryExistsInternal(string path)
        {
            return DirectoryExists(DataTypes.StorageLocation.Internal, path);
        }

        public bool DirectoryExistsSD(string path)
        {
            return DirectoryExists(DataTypes.StorageLocation.Sd, path);
        }

        /// <summary>
        /// Copies a host file or data to the device, or a device file to the host.
        /// </summary>
        /// <returns>The full path of the file on the device.</returns>
        public string TransferFile(TransferObject transferObject, ProgressDelegate progressDelegate)
        {
            // The transporter gets the source size up front and is advanced by that full size only
            // once the copy has returned, so a single file reports progress only at its end.
            var transporter = new ProgressTransporter(progressDelegate, transferObject.GetSourceSize(this));
            string devicePath = GetFullPath(transferObject.Location, transferObject.DevicePath);
            if (transferObject.Direction == TransferObject.TransferDirection.FromDevice)
            {
                // An existing host file is overwritten.
                File.Copy(devicePath, transferObject.ComputerPath, true);
            }
            else
            {
                // Missing device folders are created first; Directory.CreateDirectory does nothing
                // for folders that already exist. Data sources are written from SourceData and the
                // rest are copied from ComputerPath, overwriting in both cases.
                Directory.CreateDirectory(Path.GetDirectoryName(devicePath));
                if (transferObject.Type == TransferObject.SourceType.Data)
                {
                    File.WriteAllBytes(devicePath, transferObject.SourceData);
                }
                else
                {
                    File.Copy(transferObject.ComputerPath, devicePath, true);
                }
            }
            transporter.IncreaseCumulative(transferObject.GetSourceSize(this));
            // The returned path is full and normalised, which GetFullPath accepts back as it
            // stands.
            return devicePath;
        }

        public void TransferFiles(List<TransferObject> transferObjects, ProgressDelegate progressDelegate)
        {
            // All source sizes are summed first, so the delegate sees one run from 0 to that sum.
            // Each file goes through TransferFile with no delegate, and the shared transporter is
            // advanced per file: files of 100 and 300 bytes report 100 of 400, then 400 of 400. An
            // exception stops the loop and leaves the earlier files transferred.
            var transporter = new ProgressTransporter(progressDelegate, transferObjects.Sum(x => x.GetSourceSize(this)));
            foreach (var transferObject in transferObjects)
            {
                TransferFile(transferObject, null);
                transporter.IncreaseCumulative(transferObject.GetSourceSize(this));
            }
        }

        public void DeleteFileAtStorageLocation(DataTypes.StorageLocation storageLocation, string path)
        {
            // File.Delete raises no error when the file alone is absent from an existing folder.
            // With no SD card, GetFullPath throws first.
            File.Delete(GetFullPath(storageLocation, path));
        }

        public void DeleteFileInternal(string path)
        {
            DeleteFileAtStorageLocation(DataTypes.StorageLocation.Internal, path);
        }

        public void DeleteFileSD(string path)
        {
            DeleteFileAtStorageLocation(DataTypes.StorageLocation.Sd, path);
        }

        public void DeleteFileMedia(string path)
        {
            DeleteFileAtStorageLocation(DataTypes.StorageLocation.Media, path);
        }

        public void DeleteDirectoryAtStorageLocation(DataTypes.StorageLocation storageLocation, string path)
        {
            // The delete is recursive, so the folder goes with everything under it, and a missing
            // folder throws DirectoryNotFoundException.
            Directory.Delete(GetFullPath(storageLocation, path), true);
        }

        public void DeleteDirectoryInternal(string path)
        {
            DeleteDirectoryAtStorageLocation(DataTypes.StorageLocation.Internal, path);
        }

        public void DeleteDirectorySD(string path)
        {
            DeleteDirectoryAtStorageLocation(DataTypes.StorageLocation.Sd, path);
        }

        public void DeleteDirectoryMedia(string path)
        {
            DeleteDirectoryAtStorageLocation(DataTypes.StorageLocation.Media, path);
        }

        public bool CanRestartDevice()
        {
            return false;
        }

        public void RestartDevice()
        {
            throw new NotSupportedException("Mass storage devices do not support device restart.");
        }

        public bool CanFactoryReset()
        {
            return false;
        }

        public void FactoryReset()
        {
            throw new NotSupportedException("Mass storage devices do not support factory reset.");
        }

        public Stream ReadFileInternal(string path, ProgressDelegate progressDelegate)
        {
            // The whole file is read into memory and closed at once, so the returned stream holds
            // no file handle. The progress delegate is not used.
            return new MemoryStream(File.ReadAllBytes(GetFullPath(DataTypes.StorageLocation.Internal, path)));
        }

        public Stream ReadFileSD(string path)
        {
            return new MemoryStream(File.ReadAllBytes(GetFullPath(DataTypes.StorageLocation.Sd, path)));
        }

        public bool NeedsAuthentication()
        {
            // A mounted volume has no handshake, so Authenticate below accepts any client name.
            return false;
        }

        public bool Authenticate(string clientName)
        {
            return true;
        }

        public IOFileAttributes GetFileAttributesAtStorageLocation(DataTypes.StorageLocation storageLocation, string path)
        {
            if (!FileExists(storageLocation, path))
            {
                return IOFileAttributes.ForNonexistentFile(path);
            }
            var info = new FileInfo(GetFullPath(storageLocation, path));
            // FullName is the absolute path on the host, not the device-relative path passed in.
            return new IOFileAttributes(true, info.FullName, info.CreationTimeUtc, info.Length);
        }

        public IOFileAttributes GetFileAttributesInternal(string path)
        {
            return GetFileAttributesAtStorageLocation(DataTypes.StorageLocation.Internal, path);
        }

        public IOFileAttributes GetFileAttributesSD(string path)
        {
            return GetFileAttributesAtStorageLocation(DataTypes.StorageLocation.Sd, path);
        }

        public IOFileAttributes GetFileAttributesMedia(string path)
        {
            return GetFileAttributesAtStorageLocation(DataTypes.StorageLocation.Media, path);
        }

        public bool SupportsRemount(MountType mountType)
        {
            return false;
        }

        public void RemountDevice(MountType mountType)
        {
            throw new NotSupportedException("Mass storage devices do not support remount commands.");
        }

        public bool SupportsSetTime()
        {
            return false;
        }

        public bool SupportsSetLocalTime()
        {
            return false;
        }

        public void SetTime(DateTime time)
        {
            throw new NotSupportedException("Can't set time on mass storage devices.");
        }

        public void SetLocalTime()
        {
            throw new NotSupportedException("Can't set local time on mass storage devices.");
        }

        public Stream ReadWifiConfiguration(string path)
        {
            // The configuration is read whole, as an ordinary file on internal memory.
            return ReadFileInternal(path, null);
        }

        public Stream ValidateWifiConfiguration(string path)
        {
            throw new NotSupportedException("Mass storage devices do not support wifi validation.");
        }

        public void WriteWifiConfiguration(byte[] protoData, string path)
        {
            // It is handed to TransferFile as a data transfer object on internal memory, with no
            // progress delegate.
            TransferFile(TransferObject.CreateDataTransferObject(protoData, path, DataTypes.StorageLocation.Internal), null);
        }

        public DeviceMediaContentTypes GetMediaTypes()
        {
            throw new NotSupportedException("Mass storage devices do not support media playback");
        }

        /// <summary>
        /// Ejecting a volume is left to the operating system.
        /// </summary>
        public Task<bool> EjectAsync()
        {
            // False tells the caller that nothing was ejected.
            return Task.FromResult(false);
        }

        #endregion
    }
}
