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
    /// Interface to read, write, probe and delete on device.
    /// </summary>
    public interface IDeviceIO
    {
        /// <summary>
        /// Yields the specified device file and directory paths located at specified storage location, filters for directories if specified.
        /// For paths: if absolute, then must be re-rooted to /DORLEREN.
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <param name="mp">Device to check on</param>
        /// <param name="path">Device path to search.</param>
        /// <param name="recursive">Search recursively.</param>
        /// <param name="progress">Progress to communicate</param>
        /// <returns>A list of path names.</returns>
        IEnumerable<string> EnumerateStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path, bool recursive, ProgressDelegate progress = null);

        /// <summary>
        /// Yields the specified relative device file and directory paths located in device internal memory, filters for directories if specified.
        /// </summary>
        /// <param name="mp">Device to check on</param>
        /// <param name="path">Device path to search.</param>
        /// <param name="recursive">Search recursively.</param>
        /// <param name="progress">Progress to communicate</param>
        /// <returns>A list of paht names.</returns>
        IEnumerable<string> EnumerateInternal(IMountPoint mp, string path, bool recursive, ProgressDelegate progress = null);

        /// <summary>
        /// Yields the specified device file and directory paths located in device internal memory, filters for directories if specified.
        /// </summary>
        /// <param name="mp">Device to check on</param>
        /// <param name="path">Device path to search.</param>
        /// <param name="recursive">Search recursively.</param>
        /// <returns>A list of path names</returns>
        IEnumerable<string> EnumerateSD(IMountPoint mp, string path, bool recursive);

        /// <summary>
        /// Yields only the specified relative or absolute directory paths located at specified storage location.
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <param name="mp">Device to check on</param>
        /// <param name="path">Device path to search.</param>
        /// <param name="recursive">Search recursively.</param>
        /// <returns>A list of path names</returns>
        IEnumerable<string> EnumerateDirectoriesAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path, bool recursive);

        /// <summary>
        /// Yields only the specified relative directory paths located in device internal memory.
        /// </summary>
        /// <param name="mp">Device to check on</param>
        /// <param name="path">Device path to search.</param>
        /// <param name="recursive">Search recursively.</param>
        /// <returns>List of path names</returns>
        IEnumerable<string> EnumerateDirectoriesInternal(IMountPoint mp, string path, bool recursive);

        /// <summary>
        /// Yields only the specified directory paths located on SD card.
        /// </summary>
        /// <param name="mp">Device to check on</param>
        /// <param name="path">Path of directory to get filenames from.</param>
        /// <param name="recursive">Search recursively.</param>
        /// <returns>List of directory names matching filter criteria</returns>
        IEnumerable<string> EnumerateDirectoriesSD(IMountPoint mp, string path, bool recursive);

        /// <summary>
        /// Determines if exactly the specified file exists on device at specified storage location.
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <param name="mp">Device to check on</param>
        /// <param name="path">Path of file to confirm that exists on device.</param> 
        /// <returns>True if the file exists, false otherwise.</returns>
        bool FileExistsAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path);

        /// <summary>
        /// Determines if path is relative or absolute and exists on device.
        /// </summary>
        /// <param name="mp">Device to check on</param>
        /// <param name="path">Path of file to confirm that exists on device.</param> 
        /// <returns>True if the file exists, false otherwise.</returns>
        bool FileExistsInternal(IMountPoint mp, string path);

        /// <summary>
        /// Determines if path exists on device.
        /// </summary>
        /// <param name="mp">Device to check on</param>
        /// <param name="path">Path of file that may exist on device.</param>  
        /// <returns>True if the file exists, false otherwise.</returns>
        bool FileExistsSD(IMountPoint mp, string path);

        /// <summary>
        /// Determines if exactly the specified directory exists on device at specified storage location.
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <param name="mp">Device to check on</param>
        /// <param name="path">Path of the SD directory to confirm.</param> 
        /// <returns>True if the directory exists, false otherwise.</returns>
        bool DirectoryExistsAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path);

        /// <summary>
        /// Determines if path is relative or absolute and exists on device..
        /// </summary>
        /// <param name="mp">Device to check on</param>
        /// <param name="path">Path of the directory to confirm</param>
        /// <returns>True if the directory exists, false otherwise.</returns>
        bool DirectoryExistsInternal(IMountPoint mp, string path);

        /// <summary>
        /// Determines if directory exists on SD card. 
        /// </summary>
        /// <param name="mp">Device to check on</param>
        /// <param name="path">Path of the directory to confirm.</param> 
        /// <returns>True if the directory exists, false otherwise.</returns>
        bool DirectoryExistsSD(IMountPoint mp, string path);

        /// <summary>
        /// Refresh the list of directories and files on the SD card.
        /// </summary>
        /// <param name="mp">Device to refresh</param>
        void RefreshSD(IMountPoint mp);

        /// <summary>
        /// Transfer file to or from device.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <param name="transferObject">Object describing file to be transfered or its source.</param>
        /// <param name="progressDelegate">To interact with the UI.</param>
        /// <returns>The device absolute path of file that was transfered.</returns>
        string TransferFile(IMountPoint mp, TransferObject transferObject, ProgressDelegate progressDelegate);

        /// <summary>
        /// Transfer files to or from device.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <param name="transferObjects">List of objects describing files to be transfered or their sources.</param>
        /// <param name="progressDelegate">To interact with the UI.</param>
        void TransferFiles(IMountPoint mp, List<TransferObject> transferObjects, ProgressDelegate progressDelegate);

        /// <summary>
        /// Deletes file at  specified storage location.  For relative paths, its memory depends on mtp setting.
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <param name="mp">Device to interect with</param>
        /// <param name="path">File to delete on device in relative or absolute format.</param>
        void DeleteFileAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path);

        /// <summary>
        /// Deletes relative or absolute file on device.
        /// </summary>
        /// <param name="mp">Device to interect with</param>
        /// <param name="path">File to delete on device in relative format.</param>
        void DeleteFileInternal(IMountPoint mp, string path);

        /// <summary>
        /// Deletes file on device SD card.
        /// </summary>
        /// <param name="mp">Device to interect with</param>
        /// <param name="path">File to delete on device in relative format.</param>
        void DeleteFileSD(IMountPoint mp, string path);

        /// <summary>
        /// Deletes file on MTP device.
        /// </summary>
        /// <param name="mp">Device to interect with</param>
        /// <param name="path">File to delete on device in relative format.</param>
        void DeleteFileMedia(IMountPoint mp, string path);

        /// <summary>
        /// Deletes directory at specified storage location.
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <param name="mp">Device to interect with</param>
        /// <param name="path">Directory to delete on device.</param> 
        void DeleteDirectoryAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path);

        /// <summary>
        /// Deletes relative or absolute directory on device.
        /// </summary>
        /// <param name="mp">Device to interect with</param>
        /// <param name="path">Directory to delete on device.</param> 
        void DeleteDirectoryInternal(IMountPoint mp, string path);

        /// <summary>
        /// Deletes directory on SD card.
        /// </summary>
        /// <param name="mp">Device to interect with</param>
        /// <param name="path">Directory to delete on device.</param> 
        void DeleteDirectorySD(IMountPoint mp, string path);

        /// <summary>
        /// Deletes media directory on device.
        /// </summary>
        /// <param name="mp">Device to interect with</param>
        /// <param name="path">Directory to delete on device.</param> 
        void DeleteDirectoryMedia(IMountPoint mp, string path);

        /// <summary>
        /// Reads file from device.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <param name="path">Path name on device.</param> 
        /// <param name="progressDelegate">To interact with the UI.</param>
        /// <returns>Stream of data from file.</returns>
        [Obsolete("Use TransferFile instead")]
        Stream ReadFileInternal(IMountPoint mp, string path, ProgressDelegate progressDelegate = null);

        /// <summary>
        /// Reads file from SD card.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <param name="path">Path name on device.</param>
        /// <returns>Stream of data from file</returns>
        [Obsolete("Use TransferFile instead")]
        Stream ReadFileSD(IMountPoint mp, string path);

        /// <summary>
        /// The number of total bytes of memory at the specified storage location.
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <param name="mp">Device to interact with</param>
        /// <returns>Total capacity</returns>
        long TotalCapacityOfStorageLocation(StorageLocation storageLocation, IMountPoint mp);

        /// <summary>
        /// The number of total bytes of device internal memory.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <returns>Total capacity</returns>
        long TotalInternalCapacity(IMountPoint mp);

        /// <summary>
        /// The number of total bytes of device SD memory.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <returns>Total capacity</returns>
        long TotalSDCapacity(IMountPoint mp);

        /// <summary>
        /// The number of available free bytes of memory at the specified storage location.
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <param name="mp">Device to interact with</param>
        /// <returns>Free space</returns>
        long FreeSpaceAtStorageLocation(StorageLocation storageLocation, IMountPoint mp);

        /// <summary>
        /// The number of available free bytes of device internsl memory.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <returns>Free space</returns>
        long FreeInternalSpace(IMountPoint mp);
        
        /// <summary>
        /// The number of available free bytes of device SD memory.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <returns>Free space</returns>
        long FreeSDSpace(IMountPoint mp);

        /// <summary>
        /// The number of total bytes of MTP memory.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <returns>Total capacity</returns>
        long TotalMediaCapacity(IMountPoint mp);

        /// <summary>
        /// The number of available free bytes of MTP memory.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <returns>Free space</returns>
        long FreeMediaSpace(IMountPoint mp);

        /// <summary>
        /// Gets the size, in bytes, of the specified file at the specified storage location.
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <param name="mp">Device to interact with</param>
        /// <param name="path">Path on device.</param> 
        /// <returns>Size of file; zero if path doesn't map to a valid file..</returns>
        long FileSizeAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path);

        /// <summary>
        /// Gets the size, in bytes, of the relative or absolute  file on device.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <param name="path">Path on device.</param> 
        /// <returns>Size of file; zero if path doesn't map to a valid file..</returns>
        long FileSizeInternal(IMountPoint mp, string path);

        /// <summary>
        /// Gets the size, in bytes, of the file on device SD card.
        /// </summary>
        /// <param name="path">Path on SD card.</param> 
        /// <param name="mp">Device to interact with</param>
        /// <returns>Size of file; zero if path doesn't map to a valid file..</returns>
        long FileSizeSD(IMountPoint mp, string path);

        /// <summary>
        /// Indicates whether SD Card is locked.
        /// </summary>
        /// <param name="mp">Device to check on</param>
        /// <returns>Returns an indication whether SD Card is locked.</returns>
        bool IsSDCardLocked(IMountPoint mp);

        /// <summary>
        /// Can this device be restarted remotely.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <returns>Indication if device supportes restart</returns>
        bool CanRestartDevice(IMountPoint mp);

        /// <summary>
        /// Restarts the device remotely.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        void RestartDevice(IMountPoint mp);

        /// <summary>
        /// Can this device be factory reset
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <returns>Indication if the device supports factory reset</returns>
        bool CanFactoryReset(IMountPoint mp);

        /// <summary>
        /// Performs a factory reset on the device
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        void FactoryReset(IMountPoint mp);

        /// <summary>
        /// Indicates whether authentication is required before < see cref="IDeviceIO"/> API can be used to manipulate device.
        /// </summary>
        /// <param name="mp">Device to check on</param>
        /// <returns>True if authentication is required, false otherwise.</returns>
        bool NeedsAuthentication(IMountPoint mp);

        /// <summary>
        /// Enables authentication of host with device.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <param name="clientName">A human readable string that identifies client.</param>
        /// <returns>True if authentication succeeded, false otherwise.</returns>
        bool Authenticate(IMountPoint mp, string clientName);

        /// <summary>
        /// Gets an <see cref="IOFileAttributes"/> instance for the specified file path at a specified device storage location
        /// </summary>
        /// <param name="storageLocation"><see cref="StorageLocation"/>Type of device memory the path is located on.</param>
        /// <param name="mp">Device to check on</param>
        /// <param name="path">Device path.</param>
        /// <returns>Attributes of file</returns>
        IOFileAttributes GetFileAttributesAtStorageLocation(StorageLocation storageLocation, IMountPoint mp, string path);

        /// <summary>
        /// Gets an <see cref="IOFileAttributes"/> instance for the specified file path on the internal device memory
        /// </summary>
        /// <param name="mp">Device to check on</param>
        /// <param name="path">Device path.</param>
        /// <returns>Attributes of file</returns>
        IOFileAttributes GetFileAttributesInternal(IMountPoint mp, string path);

        /// <summary>
        /// Gets an <see cref="IOFileAttributes"/> instance for the specified file path on the SD in the device
        /// </summary>
        /// <param name="mp">Device to check on</param>
        /// <param name="path">Path on device SD.</param>
        /// <returns>Attributes of file</returns>
        IOFileAttributes GetFileAttributesSD(IMountPoint mp, string path);

        /// <summary>
        /// Gets an <see cref="IOFileAttributes"/> instance for the specified file path on a MTP device
        /// </summary>
        /// <param name="mp">Device to check on</param>
        /// <param name="path">Path on device.</param>
        /// <returns>Attributes of file</returns>
        IOFileAttributes GetFileAttributesMedia(IMountPoint mp, string path);

        /// <summary>
        /// Get whether device can remount as an MTP or mass storage device.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <param name="mountType">Type of mout to test capability for</param>
        /// <returns>Answers whether device can or can not remount</returns>
        bool SupportsRemount(IMountPoint mp, MountType mountType);

        /// <summary>
        /// Remount device.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <param name="mountType">Type of mout to test capability for</param>
        void RemountDevice(IMountPoint mp, MountType mountType);

        /// <summary>
        /// Indicates whether device can set time in UTC.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <returns>Answers whether device can or can not set time via UTC</returns>
        bool SupportsSetTime(IMountPoint mp);

        /// <summary>
        /// Sets device time with UTC.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <param name="time">Implemented in devices to set time.</param>
        void SetTime(IMountPoint mp, DateTime time);

        /// <summary>
        /// Indicates whether device can set time in a time zone.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <returns>Answers whether device can or can not set time within a time zone.</returns>
        bool SupportsSetLocalTime(IMountPoint mp);

        /// <summary>
        /// Sets device time in device time zone.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        void SetLocalTime(IMountPoint mp);

        /// <summary>
        /// Reads  WiFi configuration
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <param name="path">Path to read configuration from</param>
        Stream ReadWifiConfiguration(IMountPoint mp, string path);

        /// <summary>
        /// Validates the WiFi configuration has been written
        /// and returns the result
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <param name="path">Path of configuration file to validate</param>
        /// <returns>result message</returns>
        Stream ValidateWifiConfiguration(IMountPoint mp, string path);

        /// <summary>
        /// Writes wifi configuration file
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <param name="protoData">serialized protocol buffer data</param>
        /// <param name="path">Device path of wifi configuration file</param>
        void WriteWifiConfiguration(IMountPoint mp, byte[] protoData, string path);

        /// <summary>
        /// Retrieve the media related content types supported by the device.
        /// </summary>
        /// <param name="mp">Device to interact with</param>
        /// <returns>
        /// Returns the supported media content types, or null if device does
        /// not support or has not enabled media.
        /// </returns>
        DeviceMediaContentTypes GetMediaTypes(IMountPoint mp);

        /// <summary>
        /// Enables or disables the ANT stick from powering down
        /// If disabled the keepalive time may not be exceeded
        /// </summary>
        /// <param name="enable">Boolean indicating weather to enable/disable the keep alive</param>
        /// <param name="timeout">Requested time the ANT stick should stay on</param>
        void KeepAlive(bool enable, TimeSpan timeout);

        /// <summary>
        /// Ejects device asynchronously.
        /// </summary>
        /// <param name="mountPoint">Device to interact with.</param>
        /// <returns>The task.</returns>
        Task<bool> EjectAsync(IMountPoint mountPoint);
    }
}
