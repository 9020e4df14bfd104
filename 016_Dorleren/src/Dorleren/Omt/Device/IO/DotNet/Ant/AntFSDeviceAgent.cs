using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using ANT_Managed_Library;
using ANT_Managed_Library.ANTFS;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Util;
using NLog;
using TransferStatus = ANT_Managed_Library.ANTFS.TransferStatus;
using AntResponse = DeviceManagement.Ant.AntResponse;

namespace Dorleren.Omt.Device.IO.DotNet.Ant
{
    /// <summary>
    /// Device agent that maps the generic file interface onto ANT-FS. Files are addressed by their
    /// numeric directory index written as a decimal string, and only the Internal storage location
    /// holds files.
    /// </summary>
    internal class AntFSDeviceAgent : IDeviceAgent
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A protobuf reply must be at least this many bytes. Payload data, when present, starts
        /// right after this header.
        /// </summary>
        private const int ProtoResponseMessageSize = 16;
        /// <summary>
        /// Offset of the status byte inside the reply header. It is read as ProtoRequestCode or
        /// ProtoSendCode depending on the operation.
        /// </summary>
        private const int ProtoResponseCodeIndexLocation = 8;

        /// <summary>
        /// ProtoRequestCode is the post-ANTFS-decryption status code for protoRequest operations.
        /// </summary>
        private enum ProtoRequestCode : byte
        {
            Success = 0, //ANTFS Pass
            NotReady = 1, //ANTFS Pass - Device is not currently ready for requests
            InvalidProtobufState = 2, //ANTFS Pass - No valid data from Device
            UnknownProtobufId = 3, //ANTFS Pass - Device does not recognize Protobuf_id
        }

        /// <summary>
        /// ProtoSendCode is the post-ANTFS-decryption status code for protoSend operations
        /// </summary>
        private enum ProtoSendCode : byte
        {
            SuccessfullyParsed = 0, //ANTFS Pass - Satellite data set.
            SuccessfullyParsedWithData = 1, //ANTFS Pass - Parse implies response data.  Request protobuf_id to read response
            UnknownProtobufId = 2, //ANTFS Pass - Device does not recognize Protobuf_id
            ParsingError = 3, //ANTFS Pass - Command recognized, but parsing failed
        }

        private readonly uint m_deviceID;
        private readonly AntManager m_manager;
        /// <summary>
        /// Cached directory. It is null until first downloaded and is reset after reads and
        /// enumerations so that stale entries are not served.
        /// </summary>
        private ANTFS_Directory m_dir;

        public AntFSDeviceAgent(AntFSMountPoint mountPoint, AntManager antManager)
        {
            if (null == mountPoint)
                throw new ArgumentNullException("mountPoint");
            if (null == antManager)
                throw new ArgumentNullException("antManager");

            m_manager = antManager;
            m_deviceID = mountPoint.UnitId;
        }

        /// <summary>
        /// Cleanly releases all resources
        /// </summary>
        public void Dispose()
        {
            // nop. Should we ever need to cleanly release anything in-between each command
            // (instead of just when we disconnect the device), we can do it here.
        }

        /// <summary>
        /// Enumerates all the files in the specified directory.
        /// </summary>
        /// <param name="storageLocation">The storage location to enumerate.</param>
        /// <param name="path">The path to enumerate.</param>
        /// <param name="recursive">True to enumerate recursively.</param>
        /// <param name="progress">An optional progress delegate.</param>
        /// <returns>The enumerated files.</returns>
        public IEnumerable<string> EnumerateStorageLocation(StorageLocation storageLocation, string path, bool recursive, ProgressDelegate progress)
        {
            // Media returns an empty list while unknown locations return null, so callers must
            // handle both results.
            switch (storageLocation)
            {
                case StorageLocation.Internal:
                    return EnumerateInternal(path, recursive, progress);
                case StorageLocation.Sd:
                    return EnumerateSD(path, recursive);
                case StorageLocation.Media:
                    return new List<String>();
                default:
                    //Nothing to do
                    return null;
            }
        }

        /// <summary>
        /// Enumerates all the files in the internal storage location and subdirectory given.
        /// </summary>
        /// <param name="path">The path to enumerate.</param>
        /// <param name="recursive">True to enumerate recursively.</param>
        /// <param name="progress">An optional progress delegate.</param>
        /// <returns>The enumerated files.</returns>
        public IEnumerable<string> EnumerateInternal(string path, bool recursive, ProgressDelegate progress)
        {
            // remove any cached DIR
            ClearDirectory();
            // Internally, AntFS devices don't have a directory structure. We will return "/" for top directory only.
            // We will ignore recursion as well.
            if (String.IsNullOrEmpty(path))
            {
                // An empty or null path lists every index in the directory. For example, entries
                // 1, 2 and 10 give "1", "2" and "10".
                return GetDirectory().GetAllIndexes().Select(x => x.ToString(CultureInfo.InvariantCulture));
            }

            // A non-empty path is passed through as a filter on the freshly downloaded directory.
            return AntManager.FilterDirectory(GetDirectory(), path).Select(x => x.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Enumerates all files in the optional SD Card storage location.
        /// </summary>
        /// <param name="path">The path to enumerate.</param>
        /// <param name="recursive">True to enumerate recursively.</param>
        /// <returns>The enumerated files.</returns>
        public IEnumerable<string> EnumerateSD(string path, bool recursive)
        {
            //No concept of SD card or other device directory over ANT
            return Enumerable.Empty<String>();
        }

        /// <summary>
        /// Enumerates all the directories in the specified directory.
        /// </summary>
        /// <param name="storageLocation">The storage location to enumerate.</param>
        /// <param name="path">The path to enumerate.</param>
        /// <param name="recursive">True to enumerate recursively.</param>
        /// <returns>The enumerated directories.</returns>
        public IEnumerable<string> EnumerateDirectoriesAtStorageLocation(StorageLocation storageLocation, string path, bool recursive)
        {
            //Could be optimized if listing directories mattered
            return Enumerable.Empty<String>();
        }

        /// <summary>
        /// Enumerates all the directories in the internal location of specified directory.
        /// </summary>
        /// <param name="path">The path directory to enumerate.</param>
        /// <param name="recursive">True to enumerate recursively.</param>
        /// <returns>The enumerated directories.</returns>
        public IEnumerable<string> EnumerateDirectoriesInternal(string path, bool recursive)
        {
            //Could be optimized if listing directories mattered
            return Enumerable.Empty<String>();
        }

        /// <summary>
        /// Enumerates all the directories in the optional SD Card location of specified directory.
        /// </summary>
        /// <param name="path">The path directory to enumerate.</param>
        /// <param name="recursive">True to enumerate recursively.</param>
        /// <returns>The enumerated directories.</returns>
        public IEnumerable<string> EnumerateDirectoriesSD(string path, bool recursive)
        {
            //No concept of SD card or other device directory over ANT
            return Enumerable.Empty<String>();
        }

        /// <summary>
        /// Returns the total capacity of a device.
        /// </summary>
        /// <param name="storageLocation">The storage location to query.</param>
        /// <returns>The capacity of the given device in bytes</returns>
        public long TotalCapacityOfStorageLocation(StorageLocation storageLocation)
        {
            // Capacity and free-space queries are not available over this link, so every size
            // query in this group reports zero.
            return 0;
        }

        /// <summary>
        /// Calculates the capacity of the device internal storage in bytes.
        /// </summary>
        /// <returns>The capacity.</returns>
        public long TotalInternalCapacity()
        {
            return 0;
        }

        /// <summary>
        /// Calculates the capacity of the device SD card in bytes.
        /// </summary>
        /// <returns>The capacity.</returns>
        public long TotalSDCapacity()
        {
            return 0;
        }

        /// <summary>
        /// Calculates the amount of free space on the device.
        /// </summary>
        /// <param name="storageLocation">The storage location to query.</param>
        /// <returns>The amount of free space in bytes.</returns>
        public long FreeSpaceAtStorageLocation(StorageLocation storageLocation)
        {
            return 0;
        }

        /// <summary>
        /// Calculates the amount of free space on the device.
        /// </summary>
        /// <returns>The amount of free space in bytes.</returns>
        public long FreeInternalSpace()
        {
            return 0;
        }

        /// <summary>
        /// Calculates the amount of free space on the device.
        /// </summary>
        /// <returns>The amount of free space in bytes.</returns>
        public long FreeSDSpace()
        {
            return 0;
        }

        /// <summary>
        /// Calculates the capacity of the device Media.
        /// </summary>
        /// <returns>The capacity.</returns>
        public long TotalMediaCapacity()
        {
            return 0;
        }

        /// <summary>
        /// Calculates the amount of free media space on the device.
        /// </summary>
        /// <returns>The amount of free space in bytes.</returns>
        public long FreeMediaSpace()
        {
            return 0;
        }

        /// <summary>
        /// Computes the size of the file at the given path on the given disk.
        /// </summary>
        /// <param name="storageLocation">The storage location.</param>
        /// <param name="path">The path.</param>
        /// <returns>The size of the file in bytes.</returns>
        public long FileSizeAtStorageLocation(StorageLocation storageLocation, string path)
        {
            switch (storageLocation)
            {
                case StorageLocation.Internal:
                    ushort fileIndex;
                    // The path must parse as a ushort (0–65535). Anything else, such as "/1" or
                    // "-1", is rejected as invalid rather than as not found.
                    if (!ushort.TryParse(path, out fileIndex))
                    {
                        throw new IOException("Invalid file path: " + path);
                    }
                    var dir = GetDirectory();
                    // Checks membership before asking for the size, so an index the directory
                    // lacks raises FileNotFoundException instead of whatever the directory lookup
                    // would do.
                    if (dir.GetAllIndexes().All(idx => idx != fileIndex))
                    {
                        throw new FileNotFoundException(path);
                    }
                    return dir.GetFileSize(fileIndex);
                case StorageLocation.Sd:
                    //no concept of SD card over ANT
                    throw new FileNotFoundException();
                case StorageLocation.Media:
                    //For AntFS devices, we only have 1 storage location
                    throw new FileNotFoundException();
            }
            //Should never happen
            throw new FileNotFoundException();
        }

        /// <summary>
        /// Computes the size of the file at the given path on the internal disk.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>The size of the file in bytes.</returns>
        public long FileSizeInternal(string path)
        {
            //For AntFS (or any MTP) there is only one storage location "Internal". We cannot call
            //FileSizeAtStorageLocation here because that function/implementation takes storage location into account

            ushort fileIndex;
            if (!ushort.TryParse(path, out fileIndex))
            {
                throw new IOException(string.Format("Invalid file path: {0}", path));
            }
            var dir = GetDirectory();
            if (dir.GetAllIndexes().All(idx => idx != fileIndex))
            {
                throw new FileNotFoundException(path);
            }
            return dir.GetFileSize(fileIndex);
        }

        /// <summary>
        /// Computes the size of the file at the given path on the SD card. (If present)
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>The size of the file in bytes.</returns>
        public long FileSizeSD(string path)
        {
            //No concept of SD card or other device directory over ANT
            throw new FileNotFoundException();
        }

        /// <summary>
        /// Returns true if the file exists at the given storage location and path.
        /// </summary>
        /// <param name="storageLocation">The storage location.</param>
        /// <param name="path">The path.</param>
        /// <returns>True if the file exists, false otherwise.</returns>
        public bool FileExistsAtStorageLocation(StorageLocation storageLocation, string path)
        {
            // Any location other than Internal reports false without touching the device.
            return storageLocation == StorageLocation.Internal && FileExistsInternal(path);
        }

        /// <summary>
        /// Returns true if the file exists at the given path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>True if the file exists, false otherwise.</returns>
        public bool FileExistsInternal(string path)
        {
            //For AntFS (or other MTP devices), there is only one storage location "Internal". We cannot call
            //FileExistsAtStorageLocation here because that function/implementation takes storage location into account
            ushort fileIndex;
            // A non-numeric path means the file does not exist here. No exception is thrown,
            // unlike in the size lookups.
            if (!ushort.TryParse(path, out fileIndex))
            {
                return false;
            }
            return GetDirectory().GetAllIndexes().Any(idx => idx == fileIndex);
        }

        /// <summary>
        /// Returns true if the file exists at the given path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>True if the file exists, false otherwise.</returns>
        public bool FileExistsSD(string path)
        {
            //No concept of SD card or other device directory over ANT
            return false;
        }

        /// <summary>
        /// Refreshes the SDCard (if available)
        /// </summary>
        public void RefreshSD()
        {
            //Refresh not required for AntFS. Refreshing done before first USB packet exchange
        }

        /// <summary>
        /// Force a refresh of the media content
        /// </summary>
        public void RefreshMedia()
        {
            //Refresh not required for AntFS. Refreshing done before first USB packet exchange
        }

        /// <summary>
        /// Determines whether the specified directory exists at the given storage location.
        /// </summary>
        /// <param name="storageLocation">The storage location.</param>
        /// <param name="path">The path.</param>
        /// <returns>True if so, false otherwise.</returns>
        public bool DirectoryExistsAtStorageLocation(StorageLocation storageLocation, string path)
        {
            // Only the root, given as "", "\" or "/", exists as a directory.
            return storageLocation == StorageLocation.Internal && DirectoryExistsInternal(path);
        }

        /// <summary>
        /// Determines whether the specified directory exists on the given device.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>True if so, false otherwise.</returns>
        public bool DirectoryExistsInternal(string path)
        {
            //Only have one directory handle of "/" for all ANTFS transceivers rolled into one handle
            return String.IsNullOrEmpty(path) || path == Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture) ||
                   path == Path.AltDirectorySeparatorChar.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Determines whether the specified directory exists on the optional SD card.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>True if so, false otherwise.</returns>
        public bool DirectoryExistsSD(string path)
        {
            //No concept of SD card or other device directory over ANT
            return false;
        }

        /// <summary>
        /// Determines whether the SDCard is locked/write-protected. If SDCard is not present, should always return false.
        /// </summary>
        /// <returns>True if locked or read-only, false otherwise</returns>
        public bool IsSDCardLocked()
        {
            //No concept of SD card or other device directory over ANT
            return false;
        }

        /// <summary>
        /// Transfers multiple files to or from the device.
        /// </summary>
        /// <param name="transferObjects">The file transfer objects.</param>
        /// <param name="progressDelegate">An optional progress delegate.</param>
        public void TransferFiles(List<TransferObject> transferObjects, ProgressDelegate progressDelegate)
        {
            // The progress total is the sum of all source sizes, so per-file progress is reported
            // against the whole batch.
            var transporter = new ProgressTransporter(progressDelegate, transferObjects.Sum(x => x.GetSourceSize(this)));

            // transfer files sequentially
            foreach (var transferObject in transferObjects)
            {
                if (transferObject.Direction == TransferObject.TransferDirection.ToDevice)
                {
                    WriteFileToDevice(transferObject, transporter);
                }
                else
                {
                    ReadFileFromDevice(transferObject, transporter);
                }

                // The cumulative offset is advanced only after each file completes. A failure part
                // way through leaves the batch partly transferred with no rollback.
                transporter.IncreaseCumulative(transferObject.GetSourceSize(this));
            }
        }

        /// <summary>
        /// Transfers a file to or from the device.
        /// </summary>
        /// <param name="transferObject">The file transfer object.</param>
        /// <param name="progressDelegate">An optional progress delegate.</param>
        /// <returns>The path the file was written to or read from.</returns>
        public string TransferFile(TransferObject transferObject, ProgressDelegate progressDelegate)
        {
            // SD card targets are rejected up front because that location has no files over ANT.
            if (transferObject == null) { throw new ArgumentNullException("transferObject"); }
            // general unsupported code cover
            if (transferObject.Location == StorageLocation.Sd) { throw new DirectoryNotFoundException(transferObject.DevicePath); }

            var transporter = new ProgressTransporter(progressDelegate, transferObject.GetSourceSize(this));

            return transferObject.Direction == TransferObject.TransferDirection.ToDevice ? WriteFileToDevice(transferObject, transporter) : ReadFileFromDevice(transferObject, transporter);
        }

        /// <summary>
        /// Deletes the file from device.
        /// </summary>
        /// <param name="storageLocation">The storage location.</param>
        /// <param name="path">The path.</param>
        public void DeleteFileAtStorageLocation(StorageLocation storageLocation, string path)
        {
            // The only concrete idea of storage locations over ANT is "Internal" or device FS area that ANT can read/write. (AntFS interface)
            // For any other interpretation, this call will be ignored.
            if (storageLocation == StorageLocation.Internal)
            {
                DeleteFileInternal(path);
            }
        }

        /// <summary>
        /// Deletes the file from device.
        /// </summary>
        /// <param name="path">The path.</param>
        public void DeleteFileInternal(string path)
        {
            // There is no concept of directories over ANT. The path, in this case, is the file index from the root directory.
            ushort index;
            // An unparsable path is reported as not found in the message, but as an IOException.
            if (!ushort.TryParse(path, out index))
            {
                throw new IOException(string.Format("Could not find file at path {0}.", path));
            }

            // Entry flags are logged only when a directory is already cached. This avoids a
            // directory download just for logging.
            Logger.Debug("Deleting file {0}. File permissions: {1}", index, m_dir != null ? ANTFS_Directory.ParseFlags(m_dir.GetEntry(index).GeneralFlags) : "unknown");

            AntResponse response = m_manager.Erase(m_deviceID, index);
            // Only RESPONSE_ERASE_PASS counts as success. Any other code throws and leaves the
            // cached directory unchanged.
            if (response.Code != ANTFS_HostChannel.Response.RESPONSE_ERASE_PASS)
            {
                throw new IOException(AntLog.Response("Failed to erase file.", response, m_deviceID));
            }

            // If we know what the directory entries are, we should mark the entry that we deleted invalid.
            if (m_dir != null)
            {
                // Updates the cached entry in place instead of discarding the cache, so later
                // lookups skip the deleted index without a re-download.
                m_dir.ForceDeleteEntry(index);
            }
        }

        /// <summary>
        /// Deletes the file from the optional SD card
        /// </summary>
        /// <param name="path">The path.</param>
        public void DeleteFileSD(string path)
        {
            //No concept of SD card or other device directory over ANT.
            //Not throwing NotImplemented, this is a no op in case there are other devices with "virtual" members of the same mp bundle, where SD card exists
        }

        /// <summary>
        /// Deletes the file from the optional media database
        /// </summary>
        /// <param name="path">The path.</param>
        public void DeleteFileMedia(string path)
        {
            //No concept of media database, there is only one storage location, so it is ignored and no exception
        }

        /// <summary>
        /// Deletes a directory from the device.
        /// </summary>
        /// <param name="storageLocation">The storage location.</param>
        /// <param name="path">The path.</param>
        public void DeleteDirectoryAtStorageLocation(StorageLocation storageLocation, string path)
        {
            // No concept of directories over ANT. Nothing to do.
        }

        /// <summary>
        /// Deletes a directory from the internal storage.
        /// </summary>
        /// <param name="path">The path.</param>
        public void DeleteDirectoryInternal(string path)
        {
            // No concept of directories over ANT. Nothing to do.
        }

        /// <summary>
        /// Deletes a directory from the SD card.
        /// </summary>
        /// <param name="path">The path.</param>
        public void DeleteDirectorySD(string path)
        {
            // No concept of directories over ANT. Nothing to do.
        }
        /// <summary>
        /// Deletes a directory from the media database.
        /// </summary>
        /// <param name="path">The path.</param>
        public void DeleteDirectoryMedia(string path)
        {
            // No concept of directories over ANT. Nothing to do.
        }

        /// <summary>
        /// Whether or not this agent can reasonably restart the device.
        /// </summary>
        /// <returns>True if so, false otherwise</returns>
        public bool CanRestartDevice()
        {
            // Restarting is unsupported, and RestartDevice throws.
            return false; //Should always return false since this cannot do anything
        }

        /// <summary>
        /// Restart the device according to the method used in the protocol.
        /// </summary>
        public void RestartDevice()
        {
            throw new NotSupportedException("Can't programmatically restart ANTFS device");
        }

        /// <summary>
        /// Whether or not the agent can factory reset the device.
        /// </summary>
        /// <returns>True if so, false otherwise</returns>
        public bool CanFactoryReset()
        {
            return true;
        }

        /// <summary>
        /// Performs a factory reset on the device.
        /// </summary>
        public void FactoryReset()
        {
            m_manager.FactoryReset(m_deviceID);
        }

        /// <summary>
        /// Reads the contents of a file located at the given device relative path as a Stream
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="pd">An optional progress delegate.</param>
        /// <returns>The contents of the file as a stream.</returns>
        public Stream ReadFileInternal(string path, ProgressDelegate pd)
        {
            ushort fileIndex;
            if (!ushort.TryParse(path, out fileIndex))
            {
                throw new IOException("Invalid file name.");
            }

            // The size lookup also checks that the index exists, so a missing file fails before
            // the download starts.
            var transporter = new ProgressTransporter(pd, FileSizeInternal(path));

            AntResponse response;
            // The timer polls download status for progress while the blocking download runs.
            // Disposing it at the end of the using block stops the polling.
            using (StartProgress(transporter, m_manager.GetDownloadStatus))
            {
                Logger.Debug("Downloading file from device {0} at index {1}.", m_deviceID, fileIndex);
                response = m_manager.Download(m_deviceID, fileIndex);
            }

            if (response.Code != ANTFS_HostChannel.Response.RESPONSE_DOWNLOAD_PASS)
            {
                throw new IOException(AntLog.Response("Download failed.", response, m_deviceID));
            }

            // The download may affect the directory structure. We want to clear our cache.
            ClearDirectory();

            // The whole file is held in memory; the stream wraps the downloaded byte array.
            return new MemoryStream(response.TransferData);
        }

        /// <summary>
        /// Reads the contents of a file, on the optional SD card, located at the given path as a Stream
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>The contents of the file as a stream.</returns>
        public Stream ReadFileSD(string path)
        {
            //No concept of SD card or other device directory over ANT
            return Stream.Null;
        }

        /// <summary>
        /// Performs client authentication.
        /// </summary>
        /// <param name="clientName">The client name.</param>
        /// <returns>True if authenticated, false otherwise.</returns>
        public bool Authenticate(string clientName)
        {
            return m_manager.AuthenticateDevice(m_deviceID, clientName);
        }

        /// <summary>
        /// Returns true if the device requires authentication, false otherwise.
        /// </summary>
        /// <returns>True if the device requires authentication, false otherwise.</returns>
        public bool NeedsAuthentication()
        {
            // Always does
            return true;
        }

        /// <summary>
        /// Retrieves file attributes for a given storage location and device relative path
        /// </summary>
        /// <param name="storageLocation">The storage location.</param>
        /// <param name="path">The file path.</param>
        /// <returns>Attributes pertaining to the file/directory on this storage location/path</returns>
        public IOFileAttributes GetFileAttributesAtStorageLocation(StorageLocation storageLocation, string path)
        {
            // The only concrete idea of storage locations over ANT is "Internal" or device FS area that ANT can read/write. (AntFS interface)
            // For any other interpretation, return attributes for a non-existent file.
            return storageLocation == StorageLocation.Internal ? GetFileAttributesInternal(path) : IOFileAttributes.ForNonexistentFile(path);
        }

        /// <summary>
        /// Retrieves file attributes like size fo a given path
        /// </summary>
        /// <param name="path">The file path.</param>
        /// <returns>File attributes</returns>
        public IOFileAttributes GetFileAttributesInternal(string path)
        {
            ushort fileIndex;
            if (!ushort.TryParse(path, out fileIndex))
            {
                Logger.Warn("File path {0} is invalid.", path);
                return IOFileAttributes.ForNonexistentFile(path);
            }

            var dir = GetDirectory();
            if (dir.GetAllIndexes().All(idx => idx != fileIndex))
            {
                Logger.Warn("File path {0} was not found.", path);
                return IOFileAttributes.ForNonexistentFile(path);
            }

            var entry = dir.GetEntry(fileIndex);
            // The entry timestamp is in seconds and is converted to ticks. For example, 3600
            // becomes 3600 × 10,000,000 ticks before the domain time conversion.
            long gtime = entry.TimeStamp * TimeSpan.TicksPerSecond;
            DateTime modDateTime = DateTimeExtensions.FromDorlerenTime(new TimeSpan(gtime));

            bool isReadable = entry.FileDataType == Constants.AntFSFitDataType && ANTFS_Directory.IsFileReadable(entry) && !ANTFS_Directory.IsFileArchived(entry);

            // The file number, data type and subtype are passed through so callers can classify
            // entries without another query.
            return new IOFileAttributes(true, path, modDateTime, entry.FileSize, isReadable, entry.FileNumber, entry.FileDataType, entry.FileSubType);
        }

        /// <summary>
        /// Retrieves file attributes like size fo a given path
        /// </summary>
        /// <param name="path">The file path.</param>
        /// <returns>File attributes</returns>
        public IOFileAttributes GetFileAttributesSD(string path)
        {
            // No concept of SD card over ANT
            return IOFileAttributes.ForNonexistentFile(path);
        }

        /// <summary>
        /// Retrieves file attributes like size fo a given path
        /// </summary>
        /// <param name="path">The file path.</param>
        /// <returns>File attributes</returns>
        public IOFileAttributes GetFileAttributesMedia(string path)
        {
            // No concept of media database over ANT
            return IOFileAttributes.ForNonexistentFile(path);
        }

        /// <summary>
        /// Determines if the device supports a remount at the given mount point.
        /// </summary>
        /// <returns>True if so, false otherwise.</returns>
        public bool SupportsRemount(MountType mountType)
        {
            //Remount cannot be done without unplugging and plugging back in.
            return false;
        }

        /// <summary>
        /// Mounts or remounts the given mount type.
        /// </summary>
        public void RemountDevice(MountType mountType)
        {
            //Remount cannot be done without unplugging and plugging back in.
            throw new NotSupportedException("Can't remount ANT FS devices.");
        }

        public bool SupportsSetTime()
        {
            //Currently not supported through the agent.
            return false;
        }

        /// <summary>
        /// Sets the time given a specified GPS time
        /// </summary>
        /// <param name="time"></param>
        public void SetTime(DateTime time)
        {
            //This is handled through the manager, device time not able to be set directly by client
            throw new NotSupportedException("Can't set time on ANT FS devices through agent. ANT device time is handled by AntManager.");
        }

        /// <summary>
        /// Does this device support setting the local time.
        /// </summary>
        /// <returns></returns>
        public bool SupportsSetLocalTime()
        {
            //Currently not supported through the agent.
            return false;
        }

        /// <summary>
        /// Sets the local time.
        /// </summary>
        public void SetLocalTime()
        {
            //This is handled through the manager, device time not able to be set directly by client
            throw new NotSupportedException("Can't set local time on ANT FS devices through agent. ANT device time is handled by AntManager.");
        }

        /// <summary>
        /// Downloads WiFi proto data from hardware
        /// </summary>
        /// <param name="path">The device relative path to the file on disk</param>
        /// <returns>File stream containing protobuf data</returns>
        public Stream ReadWifiConfiguration(string path)
        {
            //Download protobuf - The path has no meaning in this context
            var returnData = RequestProtobufData(AntManager.AntProtobufId.WifiOut);

            // The path is ignored; the WifiOut protobuf is requested from the device instead.
            return new MemoryStream(returnData);
        }

        /// <summary>
        /// Validates WiFi protobuf state on device
        /// </summary>
        /// <param name="path">The device relative path to the file on disk</param>
        /// <returns>File stream containing validation covalent protobuf data</returns>
        public Stream ValidateWifiConfiguration(string path)
        {
            //Validate protobuf
            var returnData = RequestProtobufData(AntManager.AntProtobufId.WifiValidation);
            return new MemoryStream(returnData);
        }

        /// <summary>
        /// Writes WiFi proto data to the specified file
        /// </summary>
        /// <param name="protoData">Protobuf data to write</param>
        /// <param name="path">The device relative path to the file on disk</param>
        public void WriteWifiConfiguration(byte[] protoData, string path)
        {
            //Upload protobuf
            SendProtobufData(protoData, AntManager.AntProtobufId.WifiIn);
        }

        /// <summary>
        /// Retrieves the locations on the device where content of a certain type should be located.
        /// </summary>
        /// <returns>The content type locations.</returns>
        public DeviceMediaContentTypes GetMediaTypes()
        {
            // No media content type locations exist for this device.
            return new DeviceMediaContentTypes(Enumerable.Empty<String>(), Enumerable.Empty<String>());
        }

        /// <summary>
        /// Ejects the device asynchronously.
        /// </summary>
        /// <returns>Awaitable indicating eventual ejection status.</returns>
        public Task<bool> EjectAsync()
        {
            // Ejection is not supported, so the task always completes with false.
            return Task.FromResult(false);
        }

        /// <summary>
        /// Gets the current directory from the device, using the cached value when available.
        /// </summary>
        /// <returns>The ANTFS_Directory.</returns>
        /// <exception cref="System.IO.IOException">Thrown if the directory cannot be downloaded.</exception>
        private ANTFS_Directory GetDirectory()
        {
            // Returns the cached directory when present. Otherwise it downloads once and caches
            // the result until ClearDirectory is called.
            if (m_dir != null)
            {
                return m_dir;
            }

            var response = m_manager.DownloadDirectory(m_deviceID);
            if (response.Code != ANTFS_HostChannel.Response.RESPONSE_DOWNLOAD_PASS)
            {
                throw new IOException(AntLog.Response("Could not download directory.", response, m_deviceID));
            }

            try
            {
                // Library parse failures are rethrown as IOException, so callers only need to
                // handle IOException for directory errors.
                m_dir = new ANTFS_Directory(response.TransferData);
            }
            catch (ANT_Exception ex)
            {
                // There was a problem while trying to create the ANTFS_Directory from the data we downloaded.
                throw new IOException(AntLog.Exception("Failed to create ANTFS_Directory.", ex));
            }

            return m_dir;
        }

        /// <summary>
        /// Removes the cached directory
        /// </summary>
        private void ClearDirectory()
        {
            m_dir = null;
        }

        /// <summary>
        /// Gets the data to be sent for a transfer, either held in memory or read from the computer file.
        /// </summary>
        /// <param name="transfer">The transfer object.</param>
        /// <returns>The data to send.</returns>
        private static byte[] GetByteArray(TransferObject transfer)
        {
            // In-memory sources are returned as is, without a size check.
            if (transfer.Type == TransferObject.SourceType.Data)
            {
                return transfer.SourceData;
            }

            if (!File.Exists(transfer.ComputerPath))
            {
                throw new FileNotFoundException(string.Format("Source file not found: {0}", transfer.ComputerPath), transfer.ComputerPath);
            }

            var fileSize = new FileInfo(transfer.ComputerPath).Length;
            // Files larger than uint.MaxValue bytes are rejected because the upload size is passed
            // as a uint.
            if (fileSize > uint.MaxValue)
            {
                throw new IOException(string.Format("Source file is too large. Size {0} MB - Max Size {1} MB", fileSize / 1024 / 1024, uint.MaxValue / 1024 / 1024));
            }

            using (var stream = new FileStream(transfer.ComputerPath, FileMode.Open, FileAccess.Read))
            {
                using (var reader = new BinaryReader(stream))
                {
                    // The cast to int would overflow for sizes above int.MaxValue even after the
                    // uint check passes.
                    return reader.ReadBytes((int)fileSize);
                }
            }
        }

        /// <summary>
        /// Writes a file to device
        /// </summary>
        /// <param name="transferObject"></param>
        /// <param name="transporter"></param>
        private string WriteFileToDevice(TransferObject transferObject, ProgressTransporter transporter)
        {
            Logger.Trace("Starting transfer to {0}", transferObject.DevicePath);

            var data = GetByteArray(transferObject);
            // The byte count is passed to CreateFile so the device can reserve an entry of that
            // size.
            var dataSize = (uint)data.Length;

            var deviceRelativePath = transferObject.DevicePath;
            if (deviceRelativePath == null)
            {
                throw new IOException("Destination path can not be empty.");
            }

            //Directory refresh handled in create file
            var index = m_manager.CreateFile(m_deviceID, deviceRelativePath, dataSize, GetDirectory());

            AntResponse response;
            using (StartProgress(transporter, m_manager.GetUploadStatus))
            {
                Logger.Debug("Uploading file to device {0}.", m_deviceID);
                response = m_manager.Upload(m_deviceID, index, deviceRelativePath, data);
            }

            if (response.Code != ANTFS_HostChannel.Response.RESPONSE_UPLOAD_PASS)
            {
                throw new IOException(AntLog.Response("Error during write stage of file upload.", response, m_deviceID));
            }

            Logger.Trace("Finished transfer to {0}", transferObject.DevicePath);

            // The device path of the written file is its new index as a decimal string.
            return index.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads contents of a file on device located at the given storage location and device relative path
        /// </summary>
        /// <param name="transferObject">File to be read from device</param>
        /// <param name="transporter">Used to monitor file progress</param>
        /// <returns>Returns the computer path the file was written to</returns>
        private string ReadFileFromDevice(TransferObject transferObject, ProgressTransporter transporter)
        {
            ushort fileIndex;
            if (!ushort.TryParse(transferObject.DevicePath, out fileIndex))
            {
                throw new IOException("Invalid file name.");
            }

            AntResponse response;
            using (StartProgress(transporter, m_manager.GetDownloadStatus))
            {
                Logger.Debug("Downloading file from device {0} at index {1}.", m_deviceID, fileIndex);
                response = m_manager.Download(m_deviceID, fileIndex);
            }

            if (response.Code != ANTFS_HostChannel.Response.RESPONSE_DOWNLOAD_PASS)
            {
                throw new IOException(AntLog.Response("Download failed.", response, m_deviceID));
            }

            // The download may affect the directory structure. We want to clear our cache.
            ClearDirectory();

            // Overwrites any existing file at the computer path.
            File.WriteAllBytes(transferObject.ComputerPath, response.TransferData);

            return transferObject.ComputerPath;
        }

        /// <summary>
        /// Start a timer.
        /// </summary>
        /// <returns>The timer.</returns>
        private Timer StartProgress(ProgressTransporter transport, Func<uint, TransferStatus> onProgress)
        {
            // Polls every 250 ms. The caller owns the returned timer and must dispose it to stop
            // polling.
            var timer = new Timer(250);

            timer.Elapsed += (sender, e) =>
            {
                // Skips the status query entirely when no progress delegate is attached.
                if (!transport.HasDelegate)
                {
                    return;
                }

                var status = onProgress(m_deviceID);

                // The status query can return null, for example before a transfer starts. That
                // tick is skipped and not treated as an error.
                if (null == status)
                {
                    Logger.Trace("ANT transfer status is null.");
                    return;
                }

                transport.NotifyPartialProgress(status.ByteProgress);
            };

            timer.Start();

            return timer;
        }

        /// <summary>
        /// SendProtobufData will upload protobuf to the device for processing
        /// </summary>
        /// <param name="sourceData">Byte array of protobuf</param>
        /// <param name="antProtobufId">The ID of the Protobuf to upload</param>
        private byte[] SendProtobufData(byte[] sourceData, AntManager.AntProtobufId antProtobufId)
        {
            var antResponse = m_manager.SendProtobuf(antProtobufId, m_deviceID, sourceData);

            // Replies that are null or shorter than the header are rejected before the status byte
            // is read, so indexing at the code offset cannot go out of range.
            if (antResponse == null || antResponse.Length < ProtoResponseMessageSize)
            {
                throw new IOException(String.Format("Error during download stage while sending protobuf. Unexpected response packet. [AntProtobufId={0}]", antProtobufId));
            }

            switch ((ProtoSendCode)antResponse[ProtoResponseCodeIndexLocation])
            {
                case ProtoSendCode.SuccessfullyParsed:
                    return new byte[] { };
                case ProtoSendCode.SuccessfullyParsedWithData:
                    // With-data success returns the bytes after the 16-byte header. If only the
                    // header arrived, it returns an empty array.
                    if (antResponse.Length > ProtoResponseMessageSize)
                    {
                        return antResponse.Skip(ProtoResponseMessageSize).ToArray();
                    }
                    else
                    {
                        //Shouldn't reach this state but in the scenario that device states it parsed with data but didn't include any data
                        return new byte[] { };
                    }

                case ProtoSendCode.UnknownProtobufId:
                    throw new IOException(String.Format("Device does not recognize protobuf ID: [antProtobufId={0}]", antProtobufId));

                case ProtoSendCode.ParsingError:
                    throw new IOException(String.Format("Device could not parse the sent protobuf [antProtobufId={0}]", antProtobufId));

                default:
                    throw new IOException(String.Format("Unexpected protobuf status response while trying to send the protobuf [antProtobufId={0}]", antProtobufId));
            }
        }

        /// <summary>
        /// RequestProtobufData will download protobuf from the device for processing
        /// </summary>
        /// <param name="antProtobufId">The ID of the protobuf to request</param>
        byte[] RequestProtobufData(AntManager.AntProtobufId antProtobufId)
        {
            var antResponse = m_manager.RequestProtobuf(m_deviceID, antProtobufId);

            if (antResponse == null || antResponse.Length < ProtoResponseMessageSize)
            {
                throw new IOException(String.Format("Error during download stage while requesting protobuf. Unexpectedly small response packet. [AntProtobufId={0}]", antProtobufId));
            }

            switch ((ProtoRequestCode)antResponse[ProtoResponseCodeIndexLocation])
            {
                case ProtoRequestCode.Success:
                    // On success the payload is everything after the header. A header-only reply
                    // yields an empty array.
                    return antResponse.Skip(ProtoResponseMessageSize).ToArray(); //Every response besides success returns to user immediately

                case ProtoRequestCode.NotReady:
                    throw new IOException(String.Format("Device is not yet ready to respond to protobuf request. [antProtobufId={0}]", antProtobufId));

                case ProtoRequestCode.InvalidProtobufState:
                    throw new IOException(String.Format("Protobuf requested is currently in an invalid state. [antProtobufId={0}]", antProtobufId));

                case ProtoRequestCode.UnknownProtobufId:
                    throw new IOException(String.Format("Device does not recognize Protobuf ID: {0}", antProtobufId));

                default:
                    throw new IOException(String.Format("Unexpected protobuf status response while trying to receive the protobuf [antProtobufId={0}]", antProtobufId));
            }
        }
    }
}
