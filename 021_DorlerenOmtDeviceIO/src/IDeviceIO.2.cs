using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Util.Progress;

namespace Dorleren.Omt.Device.IO
{
    /// <summary>
    /// Callback handed to the transfer and enumeration calls; each call receives the current state
    /// of one transfer.
    /// </summary>
    public delegate void ProgressDelegate(ITransferProgress progress);

    /// <summary>
    /// Contract for file and device operations on an attached gadget. Every member except KeepAlive
    /// takes the mount point explicitly, so one implementation can serve several attached devices
    /// at once. The Internal and SD members are shorthands for the StorageLocation overloads with
    /// MOUNT_INT or MOUNT_SD fixed, so the two forms should behave the same for the same location.
    /// Operations with a Can or Supports query are only valid after that query returned true for
    /// the same mount point.
    /// </summary>
    public interface IDeviceIO
    {
        /// <summary>
        ///     This function will enumerate the entries of a directory at a given storageLocation.
        /// </summary>
        /// <param name="storageLocation">The storage location where the directory is located</param>
        /// <param name="mp">The mountpoint</param>
        /// <param name="path">The path of the directory</param>
        /// <param name="recursive">Weather to enumerate the subdirectories recursively</param>
        /// <param name="progress">Set this parameter to show progress notifications</param>
        /// <exception cref="FileNotFoundException"></exception>
        /// <exception cref="DirectoryNotFoundException">Thrown when path does not exist</exception>
        /// <returns>An Enumerable containing the entries names</returns>
        IEnumerable<string> EnumerateStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path,
            bool recursive, ProgressDelegate progress = null);

        /// <summary>
        ///     This function is the same as EnumerateStorageLocation, but implicitly using the storage location MOUNT_INT
        /// </summary>
        IEnumerable<string> EnumerateInternal(IMountPoint mp, string path, bool recursive,
            ProgressDelegate progress = null);

        /// <summary>
        ///     This function is the same as EnumerateStorageLocation, but implicitly using the storage location MOUNT_SD
        /// </summary>
        IEnumerable<string> EnumerateSD(IMountPoint mp, string path, bool recursive);

        /// <summary>
        ///     This function works the same as EnumerateStorageLocation, the only difference is that it enumeratus the directoryentries instead of the files.
        /// </summary>
        IEnumerable<string> EnumerateDirectoriesAtStorageLocation(StorageLocation storageLocation, IMountPoint mp,
            string path, bool recursive);

        /// <summary>
        ///     This function will work almost the same as EnumerateDirecotriesAtStorageLocaton, but implicitly using the storage location MOUNT_INT
        /// </summary>
        IEnumerable<string> EnumerateDirectoriesInternal(IMountPoint mp, string path, bool recursive);

        /// <summary>
        ///     This function will work almost the same as EnumerateDirecotriesAtStorageLocaton, but implicitly using the storage location MOUNT_SD
        /// </summary>
        IEnumerable<string> EnumerateDirectoriesSD(IMountPoint mp, string path, bool recursive);

        /// <summary>
        ///     This function will check the existence of a file at a given storageLocation.
        /// </summary>
        /// <param name="storageLocation">The storage location where the directory is located</param>
        /// <param name="mp">The mountpoint</param>
        /// <param name="path">The path of the directory</param>
        bool FileExistsAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path);

        /// <summary>
        ///     The same as FileExistsAtStorageLocation, but implicitly using the storage location MOUNT_INT
        /// </summary>
        bool FileExistsInternal(IMountPoint mp, string path);

        /// <summary>
        ///     The same as FileExistsAtStorageLocation, but implicitly using the storage location MOUNT_SD
        /// </summary>
        bool FileExistsSD(IMountPoint mp, string path);

        /// <summary>
        ///     The same as FileExistsAtStorageLocation, but checks for the existence of a directory at the given path
        /// </summary>
        bool DirectoryExistsAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path);

        /// <summary>
        ///     See DirectoryExistsAtStorageLocation
        /// </summary>
        bool DirectoryExistsInternal(IMountPoint mp, string path);

        /// <summary>
        ///     See DirectoryExistsAtStorageLocation
        /// </summary>
        bool DirectoryExistsSD(IMountPoint mp, string path);

        /// <summary>
        ///     This function is used if a refresh is needed within the file system before it can be used again, for example when a sdcard is removed and then inserted
        /// </summary>
        void RefreshSD(IMountPoint mp); //This is used for remounting the SD Card.

        /// <summary>
        ///     This function is used to transfer a file to the device.
        /// </summary>
        /// <param name="mp">The device mountpoint</param>
        /// <param name="transferObject">A File transfer object.</param>
        /// <param name="progressDelegate">The progress delegate for transfer updates</param>
        /// <exception cref="IOException">Thrown when the transfer failed</exception>
        string TransferFile(IMountPoint mp, TransferObject transferObject, ProgressDelegate progressDelegate = null);

        /// <summary>
        /// Batch form of TransferFile for a list of transfer objects sharing one progress delegate.
        /// Unlike TransferFile it returns nothing, so callers that need a per-file result have to
        /// call TransferFile for each file instead.
        /// </summary>
        void TransferFiles(IMountPoint mp, List<TransferObject> transferObjects, ProgressDelegate progressDelegate);

        /// <summary>
        ///     Deletes the file at the given location and path.
        /// </summary>
        void DeleteFileAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path);

        /// <summary>
        ///     This function deletes a file at MOUNT_INT
        /// </summary>
        void DeleteFileInternal(IMountPoint mp, string path);

        /// <summary>
        ///     This function deletes a file at MOUNT_SD
        /// </summary>
        void DeleteFileSD(IMountPoint mp, string path);

        /// <summary>
        /// Deletes a file in the media store, which has no StorageLocation overload; the path form
        /// follows GetFileAttributesMedia, which is meant only for music devices.
        /// </summary>
        void DeleteFileMedia(IMountPoint mp, string path);

        /// <summary>
        ///     Deletes the directory at the given location and path.
        /// </summary>
        void DeleteDirectoryAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path);

        /// <summary>
        ///     This function deletes a directory at MOUNT_INT
        /// </summary>
        void DeleteDirectoryInternal(IMountPoint mp, string path);

        /// <summary>
        ///     This function deletes a directory at MOUNT_SD
        /// </summary>
        void DeleteDirectorySD(IMountPoint mp, string path);

        /// <summary>
        /// Media counterpart of DeleteDirectoryAtStorageLocation; like DeleteFileMedia it has no
        /// StorageLocation overload.
        /// </summary>
        void DeleteDirectoryMedia(IMountPoint mp, string path);

        /// <summary>
        ///     This function reads a file from the internal file system
        /// </summary>
        /// <param name="mp">the mount point</param>
        /// <param name="path">The path of the file</param>
        /// <param name="progressDelegate">The progress delegate for transfer updates</param>
        [Obsolete ("Use TransferFile instead")]
        Stream ReadFileInternal(IMountPoint mp, string path, ProgressDelegate progressDelegate = null);

        /// <summary>
        ///     This function reads a file from the sdcard
        /// </summary>
        /// <param name="mp">the mount point</param>
        /// <param name="path">The path of the file</param>
        [Obsolete ("Use TransferFile instead")]
        Stream ReadFileSD(IMountPoint mp, string path);

        /// <summary>
        ///     This function returns the total capacity of a given storagelocation in bytes
        /// </summary>
        long TotalCapacityOfStorageLocation(StorageLocation storageLocation, IMountPoint mp);

        /// <summary>
        ///     Same as TotalCapacityOfStorageLocation, but implicitly using the MOUNT_INT storage location
        /// </summary>
        long TotalInternalCapacity(IMountPoint mp);

        /// <summary>
        ///     Same as TotalCapacityOfStorageLocation, but implicitly using the MOUNT_SD storage location
        /// </summary>
        long TotalSDCapacity(IMountPoint mp);

        /// <summary>
        ///     This function returns the free space of a given storagelocation in bytes
        /// </summary>
        long FreeSpaceAtStorageLocation(StorageLocation storageLocation, IMountPoint mp);

        /// <summary>
        ///     Same as FreeSpaceAtStorageLocation, but implictily using the MOUNT_INT storage location
        /// </summary>
        long FreeInternalSpace(IMountPoint mp);

        /// <summary>
        ///     Same as FreeSpaceAtStorageLocation, but implictily using the MOUNT_SD storage location
        /// </summary>
        long FreeSDSpace(IMountPoint mp);

        /// <summary>
        ///     Gets the total media capacity in bytes.
        /// </summary>
        /// <param name="mp">Device MountPoint.</param>
        long TotalMediaCapacity(IMountPoint mp);

        /// <summary>
        ///     Gets the free media capacity in bytes.
        /// </summary>
        /// <param name="mp">Device MountPoint.</param>
        long FreeMediaSpace(IMountPoint mp);

        /// <summary>
        ///     Returns the size of the file at the given storage location and path
        /// </summary>
        long FileSizeAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path);

        /// <summary>
        ///     Returns the size of the file at MOUNT_INT
        /// </summary>
        long FileSizeInternal(IMountPoint mp, string path);

        /// <summary>
        ///     Returns the size of the file at MOUNT_SD
        /// </summary>
        long FileSizeSD(IMountPoint mp, string path);

        /// <summary>
        ///     Retrieves if the SD card is locked. Only valid when there is a SD capable attached device.
        /// </summary>
        bool IsSDCardLocked (IMountPoint mp);

        /// <summary>
        ///     CanRestartDevice returns true if device is able to restart. Using the <see cref="IDeviceIO.RestartDevice" /> function
        ///     requires this to return true first.
        /// </summary>
        bool CanRestartDevice(IMountPoint mp);

        /// <summary>
        ///     This function reinitializes the device
        /// </summary>
        void RestartDevice(IMountPoint mp);

        /// <summary>
        ///     CanFactoryReset returns true if device is able to factory reset. Using the <see cref="IDeviceIO.FactoryReset" />
        ///     function requires this to return true first.
        /// </summary>
        bool CanFactoryReset(IMountPoint mp);

        /// <summary>
        ///     This function resets the device to its factory defaults
        /// </summary>
        void FactoryReset(IMountPoint mp);

        /// <summary>
        ///     Returns true if the device is supporting the need of authentication.
        /// </summary>
        bool NeedsAuthentication(IMountPoint mp);

        /// <summary>
        ///     Authenticates the application on the device using the provided clientname
        /// </summary>
        bool Authenticate(IMountPoint mp, string clientName);

        /// <summary>
        ///     Gets the file attributes of file/directory at the given location and path
        /// </summary>
        /// <remarks>
        ///     NOTE: GetFileAttributesAtStorageLocation and GetFileAttributesSD probably will not work for the Dorleren Forerunner
        ///     201/205!!!
        /// </remarks>
        IOFileAttributes GetFileAttributesAtStorageLocation(StorageLocation storageLocation, IMountPoint mp,
            string path);

        /// <summary>
        ///     Gets the file attributes of file/directory at MOUNT_INT
        /// </summary>
        IOFileAttributes GetFileAttributesInternal(IMountPoint mp, string path);

        /// <summary>
        ///     Gets the file attributes of file/directory at MOUNT_SD
        /// </summary>
        /// <remarks>
        ///     NOTE: GetFileAttributesAtStorageLocation and GetFileAttributesSD probably will not work for the Forerunner 201/205!!!
        /// </remarks>
        IOFileAttributes GetFileAttributesSD(IMountPoint mp, string path);

        /// <summary>
        /// Gets the path and the filename of a music file on the device. Should only be called for music devices e.g. Jelly Fish.
        /// </summary>
        /// <returns>
        /// IOFileAttributes of the filesystem entry.
        /// </returns>
        /// <param name='mp'>
        /// Mp.
        /// </param>
        /// <param name='path'>
        /// Path (we are only looking for the filename)
        /// </param>
        IOFileAttributes GetFileAttributesMedia(IMountPoint mp, string path);

        /// <summary>
        /// Must return true for this mount type before RemountDevice is called with it.
        /// </summary>
        bool SupportsRemount(IMountPoint mp, MountType mountType);

        /// <summary>
        /// Remounts the device with the given mount type; call only after SupportsRemount returned
        /// true for the same mount point and type.
        /// </summary>
        void RemountDevice(IMountPoint mp, MountType mountType);

        /// <summary>
        ///     Returns true whether device supports the SetTime function
        /// </summary>
        bool SupportsSetTime(IMountPoint mp);

        /// <summary>
        ///     Sets the local time as UTC time into the device
        /// </summary>
        void SetLocalTime(IMountPoint mp);

        /// <summary>
        /// Capability check for SetLocalTime, kept apart from SupportsSetTime, so each setter
        /// should be guarded by its own query.
        /// </summary>
        bool SupportsSetLocalTime(IMountPoint mp);

        /// <summary>
        ///     Sets the time into the device
        /// </summary>
        void SetTime(IMountPoint mp, DateTime time);

        /// <summary>
        /// Reads the Wi-Fi configuration stored at the given path on the device and returns it as a
        /// stream.
        /// </summary>
        Stream ReadWifiConfiguration(IMountPoint mp, string path);
        /// <summary>
        /// Returns its result as a stream in the same way as ReadWifiConfiguration.
        /// </summary>
        Stream ValidateWifiConfiguration(IMountPoint mp, string path);
        /// <summary>
        /// The configuration is passed as raw bytes rather than a stream, so the caller must
        /// serialize it before calling; path names the target file on the device.
        /// </summary>
        void WriteWifiConfiguration(IMountPoint mp, byte[] protoData, string path);

        /// <summary>
        ///     This function tells what media types the device supports.
        /// </summary>
        /// <param name="mp">The device's mount point</param>
        /// <returns>The supported types</returns>
        DeviceMediaContentTypes GetMediaTypes(IMountPoint mp);

        /// <summary>
        ///     Enables or disables keepalive on the device, if supported by the deivce.
        /// </summary>
        /// <param name="enable">Disables or enables device keepalive.</param>
        /// <param name="timeout">TimeSpan until the timeout is triggered if the keep alive functionality is not called.</param>
        void KeepAlive (bool enable, TimeSpan timeout);

        /// <summary>
        ///     This function tells the device to abort any running transfers and unmount it
        /// </summary>
        /// <returns>A Task containing success/fail flag.</returns>
        Task<bool> EjectAsync(IMountPoint mountPoint);
    }
}
