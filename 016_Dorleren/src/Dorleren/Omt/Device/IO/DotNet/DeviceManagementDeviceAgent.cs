/*
 * Serves the IDeviceAgent calls for a device reached through DeviceManagement by forwarding each
 * one to the device manager of that unit. Run fetches the manager afresh for every call and blocks
 * until the async call ends, so nothing is held between calls and Dispose has nothing to free.
 * Before most calls, paths are put into a relative form and the agent's storage location is mapped
 * to DeviceManagement's. Restart, factory reset, remount, setting the time, wifi validation and
 * the media index are not offered: a Can or Supports check, where one exists, answers false, and
 * the action throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DeviceManagement;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using StorageLocation = Dorleren.Omt.Device.DataTypes.StorageLocation;

namespace Dorleren.Omt.Device.IO.DotNet
{
    /// <summary>
    /// A device agent for a device that DeviceManagement reaches (mass storage without a folder of its own, MTP,
    /// ANT, Bluetooth, Connect IQ): every call goes to the device manager of the mount point's unit, found
    /// through <see cref="DeviceManagementInterop"/> each time, so a device that is gone fails with an IOException.
    /// </summary>
    internal class DeviceManagementDeviceAgent : IDeviceAgent
    {
        /// <summary>
        /// Kept only for its UnitId, which Run uses to find the device manager.
        /// </summary>
        private readonly DeviceManagementMountPoint m_mountPoint;

        public DeviceManagementDeviceAgent(DeviceManagementMountPoint mountPoint)
        {
            // A null mount point fails here rather than at the first call.
            m_mountPoint = mountPoint ?? throw new ArgumentNullException("mountPoint");
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// GetAwaiter().GetResult() blocks the calling thread and rethrows the call's own exception
        /// rather than an AggregateException. A method that makes two calls looks the manager up
        /// twice, so a device that leaves between them fails on the second call.
        /// </summary>
        private T Run<T>(Func<IDeviceManager, Task<T>> call)
        {
            var manager = DeviceManagementInterop.GetDeviceManager(m_mountPoint.UnitId)
                ?? throw new IOException(string.Format("Device {0} is not connected.", m_mountPoint.UnitId));
            return call(manager).GetAwaiter().GetResult();
        }

        private static DeviceManagement.StorageLocation Location(StorageLocation storageLocation)
        {
            // Internal, Sd and Media have the same values in both enums.
            return (DeviceManagement.StorageLocation)storageLocation;
        }

        /// <summary>
        /// Backslashes become the platform's separator and leading separators are dropped. On
        /// Windows, \Folder\a.fit gives Folder\a.fit, and null gives an empty string. Only the
        /// start is trimmed, and on Windows a forward slash is left as it is.
        /// </summary>
        private static string RelativePath(string path)
        {
            return (path ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar);
        }

        public IEnumerable<string> EnumerateStorageLocation(StorageLocation storageLocation, string path, bool recursive, ProgressDelegate progress)
        {
            // ToList gives the caller a list of its own, built from the manager's result.
            return Run(m => m.EnumerateFilesAsync(RelativePath(path), recursive, Location(storageLocation))).ToList();
        }

        public IEnumerable<string> EnumerateInternal(string path, bool recursive, ProgressDelegate progress)
        {
            return EnumerateStorageLocation(StorageLocation.Internal, path, recursive, progress);
        }

        public IEnumerable<string> EnumerateSD(string path, bool recursive)
        {
            return EnumerateStorageLocation(StorageLocation.Sd, path, recursive, null);
        }

        public IEnumerable<string> EnumerateDirectoriesAtStorageLocation(StorageLocation storageLocation, string path, bool recursive)
        {
            return Run(m => m.EnumerateDirectoriesAsync(RelativePath(path), recursive, Location(storageLocation))).ToList();
        }

        public IEnumerable<string> EnumerateDirectoriesInternal(string path, bool recursive)
        {
            return EnumerateDirectoriesAtStorageLocation(StorageLocation.Internal, path, recursive);
        }

        public IEnumerable<string> EnumerateDirectoriesSD(string path, bool recursive)
        {
            return EnumerateDirectoriesAtStorageLocation(StorageLocation.Sd, path, recursive);
        }

        public long TotalCapacityOfStorageLocation(StorageLocation storageLocation)
        {
            return (long)Run(m => m.GetCapacityAsync(Location(storageLocation)));
        }

        public long TotalInternalCapacity() => TotalCapacityOfStorageLocation(StorageLocation.Internal);

        public long TotalSDCapacity() => TotalCapacityOfStorageLocation(StorageLocation.Sd);

        public long FreeSpaceAtStorageLocation(StorageLocation storageLocation)
        {
            return (long)Run(m => m.GetFreeSpaceAsync(Location(storageLocation)));
        }

        public long FreeInternalSpace() => FreeSpaceAtStorageLocation(StorageLocation.Internal);

        public long FreeSDSpace() => FreeSpaceAtStorageLocation(StorageLocation.Sd);

        public long TotalMediaCapacity() => TotalCapacityOfStorageLocation(StorageLocation.Media);

        public long FreeMediaSpace() => FreeSpaceAtStorageLocation(StorageLocation.Media);

        public long FileSizeAtStorageLocation(StorageLocation storageLocation, string path)
        {
            // A missing file gives 0 without asking for its size. An existing file costs two
            // device calls.
            return FileExistsAtStorageLocation(storageLocation, path) ? (long)Run(m => m.GetFileSizeAsync(RelativePath(path), Location(storageLocation))) : 0;
        }

        public long FileSizeInternal(string path) => FileSizeAtStorageLocation(StorageLocation.Internal, path);

        public long FileSizeSD(string path) => FileSizeAtStorageLocation(StorageLocation.Sd, path);

        public bool IsSDCardLocked()
        {
            // Always asks about the Sd location, using DeviceManagement's own enum.
            return Run(m => m.IsStorageLocationWriteProtectedAsync(DeviceManagement.StorageLocation.Sd));
        }

        public bool FileExistsAtStorageLocation(StorageLocation storageLocation, string path)
        {
            return Run(m => m.FileExistsAsync(RelativePath(path), Location(storageLocation)));
        }

        public bool FileExistsInternal(string path) => FileExistsAtStorageLocation(StorageLocation.Internal, path);

        public bool FileExistsSD(string path) => FileExistsAtStorageLocation(StorageLocation.Sd, path);

        /// <summary>
        /// Does nothing, since every other call already asks the device manager again.
        /// </summary>
        public void RefreshSD()
        {
        }

        public bool DirectoryExistsAtStorageLocation(StorageLocation storageLocation, string path)
        {
            // && stops at the first false. When the storage location is missing, the folder is
            // never asked about and the answer is false.
            return Run(m => m.StorageLocationExistsAsync(Location(storageLocation)))
                && Run(m => m.DirectoryExistsAsync(RelativePath(path), Location(storageLocation)));
        }

        public bool DirectoryExistsInternal(string path) => DirectoryExistsAtStorageLocation(StorageLocation.Internal, path);

        public bool DirectoryExistsSD(string path) => DirectoryExistsAtStorageLocation(StorageLocation.Sd, path);

        public string TransferFile(TransferObject transferObject, ProgressDelegate progressDelegate)
        {
            // The source size serves both as the length given to OpenWriteAsync and as the
            // progress total.
            var size = transferObject.GetSourceSize(this);
            var transporter = new ProgressTransporter(progressDelegate, size);
            var devicePath = RelativePath(transferObject.DevicePath);
            var location = Location(transferObject.Location);
            if (transferObject.Direction == TransferObject.TransferDirection.FromDevice)
            {
                // From the device: the device file is read as a stream and copied into a new
                // computer file, which replaces any file already at ComputerPath.
                using (var source = Run(m => m.OpenReadAsync(devicePath, location)))
                using (var destination = File.Create(transferObject.ComputerPath))
                {
                    source.CopyTo(destination);
                }
            }
            else
            {
                // To the device: the bytes come either from SourceData in memory or from the
                // computer file, and the device stream is opened with size as its length.
                using (var source = transferObject.Type == TransferObject.SourceType.Data
                           ? new MemoryStream(transferObject.SourceData)
                           : (Stream)File.OpenRead(transferObject.ComputerPath))
                using (var destination = Run(m => m.OpenWriteAsync(devicePath, (ulong)size, location)))
                {
                    source.CopyTo(destination);
                }
            }

            // The transporter is told of the size only once, in one step after the copy ends. The
            // relative device path is what the method returns.
            transporter.IncreaseCumulative(size);
            return devicePath;
        }

        public void TransferFiles(List<TransferObject> transferObjects, ProgressDelegate progressDelegate)
        {
            // The total is the sum of all sizes. With files of 100 and 300 bytes it is 400, and
            // progress steps to 100 and then to 400 as each file ends. Each file gets a null
            // delegate, which leaves the reporting to this transporter. A failing file stops the
            // loop and leaves the earlier files in place.
            var transporter = new ProgressTransporter(progressDelegate, transferObjects.Sum(x => x.GetSourceSize(this)));
            foreach (var transferObject in transferObjects)
            {
                var size = transferObject.GetSourceSize(this);
                TransferFile(transferObject, null);
                transporter.IncreaseCumulative(size);
            }
        }

        public void DeleteFileAtStorageLocation(StorageLocation storageLocation, string path)
        {
            // Run takes a call that returns a value, so the delete is wrapped in a lambda that
            // returns true once the delete has been awaited.
            Run(async m =>
            {
                await m.DeleteAsync(RelativePath(path), Location(storageLocation));
                return true;
            });
        }

        public void DeleteFileInternal(string path) => DeleteFileAtStorageLocation(StorageLocation.Internal, path);

        public void DeleteFileSD(string path) => DeleteFileAtStorageLocation(StorageLocation.Sd, path);

        public void DeleteFileMedia(string path) => DeleteFileAtStorageLocation(StorageLocation.Media, path);

        public void DeleteDirectoryAtStorageLocation(StorageLocation storageLocation, string path)
        {
            // The device manager deletes a folder with what it holds.
            DeleteFileAtStorageLocation(storageLocation, path);
        }

        public void DeleteDirectoryInternal(string path) => DeleteDirectoryAtStorageLocation(StorageLocation.Internal, path);

        public void DeleteDirectorySD(string path) => DeleteDirectoryAtStorageLocation(StorageLocation.Sd, path);

        public void DeleteDirectoryMedia(string path) => DeleteDirectoryAtStorageLocation(StorageLocation.Media, path);

        public bool CanRestartDevice() => false;

        public void RestartDevice()
        {
            throw new NotSupportedException("DeviceManagement devices are not restarted from here.");
        }

        public bool CanFactoryReset() => false;

        public void FactoryReset()
        {
            throw new NotSupportedException("DeviceManagement devices are not reset from here.");
        }

        public Stream ReadFileInternal(string path, ProgressDelegate progressDelegate)
        {
            return ReadFile(StorageLocation.Internal, path);
        }

        public Stream ReadFileSD(string path)
        {
            return ReadFile(StorageLocation.Sd, path);
        }

        private Stream ReadFile(StorageLocation storageLocation, string path)
        {
            // The whole file is copied into memory and rewound. The device stream is therefore
            // closed before the method returns, and the caller gets a seekable stream at position
            // 0, with the full file held in memory.
            var copy = new MemoryStream();
            using (var source = Run(m => m.OpenReadAsync(RelativePath(path), Location(storageLocation))))
            {
                source.CopyTo(copy);
            }

            copy.Position = 0;
            return copy;
        }

        /// <summary>
        /// There is no authentication step: NeedsAuthentication answers false and Authenticate
        /// accepts any client name.
        /// </summary>
        public bool NeedsAuthentication() => false;

        public bool Authenticate(string clientName) => true;

        public IOFileAttributes GetFileAttributesAtStorageLocation(StorageLocation storageLocation, string path)
        {
            var info = Run(m => m.GetFileInfo(RelativePath(path), Location(storageLocation)));
            // A file with no creation date gets DateTime.MinValue. A missing file is reported with
            // the path as the caller gave it, not its relative form.
            return info.Exists
                ? new IOFileAttributes(true, info.FullName, info.CreationDate ?? DateTime.MinValue, info.Length)
                : IOFileAttributes.ForNonexistentFile(path);
        }

        public IOFileAttributes GetFileAttributesInternal(string path) => GetFileAttributesAtStorageLocation(StorageLocation.Internal, path);

        public IOFileAttributes GetFileAttributesSD(string path) => GetFileAttributesAtStorageLocation(StorageLocation.Sd, path);

        public IOFileAttributes GetFileAttributesMedia(string path) => GetFileAttributesAtStorageLocation(StorageLocation.Media, path);

        public bool SupportsRemount(MountType mountType) => false;

        public void RemountDevice(MountType mountType)
        {
            throw new NotSupportedException("DeviceManagement devices are not remounted from here.");
        }

        // DeviceManagement sets the device's clock itself when the device connects.
        public bool SupportsSetTime() => false;

        public bool SupportsSetLocalTime() => false;

        public void SetTime(DateTime time)
        {
            throw new NotSupportedException("DeviceManagement sets the device's time when it connects.");
        }

        public void SetLocalTime()
        {
            throw new NotSupportedException("DeviceManagement sets the device's time when it connects.");
        }

        public Stream ReadWifiConfiguration(string path)
        {
            // Reads the wifi configuration as a plain file from internal storage, through the same
            // in-memory copy as other reads.
            return ReadFileInternal(path, null);
        }

        public Stream ValidateWifiConfiguration(string path)
        {
            throw new NotSupportedException("DeviceManagement devices do not validate wifi configurations here.");
        }

        public void WriteWifiConfiguration(byte[] protoData, string path)
        {
            // Writes the given bytes as a file on internal storage through TransferFile, so the
            // path is made relative in the same way.
            TransferFile(TransferObject.CreateDataTransferObject(protoData, path, StorageLocation.Internal), null);
        }

        public DeviceMediaContentTypes GetMediaTypes()
        {
            throw new NotSupportedException("DeviceManagement devices hold no media index here.");
        }

        public Task<bool> EjectAsync()
        {
            // Answers false at once, because nothing is ejected.
            return Task.FromResult(false);
        }
    }
}
