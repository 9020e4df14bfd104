using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Util.Logging;
using Dorleren.Omt.Util.Progress;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.DataTypes;
using RenbeDex;
using NLog;

namespace Dorleren.Omt.Device.IO.DotNet.RenbeDex
{
    /// <summary>Implementation of IDeviceAgent for the old RenbeDex agent.</summary>
    public abstract class AbstractRenbeDexDeviceAgent<T> : IDeviceAgent
        where T : IMountPoint
    {
        #region members
        /// <summary>
        /// Used for the authentication-reject warning, transfer logging and attribute lookup
        /// failures.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private const string HistoryPath = "History";
        private const string ProfilePath = "Profile";
        private const string GoalsPath = "Goals";
        private const string CoursesPath = "Courses";
        private const string WorkoutsPath = "Workouts";
        /// <summary>
        /// Matched as a substring of the first device path component; the rest of that component
        /// must parse as an integer, as in "FIRMWARE_12".
        /// </summary>
        private const string Firmware = "FIRMWARE_";
        /// <summary>
        /// Milliseconds between forwarded progress callbacks; device callbacks that arrive sooner
        /// are dropped.
        /// </summary>
        private const int MaxProgressReportingRate = 250; // may not need more often than every 1/4th second.

        private readonly T m_mountPoint;
        /// <summary>
        /// Protected so that subclasses can issue their own link commands for the abstract members.
        /// </summary>
        protected readonly RenbeDexIOLink m_ioLink;
        private readonly string m_deviceCachePath;
        /// <summary>
        /// Keyed by top-level folder. Only HistoryPath is ever stored, and only after
        /// EnumerateInternal has run.
        /// </summary>
        private Dictionary<string, IEnumerable<string>> m_Directory;
        /// <summary>
        /// Shared by the history download and the upload wrappers, so throttling is per agent
        /// rather than per transfer.
        /// </summary>
        private DateTime m_lastReportedProgressTime;
        #endregion members

        #region Public Properties
        public T MountPoint
        {
            get { return m_mountPoint; }
        }
        #endregion

        #region Constructor

        /// <summary>A constructor</summary>
        /// <param name="mountPoint">The associated mount point</param>
        /// <param name="ioLink">The IOLink connection class for this device agent.</param>
        /// <exception cref="ArgumentNullException">
        /// If parameters are <c>null</c>.
        /// </exception>
        protected AbstractRenbeDexDeviceAgent(T mountPoint, RenbeDexIOLink ioLink)
        {
            if (mountPoint == null)
            {
                throw new ArgumentNullException("mountPoint");
            }
            if (ioLink == null)
            {
                throw new ArgumentNullException("ioLink");
            }

            m_mountPoint = mountPoint;
            m_ioLink = ioLink;
            m_Directory = new Dictionary<string, IEnumerable<string>>();

            // The cache folder is per unit, so two devices never share downloaded history.
            var unitId = ioLink.UnitId.ToString();
            // Example: with a temp path of C:\Temp and unit 3871 the cache is
            // C:\Temp\Dorleren\Express\3871.
            m_deviceCachePath = Path.Combine(Path.GetTempPath(), "Dorleren", "Express", unitId);
            // CreateDirectory does nothing if the folder already exists, so earlier cached files
            // stay until the next history download.
            Directory.CreateDirectory(m_deviceCachePath);
        }

        #endregion

        #region Implementation of IDeviceAgent

        /// <summary>
        /// Dispose of any resources that this agent uses.
        /// </summary>
        public void Dispose()
        {
            // do nothing for now.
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
            switch (storageLocation)
            {
                case DataTypes.StorageLocation.Internal:
                    return EnumerateInternal(path, recursive, progress);
                case DataTypes.StorageLocation.Sd:
                    return EnumerateSD(path, recursive);
                case DataTypes.StorageLocation.Media:
                    return new List<string>();
            }

            // Reached only for a StorageLocation value without a case above; callers then get
            // null, not an empty list.
            return null;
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
            // path and recursive are ignored; every call downloads the whole history again.
            return EnumerateInternal(progress);
        }

        /// <summary>
        /// Downloads the fitness history from the device into the local cache and returns the paths of the activities.
        /// </summary>
        /// <param name="progress">A progress delegate for tracking progress.</param>
        /// <returns>The paths of the activities relative to the cache.</returns>
        public IEnumerable<string> EnumerateInternal(ProgressDelegate progress)
        {
            
            // The result ends in a separator, which suits the link call that takes a folder path.
            var directoryToEnum = RenbeDexPathCombine(m_deviceCachePath,HistoryPath);
            // delete exisiting activities
            if (Directory.Exists(directoryToEnum))
            {
                // Deleting first ensures the file list below holds only this download, not stale
                // activities from an earlier sync.
                Directory.Delete(directoryToEnum, true); //Delete directory and files.
            }
            Directory.CreateDirectory(directoryToEnum);

            // Save the current time in order to throttle progress.
            m_lastReportedProgressTime = DateTime.Now;
            var wrapperDelegate =
                new global::RenbeDex.ProgressDelegate((sent, total) =>
                {
                    // Example: callbacks at 100 ms and 300 ms after the start; only the 300 ms one
                    // is forwarded and it resets the timer. A total of zero would give an infinite
                    // or NaN percentage.
                    if (DateTime.Now.Subtract(m_lastReportedProgressTime).TotalMilliseconds > MaxProgressReportingRate)
                    {
                        m_lastReportedProgressTime = DateTime.Now;
                        // progress is called without a null check, so a null delegate throws on
                        // the first forwarded update.
                        progress(new TransferProgressPercentage((double)sent / total * 100));
                    }
                });

            try
            {
                m_ioLink.TransferFitnessHistory(directoryToEnum, wrapperDelegate);
            }
            catch (IoLinkAuthenticateRejectException exception)
            {
                Logger.Warn("Received Authenticate Reject Exception from TransferFitnessHistory", exception);
                // Rethrown as AuthIOException carrying the unit id so callers can tell an
                // authentication failure from other I/O errors.
                throw new AuthIOException("Received Authenticate Reject Exception from TransferFitnessHistory", this.m_ioLink.UnitId, exception);
            }

            var paths = new List<string>();
            var dInfo = new DirectoryInfo(directoryToEnum);

            // Get all the activities on the device.
            foreach (FileInfo file in dInfo.GetFiles())
            {
                // Paths are stored relative to the cache as "History\name", the form that
                // FileSizeInternal and ReadFileInternal combine back with the cache root.
                paths.Add(Path.Combine(HistoryPath, file.Name));
            }
                
            // FileExistsInternal reads this entry, so existence checks only work after a history
            // download.
            m_Directory[HistoryPath] = paths;
            return paths;
        }


        /// <summary>
        /// Enumerates the SD card from the specified path.
        /// </summary>
        /// <param name="path">The path to enumerate from.</param>
        /// <param name="recursive">If true, the enumeration will be recursive.</param>
        /// <returns>An empty enumeration, there is no SD card.</returns>
        public IEnumerable<string> EnumerateSD(string path, bool recursive)
        {
            return Enumerable.Empty<string>();
        }

        public IEnumerable<string> EnumerateDirectoriesAtStorageLocation(DataTypes.StorageLocation storageLocation, string path, bool recursive)
        {
            return Enumerable.Empty<string>();
        }

        public IEnumerable<string> EnumerateDirectoriesInternal(string path, bool recursive)
        {
            return Enumerable.Empty<string>();
        }

        public IEnumerable<string> EnumerateDirectoriesSD(string path, bool recursive)
        {
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Returns the total capacity of the device at the given storage location.
        /// </summary>
        /// <param name="storageLocation">The device storage location.</param>
        /// <returns>Total capacity in bytes of the specified location.</returns>
        public long TotalCapacityOfStorageLocation(DataTypes.StorageLocation storageLocation)
        {
            // Capacity and space queries report zero rather than throwing, because the device
            // exposes no storage figures.
            return 0;
        }

        /// <summary>
        /// Returns the total capacity, in bytes, of attached internal storage.
        /// </summary>
        /// <returns>Total internal storage bytes.</returns>
        public long TotalInternalCapacity()
        {
            return 0;
        }

        public long TotalSDCapacity()
        {
            return 0;
        }

        /// <summary>
        /// Returns the free space, in bytes, of attached storage.
        /// </summary>
        /// <param name="storageLocation">The device storage location.</param>
        /// <returns>Free space in bytes at the storage location.</returns>
        public long FreeSpaceAtStorageLocation(DataTypes.StorageLocation storageLocation)
        {
            return 0;
        }

        /// <summary>
        /// Returns the free space, in bytes, of attached storage.
        /// </summary>
        /// <returns>Free space in bytes.</returns>
        public long FreeInternalSpace()
        {
            return 0;
        }

        public long FreeSDSpace()
        {
            return 0;
        }

        /// <summary>
        /// Returns total media volume capacity in bytes.
        /// </summary>
        /// <returns>Total media volume capacity in bytes.</returns>
        public long TotalMediaCapacity()
        {
            return 0;
        }

        /// <summary>
        /// Returns free media volume space in bytes.
        /// </summary>
        /// <returns>Free media volume space in bytes.</returns>
        public long FreeMediaSpace()
        {
            return 0;
        }

        /// <summary>
        /// Returns the size of a file, in bytes, at the storage location given at the specified path.
        /// </summary>
        /// <param name="storageLocation">The root location to travel down.</param>
        /// <param name="path">Path of file to determine size for. It is relative to root location so we recursively travel down from root with path.</param>
        /// <returns>The size of the file in bytes at the storage location.</returns>
        public long FileSizeAtStorageLocation(DataTypes.StorageLocation storageLocation, string path)
        {
            switch (storageLocation)
            {
                case DataTypes.StorageLocation.Internal:
                    if (string.IsNullOrWhiteSpace(path))
                    {
                        // A blank path gets FileNotFoundException rather than ArgumentException,
                        // matching the missing-file case.
                        throw new FileNotFoundException(path);
                    }
                    // The path is resolved against the local cache, so sizes are those of the last
                    // download, not a live device query.
                    path = Path.Combine(this.m_deviceCachePath, path);
                    if (!File.Exists(path))
                    {
                        throw new FileNotFoundException(path);
                    }

                    var file = new FileInfo(path);
                    return file.Length;

                case DataTypes.StorageLocation.Sd:
                    throw new NotSupportedException("RenbeDex devices do not support SD.");

                case DataTypes.StorageLocation.Media:
                    throw new NotSupportedException("RenbeDex devices do not support Media.");
            }

            // Reached only for an unlisted StorageLocation value.
            return 0;
        }

        /// <summary>
        /// Returns the size of a file, in bytes, at the internal storage location given at the specified path.
        /// </summary>
        /// <param name="path">The path to the file.</param>
        /// <returns>File size in bytes at path.</returns>
        /// <exception cref="System.IO.FileNotFoundException">
        /// If parameter <paramref name="path"/> is not a valid file in this device.
        /// </exception>
        public long FileSizeInternal(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new FileNotFoundException(path);
            }
            path = Path.Combine(this.m_deviceCachePath, path);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(path);
            }

            var file = new FileInfo(path);
            return file.Length;
        }

        public long FileSizeSD(string path)
        {
            throw new NotSupportedException("RenbeDex devices do not support SD.");
        }

        /// <summary>
        /// Returns true if the file exists at the storage location given the specified path
        /// </summary>
        /// <param name="storageLocation">The root location to travel down.</param>
        /// <param name="path">Path of file to check for existence. It is relative to root location so we recursively travel down from root with path.</param>
        /// <returns>True if the file exists at the specified path.</returns>
        public bool FileExistsAtStorageLocation(DataTypes.StorageLocation storageLocation, string path)
        {
            return storageLocation == DataTypes.StorageLocation.Internal && FileExistsInternal(path);
        }

        public bool FileExistsInternal(string path)
        {
            // Returns false if EnumerateInternal has never run on this agent.
            IEnumerable<string> paths;
            if (!m_Directory.TryGetValue(HistoryPath, out paths))
            {
                return false;
            }
            // Exact, case-sensitive match against the stored "History\name" forms.
            return paths != null && paths.Any(x => x.Equals(path));
        }

        public bool FileExistsSD(string path)
        {
            return false;
        }

        /// <summary>
        /// Un-mount and re-mount the SD card.  This should flush it's internal cache.
        /// </summary>
        public void RefreshSD()
        {
            // Doesn't have an SD card.
        }

        /// <summary>
        /// Refresh media volume cache.
        /// </summary>
        public void RefreshMedia()
        {
            // Doesn't have a Media volume.
        }

        /// <summary>
        /// Returns true if the directory exists at the storage location given the specified path.
        /// </summary>
        /// <param name="storageLocation">The root location to travel down.</param>
        /// <param name="path">Path of directory to check for existence. It is relative to root location so we recursively travel down from root with path.</param>
        /// <returns>Always false.</returns>
        public bool DirectoryExistsAtStorageLocation(DataTypes.StorageLocation storageLocation, string path)
        {
            return false;
        }

        public bool DirectoryExistsInternal(string path)
        {
            return false;
        }

        public bool DirectoryExistsSD(string path)
        {
            return false;
        }
        public bool IsSDCardLocked()
        {
            return false;
        }
        /// <summary>
        /// Transfers the file to or from the device
        /// </summary>
        /// <param name="transferObject">the DataTransferObject or FileTransferObject to transfer</param>
        /// <param name="progressDelegate">a callback with the current progress</param>
        /// <returns>The device path of the transferred file.</returns>
        public string TransferFile(TransferObject transferObject, ProgressDelegate progressDelegate)
        {
            // TransferObject is normalized, it is valid from a file extension perspective.
            if (null == transferObject)
            {
                throw new ArgumentNullException("transferObject");
            }

            // Goes through the batch path so single transfers get the same validation and progress
            // handling.
            TransferFiles(new List<TransferObject> {transferObject}, progressDelegate);

            return transferObject.DevicePath;
        }


        /// <summary>
        /// Transfers a list of files to or from the device
        /// </summary>
        /// <param name="transferObjects">A list of DataTransferObject or FileTransferObject to transfer</param>
        /// <param name="progressDelegate">a callback with the current progress</param>
        public void TransferFiles(List<TransferObject> transferObjects, ProgressDelegate progressDelegate)
        {
            // TransferObject is normalized, it is valid from a file extension perspective.

            // validate the parameters
            if (null == transferObjects)
            {
                throw new ArgumentNullException("transferObjects");
            }

            // Progress totals are the summed source sizes, taken before any transfer starts.
            var progress = new ProgressTransporter(progressDelegate, transferObjects.Sum(x => x.GetSourceSize(this)));

            Logger.Info("TransferFilesToDevice: transferring {0} files", transferObjects.Count);

            // iterate over the file list and create transfers for each
            foreach (var transfer in transferObjects)
            {
                Logger.Info("TransferFilesToDevice: transferring to: {0}", transfer.DevicePath);
                
                // we currently only support transferring files that exist, so
                // transfer objects with data aren't supported.
                if (transfer.Type == TransferObject.SourceType.Data)
                {
                    // Raw content transfers are refused, so WriteWifiConfiguration, which builds a
                    // data transfer, always reaches this exception.
                    throw new NotSupportedException("TransferFilesToDevice: Dorleren Mode does not support writing raw data to the device");
                }

                // is this path to the device or from the device?
                if (transfer.Direction == TransferObject.TransferDirection.ToDevice)
                {
                    TransferFileToDevice(transfer, progress);
                }
                else
                {
                    // From-device transfers copy out of the local cache, so the file must have
                    // been downloaded by EnumerateInternal first.
                    string localPath = Path.Combine(m_deviceCachePath, transfer.DevicePath);

                    // File.Delete does nothing if the target is missing; it clears the way because
                    // File.Copy without overwrite fails on an existing file.
                    File.Delete(transfer.ComputerPath);
                    File.Copy(localPath, transfer.ComputerPath);
                }
                
                // update the cumulative
                progress.IncreaseCumulative(transfer.GetSourceSize(this));                        
            }
        }

        private void TransferFileToDevice(TransferObject obj, ProgressTransporter transporter)
        {
            // Save the current time in order to throttle progress.
            m_lastReportedProgressTime = DateTime.Now;
            var wrapperDelegate =
                new global::RenbeDex.ProgressDelegate((sent, total) =>
                {
                    if (DateTime.Now.Subtract(m_lastReportedProgressTime).TotalMilliseconds > MaxProgressReportingRate)
                    {
                        m_lastReportedProgressTime = DateTime.Now;
                        // One transfer at a time, our object should be clean.
                        transporter.NotifyPartialProgress(sent);
                    }
                });


            try
            {
                // Only the platform separator splits the path, so a device path written with '/'
                // leaves a single component and only matches if that whole string is a keyword.
                var pathComponents = obj.DevicePath.Split(Path.DirectorySeparatorChar);
                if (pathComponents[0].Contains(Firmware))
                {
                    // Convert.ToInt32 throws FormatException if the text after the prefix is not
                    // an integer.
                    var t = Convert.ToInt32(pathComponents[0].Replace(Firmware, string.Empty));
                    m_ioLink.InstallFirmware(obj.ComputerPath, t, wrapperDelegate);
                    // Each branch advances the cumulative count as well as TransferFiles does
                    // after returning, so a successful upload is counted twice.
                    transporter.IncreaseCumulative(obj.GetSourceSize(this));
                    return;
                }
              
                // get the top of the path and see if we have a way to transfer.
                var topFolderName = pathComponents[0];

                // Folder names are compared case-insensitively, so "workouts\x.fit" is accepted.
                if (topFolderName.Equals(WorkoutsPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    m_ioLink.TransferWorkout(obj.ComputerPath, wrapperDelegate);
                    transporter.IncreaseCumulative(obj.GetSourceSize(this));
                    return;
                }
                if (topFolderName.Equals(GoalsPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    m_ioLink.TransferGoals(obj.ComputerPath, wrapperDelegate);
                    transporter.IncreaseCumulative(obj.GetSourceSize(this));
                    return;
                }
                if (topFolderName.Equals(CoursesPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    m_ioLink.TransferCourse(obj.ComputerPath, wrapperDelegate);
                    transporter.IncreaseCumulative(obj.GetSourceSize(this));
                    return;
                }
                if (topFolderName.Equals(ProfilePath, StringComparison.InvariantCultureIgnoreCase))
                {
                    m_ioLink.TransferUserProfile(obj.ComputerPath, wrapperDelegate);
                    transporter.IncreaseCumulative(obj.GetSourceSize(this));
                    return;
                }
            }
            catch (global::RenbeDex.IoLinkTimeoutException)
            {
                // ANT-only mounts get a connection-failure type so callers can treat a lost
                // wireless link apart from a USB I/O error.
                if(MountPoint.MountType == MountType.RenbeDexAnt)
                    throw new AntConnectionFailedException("Ant Io Link Timeout");
                else
                    throw new IOException("Io Link Timeout");
            }
            // Reached when the top folder matches none of the known names.
            throw new ArgumentException(string.Format("TransferFilesToDevice: destination path is invalid: {0}", obj.DevicePath));
        }

        /// <summary>
        /// Deletes the file at the storage location given at the path
        /// </summary>
        /// <param name="storageLocation">The root location to travel down.</param>
        /// <param name="path">Path of file to delete. It is relative to root location so we recursively travel down from root with path to get to file.</param>
        public void DeleteFileAtStorageLocation(DataTypes.StorageLocation storageLocation, string path)
        {
            if (storageLocation == DataTypes.StorageLocation.Internal)
            {
                DeleteFileInternal(path);
            }
        }

        /// <summary>
        /// Deletes the file at the storage location given at the path
        /// </summary>
        /// <param name="path">Path of file to delete starting from internal root directory.</param>
        public void DeleteFileInternal(string path)
        {
            // Any path containing "History" clears the device's whole fitness history, not just
            // the named file.
            if (path.Contains(HistoryPath))
            {
                // Delete device
                Logger.Trace("Deleting file {0}.", path);
                m_ioLink.DeleteFitnessHistory();
                return;
            }
            // Deleting anything else on Internal throws, while other storage locations are
            // silently ignored.
            throw new ArgumentException("DeleteFileInternal: only activity file deletion is supported for RenbeDex" );
        }

        public void DeleteFileSD(string path)
        {
            // Does not have SD card. Do nothing.
        }

        /// <summary>
        /// Deletes the file at the media volume
        /// </summary>
        /// <param name="path">The relative path from the media volume root of the file to delete</param>
        public void DeleteFileMedia(string path)
        {
            // Does not have Media. Do nothing.
        }

        public void DeleteDirectoryAtStorageLocation(DataTypes.StorageLocation storageLocation, string path)
        {
            // Does not support folder deletion at the time of writing. Do nothing.
        }

        public void DeleteDirectoryInternal(string path)
        {
            // Does not support folder deletion at the time of writing. Do nothing.
        }

        public void DeleteDirectorySD(string path)
        {
            // Does not have an SD Card. Do nothing.
        }
        /// <summary>
        /// Deletes the directory at the media volume
        /// </summary>
        /// <param name="path">The relative path from the media volume root of the directory to delete</param>
        public void DeleteDirectoryMedia(string path)
        {
            // Does not have Media. Do nothing.
        }

        /// <summary>
        /// Ask if we can restart
        /// </summary>
        /// <returns>Always false.</returns>
        public bool CanRestartDevice()
        {
            // Never reboot for GM, it may be a user device.
            return false;
        }

        /// <summary>
        /// Restart the device.
        /// </summary>
        public void RestartDevice()
        {
            throw new NotSupportedException("Can't programmatically restart RenbeDex devices");
        }

        /// <summary>
        /// Reads the file from internal path
        /// </summary>
        /// <param name="path">path of file to read relative to internal root</param>
        /// <param name="progressDelegate">progress delegate for updating progress as we read file</param>
        /// <returns>read in file stream</returns>
        public Stream ReadFileInternal(string path, ProgressDelegate progressDelegate)
        {
            // Reads come from the local cache; the file is opened read-only and the caller must
            // dispose of the stream.
            path = Path.Combine(this.m_deviceCachePath, path);
            return new FileStream(path, FileMode.Open, FileAccess.Read);
        }

        public Stream ReadFileSD(string path)
        {
            // Stream.Null reads as empty, so callers get no data instead of an exception.
            return Stream.Null;
        }

        public IOFileAttributes GetFileAttributesAtStorageLocation(Device.DataTypes.StorageLocation storageLocation, string path)
        {
            // Currently "FileInfo" does not yield the correct StorageLocation. 
            // The workaround for now is to force it it generate the correct StorageLocation (Internal).
            return storageLocation == DataTypes.StorageLocation.Internal ? GetFileAttributesInternal(path) : IOFileAttributes.ForNonexistentFile(path);
        }

        public IOFileAttributes GetFileAttributesInternal(string path)
        {
            // A path ending in a separator has no file name and is reported as nonexistent.
            var fileName = Path.GetFileName(path);
            if (string.IsNullOrWhiteSpace(fileName))
                return IOFileAttributes.ForNonexistentFile(path);
            try
            {
                var file = new FileInfo(Path.Combine(m_deviceCachePath, path));
                // Replace removes every occurrence of the extension text, not only the trailing
                // one.
                fileName = fileName.Replace(Path.GetExtension(path), "");
                DateTime createdTime;
                // Example: "2016-03-04-091500.fit" gives 2016-03-04 09:15:00 UTC. Names that do
                // not match fall back to the local creation time.
                if (!(DateTime.TryParseExact(fileName, "yyyy-MM-dd-HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out createdTime)))
                {//file name is not a valid datetime, use the creation time.
                    // For a missing file, CreationTime does not throw; FileInfo returns a fixed
                    // placeholder date instead.
                    createdTime = file.CreationTime;
                }
                var attr = new IOFileAttributes(
                    file.Exists, path,
                    createdTime,
                    file.Length,
                    false, 0, 0, 0
                    );
                return attr;

            }
            catch (Exception e)
            {
                Logger.Warn("Exception getting file attributes for file {0}. Exception: {1}", path, e.ToString());
                return IOFileAttributes.ForNonexistentFile(path);
            }
        }

        public IOFileAttributes GetFileAttributesSD(string path)
        {
            // We do not support SD cards.
            return IOFileAttributes.ForNonexistentFile(path);
        }

        public IOFileAttributes GetFileAttributesMedia(string path)
        {
            // We do not support Media.
            return IOFileAttributes.ForNonexistentFile(path);
        }

        #endregion


        #region Supported Requests

        /// <summary>
        /// Identifies if the device supports remounting an internal volume of the given MountType
        /// </summary>
        /// <param name="mountType">The mount type to check</param>
        /// <returns>True if remounting is supported for the given mountType, else false</returns>
        public abstract bool SupportsRemount(MountType mountType);

        /// <summary>
        /// Requests that the device remount an internal volume of the given MountType
        /// </summary>
        /// <param name="mountType">The mount type to remount</param>
        public abstract void RemountDevice(MountType mountType);

        /// <summary>
        /// This call identifies if the device will support setting the device time remotely.
        /// </summary>
        /// <returns>True if the device supports a remote set command</returns>
        public abstract bool SupportsSetTime();

        /// <summary>
        /// This call identifies if the device will support setting the current local time remotely.
        /// </summary>
        /// <returns>True if the device supports a remote local time set command</returns>
        public abstract bool SupportsSetLocalTime();

        /// <summary>
        /// Sets the time (UTC) on the device.
        /// </summary>
        public abstract void SetTime(DateTime time);

        /// <summary>
        /// Sets the device clock to the current local time handling all timezone and dst adjustment.
        /// </summary>
        public abstract void SetLocalTime();

        /// <summary>
        /// Some devices currently require authentication. This method lets the caller
        /// discover if the device requires authentication.
        /// </summary>
        /// <returns>True if authentication is required, false otherwise.</returns>
        public abstract bool NeedsAuthentication();

        /// <summary>
        /// Authenticates client to device.
        /// </summary>
        /// <param name="clientName">
        /// The name of the application the user is authenticating
        /// </param>
        /// <returns>True if Authentication is successful, false if user cancelled.</returns>
        public abstract bool Authenticate(string clientName);

        #endregion

        #region Wifi

        /// <summary>
        /// Reads a wifi configuration file
        /// </summary>
        /// <param name="path">Path to wifi config file relative to internal root</param>
        /// <returns>The read in wifi configuration file as a stream</returns>
        public Stream ReadWifiConfiguration(string path)
        {
            // this function will just call read on internal device
            // since our data transfers are just files for GM.
            return ReadFileInternal(path, null);
        }

        /// <summary>
        /// Validates a wifi config file
        /// </summary>
        /// <param name="path">Path to wifi config file relative to internal root</param>
        /// <returns>The results of the validation as a stream</returns>
        public Stream ValidateWifiConfiguration(string path)
        {
            // this function does nothing on GM, since we cannot validate wifi packages
            throw new NotSupportedException("Dorleren Mode devices do not support Wifi validation.");
        }

        /// <summary>
        /// Writes a wifi configuration to the device
        /// </summary>
        /// <param name="protoData">The wifi configuration protobufs data</param>
        /// <param name="path">PRelative path to file to write from internal root</param>
        public void WriteWifiConfiguration(byte[] protoData, string path)
        {
            // this just transfers the file over to the device like normal!
            var transferObject = TransferObject.CreateDataTransferObject(protoData, path, DataTypes.StorageLocation.Internal);
            // TransferFiles throws NotSupportedException for data transfers, so this call never
            // completes a write.
            TransferFile(transferObject, null);
        }
        #endregion

        #region Build, Test, and Restore Devices

        /// <summary>
        /// Identifies if the device supports reverting to factory reset
        /// </summary>
        /// <returns>True if factory resetting is supported, else false</returns>
        public bool CanFactoryReset()
        {
            return false;
        }

        /// <summary>
        /// Requests that the device revert to factory reset 
        /// Only used for build test and factory reset scenarios
        /// <remarks>NO RETAIL USE</remarks>
        /// </summary>
        public void FactoryReset()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Media

        /// <summary>
        /// Returns lists of supported media content types
        /// </summary>
        /// <returns>Empty lists, media is not supported.</returns>
        public DeviceMediaContentTypes GetMediaTypes()
        {
            return new DeviceMediaContentTypes(Enumerable.Empty<string>(), Enumerable.Empty<string>());
        }

        #endregion

        #region Eject

        /// <summary>
        /// Ejecting is not supported.
        /// </summary>
        /// <returns>False telling the caller that we cannot eject</returns>
        public Task<bool> EjectAsync()
        {
            return Task.FromResult(false);
        }
        #endregion

        #region Private Methods

        private string RenbeDexPathCombine(string path1, string path2)
        {
            // A trailing separator is appended to every combination, so results always denote
            // folders.
            return Path.Combine(path1, path2) + Path.DirectorySeparatorChar;
        }

        private string RenbeDexPathCombine(string path1, string path2, string path3)
        {
            return Path.Combine(path1, path2, path3) + Path.DirectorySeparatorChar;
        }

        private string RenbeDexPathCombine(string path1, string path2, string path3, string path4)
        {
            return Path.Combine(path1, path2, path3, path4) + Path.DirectorySeparatorChar;
        }

        private string RenbeDexPathCombine(string[] paths)
        {
            return Path.Combine(paths) + Path.DirectorySeparatorChar;
        }
        #endregion
    }
}
