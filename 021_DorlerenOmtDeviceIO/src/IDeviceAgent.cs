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
    /// Device IO interface used by plugins to do read, write, probe and delete on device.
    /// </summary>
    /// <remarks>Methods have been sorted first by Operation type (read, write and delete),
    /// ...second, by Optional Feature (Capacity, Time, Etc...)
    /// ...third, by Argument types (paths, MTP, etc...).</remarks>
    public interface IDeviceAgent : IDisposable
    {
        /// <summary>
        /// Yields the specified device file and directory paths located at specified storage location, filters for directories if specified.
        /// For paths: if absolute, then must be re-rooted to /DORLEREN.
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <param name="path">Device path to search.</param>
        /// <param name="recursive">Search recursively.</param>
        /// <param name="progress">Progress to communicate</param>
        /// <returns>A list of path names.</returns>
        IEnumerable<string> EnumerateStorageLocation(StorageLocation storageLocation, string path, bool recursive, ProgressDelegate progress);

        /// <summary>
        /// Yields the specified relative device file and directory paths located in device internal memory, filters for directories if specified.
        /// </summary>
        /// <param name="path">Device path to search.</param>
        /// <param name="recursive">Search recursively.</param>
        /// <param name="progress">Progress to communicate</param>
        /// <returns>A list of paht names.</returns>
        IEnumerable<string> EnumerateInternal(string path, bool recursive, ProgressDelegate progress);

        /// <summary>
        /// Yields the specified device file and directory paths located in device internal memory, filters for directories if specified.
        /// </summary>
        /// <param name="path">Device path to search.</param>
        /// <param name="recursive">Search recursively.</param>
        /// <returns>A list of path names</returns>
        IEnumerable<string> EnumerateSD(string path, bool recursive);

        /// <summary>
        /// Yields only the specified relative or absolute directory paths located at specified storage location.
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <param name="path">Device path to search.</param>
        /// <param name="recursive">Search recursively.</param>
        /// <returns>A list of path names</returns>
        IEnumerable<string> EnumerateDirectoriesAtStorageLocation(StorageLocation storageLocation, string path, bool recursive);

        /// <summary>
        /// Yields only the specified relative directory paths located in device internal memory.
        /// </summary>
        /// <param name="path">Device path to search.</param>
        /// <param name="recursive">Search recursively.</param>
        /// <returns>List of path names</returns>
        IEnumerable<string> EnumerateDirectoriesInternal(string path, bool recursive);

        /// <summary>
        /// Yields only the specified directory paths located on SD card.
        /// </summary>
        /// <param name="path">Path of directory to get filenames from.</param>
        /// <param name="recursive">Search recursively.</param>
        /// <returns>List of directory names matching filter criteria</returns>
        IEnumerable<string> EnumerateDirectoriesSD(string path, bool recursive);

        /// <summary>
        /// The number of total bytes of memory at the specified storage location.
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <returns>Total capacity</returns>
        long TotalCapacityOfStorageLocation(StorageLocation storageLocation);

        /// <summary>
        /// The number of total bytes of device internal memory.
        /// </summary>
        /// <returns>Total capacity</returns>
        long TotalInternalCapacity();

        /// <summary>
        /// The number of total bytes of device SD memory.
        /// </summary>
        /// <returns>Total capacity</returns>
        long TotalSDCapacity();

        /// <summary>
        /// The number of available free bytes of memory at the specified storage location.
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <returns>Free space</returns>
        long FreeSpaceAtStorageLocation(StorageLocation storageLocation);

        /// <summary>
        /// The number of available free bytes of device internsl memory.
        /// </summary>
        /// <returns>Free space</returns>
        long FreeInternalSpace();

        /// <summary>
        /// The number of available free bytes of device SD memory.
        /// </summary>
        /// <returns>Free space</returns>
        long FreeSDSpace();

        /// <summary>
        /// The number of total bytes of MTP memory.
        /// </summary>
        /// <returns>Total capacity</returns>
        long TotalMediaCapacity();

        /// <summary>
        /// The number of available free bytes of MTP memory.
        /// </summary>
        /// <returns>Free space</returns>
        long FreeMediaSpace();

        /// <summary>
        /// Gets the size, in bytes, of the specified file at the specified storage location.
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <param name="path">Path on device.</param> 
        /// <returns>Size of file; zero if path doesn't map to a valid file..</returns>
        long FileSizeAtStorageLocation(StorageLocation storageLocation, string path);

        /// <summary>
        /// Gets the size, in bytes, of the relative or absolute  file on device.
        /// </summary>
        /// <param name="path">Path on device.</param> 
        /// <returns>Size of file; zero if path doesn't map to a valid file..</returns>
        long FileSizeInternal(string path);

        /// <summary>
        /// Gets the size, in bytes, of the file on device SD card.
        /// </summary>
        /// <param name="path">Path on SD card.</param> 
        /// <returns>Size of file; zero if path doesn't map to a valid file..</returns>
        long FileSizeSD(string path);

        /// <summary>
        /// Indicates whether SD Card is locked.
        /// </summary>
        /// <returns>Returns an indication whether SD Card is locked.</returns>
        bool IsSDCardLocked();

        /// <summary>
        /// Determines if exactly the specified file exists on device at specified storage location.
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <param name="path">Path of file to confirm that exists on device.</param> 
        /// <returns>True if the file exists, false otherwise.</returns>
        bool FileExistsAtStorageLocation(StorageLocation storageLocation, string path);

        /// <summary>
        /// Determines if path is relative or absolute and exists on device.
        /// </summary>
        /// <param name="path">Path of file to confirm that exists on device.</param> 
        /// <returns>True if the file exists, false otherwise.</returns>
        bool FileExistsInternal(string path);

        /// <summary>
        /// Determines if path exists on device.
        /// </summary>
        /// <param name="path">Path of file that may exist on device.</param>  
        /// <returns>True if the file exists, false otherwise.</returns>
        bool FileExistsSD(string path);

        /// <summary>
        /// Refresh the list of directories and files on the SD card.
        /// </summary>
        void RefreshSD();

        /// <summary>
        /// Determines if exactly the specified directory exists on device at specified storage location.
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <param name="path">Path of the SD directory to confirm.</param> 
        /// <returns>True if the directory exists, false otherwise.</returns>
        bool DirectoryExistsAtStorageLocation(StorageLocation storageLocation, string path);

        /// <summary>
        /// Determines if path is relative or absolute and exists on device..
        /// </summary>
        /// <param name="path">Path of the directory to confirm</param>
        /// <returns>True if the directory exists, false otherwise.</returns>
        bool DirectoryExistsInternal(string path);

        /// <summary>
        /// Determines if directory exists on SD card. 
        /// </summary>
        /// <param name="path">Path of the directory to confirm.</param> 
        /// <returns>True if the directory exists, false otherwise.</returns>
        bool DirectoryExistsSD(string path);

        /// <summary>
        /// Transfer file to or from device.
        /// </summary>
        /// <param name="transferObject">Object describing file to be transfered or its source.</param>
        /// <param name="progressDelegate">To interact with the UI.</param>
        /// <returns>The device absolute path of file that was transfered.</returns>
        string TransferFile(TransferObject transferObject, ProgressDelegate progressDelegate);

        /// <summary>
        /// Transfer files to or from device.
        /// </summary>
        /// <param name="transferObjects">List of objects describing files to be transfered or their sources.</param>
        /// <param name="progressDelegate">To interact with the UI.</param>
        void TransferFiles(List<TransferObject> transferObjects, ProgressDelegate progressDelegate);

        /// <summary>
        /// Deletes file at  specified storage location.  For relative paths, its memory depends on mtp setting.
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <param name="path">File to delete on device in relative or absolute format.</param>
        void DeleteFileAtStorageLocation(StorageLocation storageLocation, string path);

        /// <summary>
        /// Deletes relative or absolute file on device.
        /// </summary>
        /// <param name="path">File to delete on device in relative format.</param>
        void DeleteFileInternal(string path);

        /// <summary>
        /// Deletes file on device SD card.
        /// </summary>
        /// <param name="path">File to delete on device in relative format.</param>
        void DeleteFileSD(string path);

        /// <summary>
        /// Deletes file on MTP device.
        /// </summary>
        /// <param name="path">File to delete on device in relative format.</param>
        void DeleteFileMedia(string path);

        /// <summary>
        /// Deletes directory at specified storage location.
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <param name="path">Directory to delete on device.</param> 
        void DeleteDirectoryAtStorageLocation(StorageLocation storageLocation, string path);

        /// <summary>
        /// Deletes relative or absolute directory on device.
        /// </summary>
        /// <param name="path">Directory to delete on device.</param> 
        void DeleteDirectoryInternal(string path);

        /// <summary>
        /// Deletes directory on SD card.
        /// </summary>
        /// <param name="path">Directory to delete on device.</param> 
        void DeleteDirectorySD(string path);

        /// <summary>
        /// Deletes media directory on device.
        /// </summary>
        /// <param name="path">Directory to delete on device.</param> 
        void DeleteDirectoryMedia(string path);

        /// <summary>
        /// Can this device be restarted remotely.
        /// </summary>
        /// <returns>Indication if device supportes restart</returns>
        bool CanRestartDevice();

        /// <summary>
        /// Restarts the device remotely.
        /// </summary>
        void RestartDevice();

        /// <summary>
        /// Can this device be factory reset
        /// </summary>
        /// <returns>Indication if the device supports factory reset</returns>
        bool CanFactoryReset();

        /// <summary>
        /// Performs a factory reset on the device
        /// </summary>
        void FactoryReset();

        /// <summary>
        /// Reads file from device.
        /// </summary>
        /// <param name="path">Path name on device.</param> 
        /// <param name="progressDelegate">To interact with the UI.</param>
        /// <returns>Stream of data from file.</returns>
        [Obsolete("Use TransferFile instead")]
        Stream ReadFileInternal(string path, ProgressDelegate progressDelegate);

        /// <summary>
        /// Reads file from SD card.
        /// </summary>
        /// <param name="path">Path name on device.</param>
        /// <returns>Stream of data from file</returns>
        [Obsolete("Use TransferFile instead")]
        Stream ReadFileSD(string path);

        /// <summary>
        /// Indicates whether authentication is required before < see cref="IDeviceAgent"/> API can be used to manipulate device.
        /// </summary>
        /// <returns>True if authentication is required, false otherwise.</returns>
        bool NeedsAuthentication();

        /// <summary>
        /// Enables authentication of host with device.
        /// </summary>
        /// <param name="clientName">A human readable string that identifies client.</param>
        /// <returns>True if authentication succeeded, false otherwise.</returns>
        bool Authenticate(string clientName);

        /// <summary>
        /// Gets an <see cref="IOFileAttributes"/> instance for the specified file path at a specified device storage location
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <param name="path">Device path.</param>
        /// <returns>Attributes of file</returns>
        IOFileAttributes GetFileAttributesAtStorageLocation(StorageLocation storageLocation, string path);

        /// <summary>
        /// Gets an <see cref="IOFileAttributes"/> instance for the specified file path on the internal device memory
        /// </summary>
        /// <param name="path">Device path.</param>
        /// <returns>Attributes of file</returns>
        IOFileAttributes GetFileAttributesInternal(string path);

        /// <summary>
        /// Gets an <see cref="IOFileAttributes"/> instance for the specified file path on the SD in the device
        /// </summary>
        /// <param name="path">Path on device SD.</param>
        /// <returns>Attributes of file</returns>
        IOFileAttributes GetFileAttributesSD(string path);

        /// <summary>
        /// Gets an <see cref="IOFileAttributes"/> instance for the specified file path on a MTP device
        /// </summary>
        /// <param name="path">Path on device.</param>
        /// <returns>Attributes of file</returns>
        IOFileAttributes GetFileAttributesMedia(string path);

        /// <summary>
        /// Get whether device can remount as an MTP or mass storage device.
        /// </summary>
        /// <param name="mountType">Type of mout to test capability for</param>
        /// <returns>Answers whether device can or can not remount</returns>
        bool SupportsRemount(MountType mountType);

        /// <summary>
        /// Remount device.
        /// </summary>
        /// <param name="mountType">Type of mout to test capability for</param>
        void RemountDevice(MountType mountType);

        /// <summary>
        /// Indicates whether device can set time in UTC.
        /// </summary>
        /// <returns>Answers whether device can or can not set time via UTC</returns>
        bool SupportsSetTime();

        /// <summary>
        /// Indicates whether device can set time in a time zone.
        /// </summary>
        /// <returns>Answers whether device can or can not set time within a time zone.</returns>
        bool SupportsSetLocalTime();

        /// <summary>
        /// Sets device time with UTC.
        /// </summary>
        /// <param name="time">Implemented in devices to set time.</param>
        void SetTime(DateTime time);

        /// <summary>
        /// Sets device time in device time zone.
        /// </summary>
        void SetLocalTime();

        /// <summary>
        /// Reads  WiFi configuration
        /// </summary>
        /// <param name="path">Read path for configuration. Can be null to use Default</param>
        Stream ReadWifiConfiguration(string path);

        /// <summary>
        /// Validates the WiFi configuration has been written
        /// and returns the result
        /// </summary>
        /// <param name="path">Path of configuration file to validate</param>
        /// <returns>result message</returns>
        Stream ValidateWifiConfiguration(string path);

        /// <summary>
        /// Writes wifi configuration file
        /// </summary>
        /// <param name="protoData">serialized protocol buffer data</param>
        /// <param name="path">Device path of wifi configuration file</param>
        void WriteWifiConfiguration(byte[] protoData, string path);

        /// <summary>
        /// Retrieve the media related content types supported by the device.
        /// </summary>
        /// <returns>
        /// Returns the supported media content types, or null if device does
        /// not support or has not enabled media.
        /// </returns>
        DeviceMediaContentTypes GetMediaTypes();

        /// <summary>
        /// Ejects device asynchronously.
        /// </summary>
        /// <returns>The task.</returns>
        Task<bool> EjectAsync();
    }
}
