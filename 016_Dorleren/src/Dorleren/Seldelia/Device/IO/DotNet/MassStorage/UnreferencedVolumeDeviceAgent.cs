using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Util.Logging;
using Dorleren.Omt.Util.Progress;
using NLog;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Device.IO.DotNet.MassStorage
{
    /// <summary>
    /// A device agent to represent unreferenced volumes.
    /// </summary>
    internal class UnreferencedVolumeDeviceAgent : IDeviceAgent
    {
        #region Private Members

        /// <summary>
        /// The logger is declared but no method of this class writes to it.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Held only to satisfy the constructor contract; no method of this agent reads the mount
        /// point.
        /// </summary>
        private readonly UnreferencedVolumeMountPoint m_mountPoint;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs an agent for reading unreferenced volume data. 
        /// </summary>
        /// <param name="mountPoint">The mount point</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="mountPoint"/> is <c>null</c>.
        /// </exception>
        public UnreferencedVolumeDeviceAgent(UnreferencedVolumeMountPoint mountPoint)
        {
            // Null is rejected here, so m_mountPoint is never null after construction.
            if (null == mountPoint) { throw new ArgumentNullException("mountPoint"); }
            m_mountPoint = mountPoint;
        }

        #endregion

        #region Implementation of IDeviceAgent

        /// <summary>
        /// Dispose of any resources that this agent uses.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Returns an enumerable from the path given at the specified storage location. These paths are relative to the specified storage location.
        /// 
        /// <example>
        /// If the path parameter is set to "NewFiles" and the StorageLocation to Internal the paths returned would look like ("Activity/123.fit", "Workouts/234.fit").
        /// They are not expanded to ("Internal/Activity/123.fit", "Internal/Workouts/234.fit").
        /// </example>
        /// 
        /// </summary>
        /// <param name="storageLocation">Storage location to travel</param>
        /// <param name="path">Base path from the storage location ("Activity" for internal for example)</param>
        /// <param name="recursive">Flag to indicate to recurse from the base path</param>
        /// <param name="progress">A progress delegate for tracking progress.</param>
        /// <returns>An enumerable that contains the relative paths to each file.</returns>
        public IEnumerable<string> EnumerateStorageLocation(DataTypes.StorageLocation storageLocation, string path, bool recursive, ProgressDelegate progress)
        {
            // Every storage, file and directory operation on this agent throws
            // NotSupportedException, so callers must check the Can and Supports queries first or
            // be ready to catch it.
            throw new NotSupportedException("Unreferenced volumes do not support media volume enumeration.");
        }

        /// <summary>
        /// Returns an enumeration of paths to each file on the device. 
        /// <example>
        /// If our path is NewFiles and recursive is set to true we'll return{"Activity/123.fit","Workouts/234.fit","NewFiles/345.fit"}
        /// </example>
        /// </summary>
        /// <param name="path">The path relative to the internal root to start enumeration from.</param>
        /// <param name="recursive">A bool indicating whether subfolders will be enumerated.</param>
        /// <param name="progress">A progress delegate for tracking progress.</param>
        /// <returns>An enumerable of strings of paths to each file</returns>
        public IEnumerable<string> EnumerateInternal(string path, bool recursive, ProgressDelegate progress)
        {
            throw new NotSupportedException("Unreferenced volumes do not support file enumeration.");
        }

        /// <summary>
        /// Same refusal as the other enumerations; only the message names the SD card.
        /// </summary>
        public IEnumerable<string> EnumerateSD(string path, bool recursive)
        {
            throw new NotSupportedException("Unreferenced volumes do not support sd file enumeration.");
        }

        /// <summary>
        /// Directory enumeration is refused for every storage location, not only Media or SD.
        /// </summary>
        public IEnumerable<string> EnumerateDirectoriesAtStorageLocation(
            DataTypes.StorageLocation storageLocation, 
            string path, 
            bool recursive)
        {
            throw new NotSupportedException("Unreferenced volumes do not support directory enumeration.");
        }

        public IEnumerable<string> EnumerateDirectoriesInternal(
            string path, 
            bool recursive)
        {
            throw new NotSupportedException("Unreferenced volumes do not support directory enumeration.");
        }

        public IEnumerable<string> EnumerateDirectoriesSD(
            string path,
            bool recursive)
        {
            throw new NotSupportedException("Unreferenced volumes do not support sd directory enumeration.");
        }

        /// <summary>
        /// Returns the total capacity of the device at the given storage location.
        /// </summary>
        /// <param name="storageLocation">The device storage location.</param>
        /// <returns>Total capacity in bytes of the specified location.</returns>
        public long TotalCapacityOfStorageLocation(DataTypes.StorageLocation storageLocation)
        {
            throw new NotSupportedException("Unreferenced volumes do not support getting capacity.");
        }

        /// <summary>
        /// Returns the total capacity, in bytes, of attached internal storage.
        /// </summary>
        /// <returns>Total internal storage bytes.</returns>
        public long TotalInternalCapacity()
        {
            throw new NotSupportedException("Unreferenced volumes do not support internal capacity.");
        }

        /// <summary>
        /// Capacity and space queries throw rather than returning zero, unlike the legacy agent,
        /// which reports zero.
        /// </summary>
        public long TotalSDCapacity()
        {
            throw new NotSupportedException("Unreferenced volumes do not support sd capacity.");
        }

        /// <summary>
        /// Returns the free space, in bytes, of attached storage.
        /// </summary>
        /// <param name="storageLocation">The device storage location.</param>
        /// <returns>Free space in bytes at the storage location.</returns>
        public long FreeSpaceAtStorageLocation(
            DataTypes.StorageLocation storageLocation)
        {
            throw new NotSupportedException("Unreferenced volumes do not support getting space.");
        }

        /// <summary>
        /// Returns the free space, in bytes, of attached storage.
        /// </summary>
        /// <returns>Free space in bytes.</returns>
        public long FreeInternalSpace()
        {
            throw new NotSupportedException("Unreferenced volumes do not support internal space.");
        }

        public long FreeSDSpace()
        {
            throw new NotSupportedException("Unreferenced volumes do not support sd space.");
        }

        /// <summary>
        /// Returns total media volume capacity in bytes.
        /// </summary>
        /// <returns>Total media volume capacity in bytes.</returns>
        public long TotalMediaCapacity()
        {
            throw new NotSupportedException("Unreferenced volumes do not support media capacity.");
        }

        /// <summary>
        /// Returns free media volume space in bytes.
        /// </summary>
        /// <returns>Free media volume space in bytes.</returns>
        public long FreeMediaSpace()
        {
            throw new NotSupportedException("Unreferenced volumes do not support media space.");
        }

        /// <summary>
        /// Returns the size of a file, in bytes, at the storage location given at the specified path.
        /// </summary>
        /// <param name="storageLocation">The root location to travel down.</param>
        /// <param name="path">Path of file to determine size for. It is relative to root location so we recursively travel down from root with path.</param>
        /// <returns>The size of the file in bytes at the storage location.</returns>
        public long FileSizeAtStorageLocation(
            DataTypes.StorageLocation storageLocation, string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support file size.");
        }

        public long FileSizeInternal(string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support file size.");
        }

        public long FileSizeSD(string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support sd file size.");
        }

        /// <summary>
        /// Even this yes or no query throws instead of answering false.
        /// </summary>
        public bool IsSDCardLocked()
        {
            throw new NotSupportedException("Unreferenced volumes do not support locked sd cards.");
        }

        /// <summary>
        /// Existence checks throw rather than answering false, so a caller probing for files must
        /// catch NotSupportedException.
        /// </summary>
        public bool FileExistsAtStorageLocation(
            DataTypes.StorageLocation storageLocation, string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support file existence checks.");
        }

        public bool FileExistsInternal(string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support file existence checks.");
        }

        public bool FileExistsSD(string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support sd file existence checks.");
        }

        /// <summary>
        /// Refresh throws here, while the legacy agent treats the same call as a no-op.
        /// </summary>
        public void RefreshSD()
        {
            throw new NotSupportedException("Unreferenced volumes do not support sd card refresh.");
        }

        /// <summary>
        /// Refresh media volume cache.
        /// </summary>
        public void RefreshMedia()
        {
            throw new NotSupportedException("Unreferenced volumes do not support media volume refresh.");
        }

        public bool DirectoryExistsAtStorageLocation(
            DataTypes.StorageLocation storageLocation, string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support directory existence checks.");
        }

        public bool DirectoryExistsInternal(string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support directory existence checks.");
        }

        public bool DirectoryExistsSD(string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support sd directory existence checks.");
        }
        /// <summary>
        /// Transfers the file to or from the device
        /// </summary>
        /// <param name="transferObject">the DataTransferObject or FileTransferObject to transfer</param>
        /// <param name="progressDelegate">a callback with the current progress</param>
        public string TransferFile(TransferObject transferObject, ProgressDelegate progressDelegate)
        {
            // TransferFiles throws as well, so there is no single-file path that escapes the
            // refusal.
            throw new NotSupportedException("Unreferenced volumes do not support file transfers.");
        }

        /// <summary>
        /// Transfers a list of files to or from the device
        /// </summary>
        /// <param name="transferObjects">A list of DataTransferObject or FileTransferObject to transfer</param>
        /// <param name="progressDelegate">a callback with the current progress</param>
        public void TransferFiles(List<TransferObject> transferObjects, ProgressDelegate progressDelegate)
        {
            throw new NotSupportedException("Unreferenced volumes do not support multiple file transfers.");
        }

        public void DeleteFileAtStorageLocation(
            DataTypes.StorageLocation storageLocation, string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support file deletion.");
        }

        public void DeleteFileInternal(string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support file deletion.");
        }

        public void DeleteFileSD(string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support sd file deletion.");
        }

        /// <summary>
        /// Deletes the file at the media volume
        /// </summary>
        /// <param name="path">The relative path from the media volume root of the file to delete</param>
        public void DeleteFileMedia(string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support media file deletion.");
        }

        public void DeleteDirectoryAtStorageLocation(
            DataTypes.StorageLocation storageLocation, string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support directory deletion.");
        }

        public void DeleteDirectoryInternal(string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support directory deletion.");
        }

        public void DeleteDirectorySD(string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support sd directory deletion.");
        }

        /// <summary>
        /// Deletes the directory at the media volume
        /// </summary>
        /// <param name="path">The relative path from the media volume root of the directory to delete</param>
        public void DeleteDirectoryMedia(string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support media directory deletion.");
        }

        /// <summary>
        /// One of the few members that answer without throwing; false tells callers not to call
        /// RestartDevice.
        /// </summary>
        public bool CanRestartDevice()
        {
            return false;
        }

        public void RestartDevice()
        {
            throw new NotSupportedException("Unreferenced volumes do not support device restart.");
        }

        /// <summary>
        /// False here is paired with FactoryReset throwing below.
        /// </summary>
        public bool CanFactoryReset()
        {
            return false;
        }

        public void FactoryReset()
        {
            throw new NotSupportedException("Unreferenced volumes do not support factory reset.");
        }

        /// <summary>
        /// Reads the file from internal path
        /// </summary>
        /// <param name="path">path of file to read relative to internal root</param>
        /// <param name="progressDelegate">progress delegate for updating progress as we read file</param>
        /// <returns>read in file memory stream</returns>
        public Stream ReadFileInternal(string path, ProgressDelegate progressDelegate)
        {
            throw new NotSupportedException("Unreferenced volumes do not support file reads.");
        }

        public Stream ReadFileSD(string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support sd file reads.");
        }

        /// <summary>
        /// Some devices currently require authentication. This method lets the caller
        /// discover if the device requires authentication.
        /// </summary>
        /// <returns>True if authentication is required, false otherwise.</returns>
        public bool NeedsAuthentication()
        {
            // No authentication step exists, so Authenticate below can report success
            // unconditionally.
            return false;
        }

        /// <summary>
        /// Authenticates client to device.
        /// </summary>
        /// <param name="clientName">
        /// The name of the application the user is authenticating
        /// </param>
        /// <returns>Always true, no authentication is needed.</returns>
        public bool Authenticate(string clientName)
        {
            // Returns true without contacting anything, so callers can run their usual
            // authenticate flow against this agent.
            return true;
        }

        /// <summary>
        /// Attribute lookups throw rather than returning a nonexistent-file result as the legacy
        /// agent does.
        /// </summary>
        public IOFileAttributes GetFileAttributesAtStorageLocation(Device.DataTypes.StorageLocation storageLocation, string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support file attributes.");
        }

        public IOFileAttributes GetFileAttributesInternal(string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support file attributes.");
        }

        public IOFileAttributes GetFileAttributesSD(string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support sd file attributes.");
        }

        public IOFileAttributes GetFileAttributesMedia(string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support media file attributes.");
        }
        #endregion

        #region Supported Requests

        /// <summary>
        /// Identifies if the device supports remounting an internal volume of the given MountType
        /// </summary>
        /// <param name="mountType">The mount type to check</param>
        /// <returns>True if remounting is supported for the given mountType, else false</returns>
        public bool SupportsRemount(MountType mountType)
        {
            // Returns false for every mount type, which matches RemountDevice always throwing.
            return false;
        }

        /// <summary>
        /// Requests that the device remount an internal volume of the given MountType
        /// </summary>
        /// <param name="mountType">The mount type to remount</param>
        public void RemountDevice(MountType mountType)
        {
            throw new NotSupportedException("Devices with unreferenced volumes do not support remount commands.");
        }

        /// <summary>
        /// This call identifies if the device will support setting the device time remotely.
        /// </summary>
        /// <returns>True if the device supports a remote set command</returns>
        public bool SupportsSetTime()
        {
            // Both time queries answer false so callers skip SetTime and SetLocalTime, which
            // throw.
            return false;
        }

        /// <summary>
        /// This call identifies if the device will support setting the current local time remotely.
        /// </summary>
        /// <returns>True if the device supports a remote local time set command</returns>
        public bool SupportsSetLocalTime()
        {
            return false;
        }

        /// <summary>
        /// Sets the time (UTC) on the device.
        /// </summary>
        public void SetTime(DateTime time)
        {
            throw new NotSupportedException("Can't set time on unreferenced volumes.");
        }

        /// <summary>
        /// Sets the device clock to the current local time handling all timezone and dst adjustment.
        /// </summary>
        public void SetLocalTime()
        {
            throw new NotSupportedException("Can't set local time on unreferenced volumes.");
        }

        #endregion

        #region Wifi

        /// <summary>
        /// Reads a wifi configuration file
        /// </summary>
        /// <param name="path">Path to wifi config file relative to internal root</param>
        /// <returns>The read in wifi configuration file as a stream</returns>
        public Stream ReadWifiConfiguration(string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support wifi reads.");
        }

        /// <summary>
        /// Validates a wifi config file
        /// </summary>
        /// <param name="path">Path to wifi config file relative to internal root</param>
        /// <returns>The results of the validation as a stream</returns>
        public Stream ValidateWifiConfiguration(string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support wifi validation.");
        }

        /// <summary>
        /// Writes a wifi configuration to the device
        /// </summary>
        /// <param name="protoData">The wifi configuration protobufs data</param>
        /// <param name="path">PRelative path to file to write from internal root</param>
        /// <exception cref="System.NotSupportedException">Always, unreferenced volumes do not support wifi writes.</exception>
        public void WriteWifiConfiguration(byte[] protoData, string path)
        {
            throw new NotSupportedException("Unreferenced volumes do not support wifi writes.");
        }
        #endregion

        #region Media

        /// <summary>
        /// Returns lists of supported media content types
        /// </summary>
        public DeviceMediaContentTypes GetMediaTypes()
        {
            throw new NotSupportedException("Unreferenced volumes do not support media playback");
        }

        #endregion

        #region Eject

        /// <summary>
        /// Ejecting is not supported.
        /// </summary>
        /// <returns>False telling the caller that we cannot eject</returns>
        public Task<bool> EjectAsync()
        {
            // A completed task with false, so awaiting it never blocks and reports that no eject
            // happened.
            return Task.FromResult(false);
        }
        #endregion
    }
}
