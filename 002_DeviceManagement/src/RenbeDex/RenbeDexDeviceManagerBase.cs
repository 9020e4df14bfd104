/*
 * Connects the generic device-manager interface to a native library through one link handle, which
 * a subclass opens and which is created lazily on first use. Reads work on a per-unit temp folder:
 * EnumerateFilesAsync empties it and downloads the whole fitness history into it, and the
 * file-query and open methods resolve their paths against that folder, so files have to be listed
 * before they can be read. Writes are buffered in a temp file and sent to the unit only when the
 * returned stream is disposed, with the first path segment choosing the native transfer call.
 * Capability queries check the protocol flags before asking for limits, and disposal releases the
 * link only if it was ever opened.
 */
using Microsoft.Win32.SafeHandles;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using DeviceXmlUtil;
using DeviceManagement.Fit;

namespace DeviceManagement.RenbeDex;

internal abstract class RenbeDexDeviceManagerBase : IDeviceManager, IRenbeDexDeviceManager, IDisposable
{
    /// <summary>
    /// Serves as the temp subfolder name for downloaded history and as the prefix of every path
    /// EnumerateFilesAsync returns; DeleteAsync accepts only paths that contain it.
    /// </summary>
    private const string HistoryPath = "History";
    /// <summary>
    /// Passed into InvalidStorageLocationException when a non-internal location is requested.
    /// </summary>
    protected readonly Device Device;
    /// <summary>
    /// Filled on first use of Link by calling the subclass's GetIoLinkHandle; Dispose checks
    /// IsValueCreated so that an unused link is not opened just to be closed.
    /// </summary>
    private readonly Lazy<IoLinkHandle> _lazyLink;
    /// <summary>
    /// Computed once, on first use, and it needs the link because the folder name includes the unit
    /// id.
    /// </summary>
    private readonly Lazy<string> _lazyDeviceTmpPath;

    /// <summary>
    /// Status that the managed SendPacketCallback hands back to the native library; it is
    /// uint-backed and numbered from 0 for Ok in declared order.
    /// </summary>
    protected enum SendPacketResponseCode : uint
    {
        Ok,
        AntTimeout,
        AntAuthenticateReject,
        Retry,
        Failed
    }

    /// <summary>
    /// Subclasses open their transport-specific link here, for example with CreateUsbLink or
    /// CreateAntLink; it is reached only through _lazyLink.
    /// </summary>
    protected abstract IoLinkHandle GetIoLinkHandle();
    /// <summary>
    /// Cdecl callback type for native progress reports; every call site in this class passes an
    /// empty lambda, so progress is not reported upward.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void ProgressDelegate(long complete, long total);

    #region LegacyIO API
    private const string LegacyIo = "legacyio";

    [DllImport(LegacyIo, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    private static extern void ConfigureLegacyIoMetaData(string appName, string version);

    [DllImport(LegacyIo, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    protected static extern IoLinkHandle CreateUsbLink(string path);

    [DllImport(LegacyIo, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    protected static extern IoLinkHandle CreateAntLink(uint unitId, SendPacketCallback callback);

    [DllImport(LegacyIo, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    private static extern void DestroyLink(nint link);

    /// <summary>
    /// Given a directory, which it fills with history files; EnumerateFilesAsync lists that
    /// directory afterwards.
    /// </summary>
    [DllImport(LegacyIo, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    private static extern bool TransferFitnessHistory(IoLinkHandle link, string path, ProgressDelegate progress);

    [DllImport(LegacyIo, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    private static extern bool DeleteFitnessHistory(IoLinkHandle link);

    [DllImport(LegacyIo, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    private static extern bool TransferWorkout(IoLinkHandle link, string path, ProgressDelegate progress);

    [DllImport(LegacyIo, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    private static extern bool TransferCourse(IoLinkHandle link, string path, ProgressDelegate progress);

    [DllImport(LegacyIo, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    private static extern bool TransferGoals(IoLinkHandle link, string path, ProgressDelegate progress);

    [DllImport(LegacyIo, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    private static extern bool TransferUserProfile(IoLinkHandle link, string path, ProgressDelegate progress);

    /// <summary>
    /// Sends a command by numeric id with a payload of the given length; Remount and SetLocalTime
    /// use it.
    /// </summary>
    [DllImport(LegacyIo, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    private static extern bool SendIopCommand(IoLinkHandle link, ushort commandId, uint length, byte[] packet);

    /// <summary>
    /// The region comes from the FIRMWARE_ path segment in OpenWriteAsync, and fileSize is the
    /// on-disk length of the temp file.
    /// </summary>
    [DllImport(LegacyIo, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    private static extern bool InstallFirmware(IoLinkHandle link, string path, uint fileSize, ushort region, ProgressDelegate progress);

    [DllImport(LegacyIo, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    private static extern bool GetProtocols(IoLinkHandle link, out Protocols protocols);

    [DllImport(LegacyIo, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    private static extern bool GetWorkoutLimits(IoLinkHandle link, out uint maxWorkouts, out uint maxUnscheduledWorkouts, out uint maxOccurrences);

    [DllImport(LegacyIo, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    private static extern bool GetCourseLimits(IoLinkHandle link, out uint maxCourses, out uint maxCourseLaps, out uint maxCoursePoints, out uint maxCourseTrackpoints);

    [DllImport(LegacyIo, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    private static extern bool GetDeviceInfo(IoLinkHandle link, out DeviceInfo deviceInfo);

    /// <summary>
    /// GetMemoryRegions calls this twice, first with a zero pointer to learn the count and then
    /// with a buffer sized for that many entries.
    /// </summary>
    [DllImport(LegacyIo, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
    private static extern bool GetProductInventory(IoLinkHandle link, out uint size, nint productInventory);

    /// <summary>
    /// Runs once, before the type is first used, so the native library gets the entry assembly's
    /// name and version before any link exists.
    /// </summary>
    static RenbeDexDeviceManagerBase()
    {
        var name = Assembly.GetEntryAssembly().GetName();
        var appName = name.Name;
        var version = name.Version.ToString();

        ConfigureLegacyIoMetaData(appName, version);
    }

    /// <summary>
    /// Passed to CreateAntLink; the native side hands over a packet buffer and size and expects a
    /// status plus a response buffer and size through the out parameters.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    protected delegate SendPacketResponseCode SendPacketCallback(nint packet, uint packetSize, nint queue, out uint responseSize, out nint response);

    /// <summary>
    /// Only stores state; no native call happens until Link or DeviceTmpPath is first read.
    /// </summary>
    protected RenbeDexDeviceManagerBase(Device device)
    {
        Device = device;

        _lazyLink = new Lazy<IoLinkHandle>(() => GetIoLinkHandle());
        // One folder per app and unit, e.g. app "Sync" and unit 3912345678 give
        // <temp>/Dorleren/Sync/3912345678, so two watches never share downloaded history.
        _lazyDeviceTmpPath = new Lazy<string>(() => {
            // Reading the unit id opens the link if it is not open yet.
            GetDeviceInfo(Link, out var deviceInfo);
            var name = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
            var tempPath = Path.Combine(Path.GetTempPath(), "Dorleren", name, deviceInfo.UnitId.ToString());
            // CreateDirectory does nothing when the folder already exists, so a folder left from
            // an earlier run is reused.
            _ = Directory.CreateDirectory(tempPath);

            return tempPath;
        });
    }
    #endregion

    #region IRenbeDexDeviceManager

    /// <summary>
    /// Queries the unit on every read with no caching, so code that tests several flags makes one
    /// native call per test.
    /// </summary>
    public Protocols SupportedProtocols
    {
        get
        {
            _ = GetProtocols(Link, out var protocols);
            return protocols;
        }
    }

    /// <summary>
    /// The &amp;&amp; short-circuits, so command 1071 with a one-byte zero payload is sent only
    /// when SupportsRemount is set; otherwise the result is false.
    /// </summary>
    public bool Remount() => SupportedProtocols.HasFlag(Protocols.SupportsRemount) && SendIopCommand(Link, 1071, 1, new byte[1]);

    /// <summary>
    /// Builds a little-endian payload and sends it as command 6724: a uint of seconds from
    /// GetDorlerenTime, an int local offset in seconds, then either a 1 byte and the three DST
    /// fields or 10 zero bytes.
    /// </summary>
    public void SetLocalTime()
    {
        // Use UTC time
        var utcNow = DateTime.UtcNow;

        // Get the current DST info
        var dstInfo = DstInfo.GetDaylightSavingsAdjustment();

        // Get Dorleren time
        var dorlerenSeconds = utcNow.GetDorlerenTime();
        // Convert.ToUInt32(double) rounds to the nearest integer and throws OverflowException for
        // negative values or values above uint.MaxValue.
        var utcTotalSeconds = Convert.ToUInt32(dorlerenSeconds.TotalSeconds);

        // Get the local GMT offset.  If DST is in effect, the
        // system software takes care of accounting for that in
        // its GetUtcOffset function.
        var gmtOffset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now);
        // The offset is signed and written as four bytes; for example, UTC-5 gives -18000.
        var localTotalSeconds = Convert.ToInt32(gmtOffset.TotalSeconds);

        // Build the packet payload
        byte[] payload;
        using (var memoryStream = new MemoryStream())
        {
            using (var writer = new BinaryWriter(memoryStream))
            {
                writer.Write(utcTotalSeconds);
                writer.Write(localTotalSeconds);
                // In the padded case the first zero byte sits where the 1 flag would be.
                if (dstInfo != null) {
                    writer.Write((byte)1);
                    writer.Write(dstInfo.Adjustment);
                    writer.Write(dstInfo.StartTime);
                    writer.Write(dstInfo.EndTime);
                } else {
                    // Pad the packet incase the unit expects the full size of the struct
                    writer.Write(new byte[10]);
                }

                payload = memoryStream.ToArray();
            }
        }

        // The native result is discarded, and SetLocalTime returns nothing to report it.
        _ = SendIopCommand(Link, 6724, (uint)payload.Length, payload);
    }

    /// <summary>
    /// Returns null when the unit supports neither workout transfer nor workout send; otherwise it
    /// returns the three native limits in out-parameter order, and SupportedProtocols may be
    /// queried twice.
    /// </summary>
    public WorkoutLimits GetWorkoutLimits()
    {
        if (SupportedProtocols.HasFlag(Protocols.SupportsWorkoutTransfer) ||
            SupportedProtocols.HasFlag(Protocols.SupportsWorkoutSend))
        {
            _ = GetWorkoutLimits(Link, out var maxActiveWorkouts, out var maxUnscheduledWorkouts, out var maxOccurrences);
            return new WorkoutLimits(maxActiveWorkouts, maxUnscheduledWorkouts, maxOccurrences);
        }

        return null;
    }


    /// <summary>
    /// Uses the same gate as GetWorkoutLimits with the course flags; the fourth native value, named
    /// waypoints here, fills MaxCourseTrackpoints.
    /// </summary>
    public CourseLimits GetCourseLimits()
    {
        if (SupportedProtocols.HasFlag(Protocols.SupportsFitnessCourseTransfer) ||
            SupportedProtocols.HasFlag(Protocols.SupportsFitnessCourseSend))
        {
            _ = GetCourseLimits(Link, out var maxCourses, out var maxCourseLaps, out var maxCoursePoints, out var maxCourseWaypoints);
            return new CourseLimits(maxCourses, maxCourseLaps, maxCoursePoints, maxCourseWaypoints);
        }

        return null;
    }


    /// <summary>
    /// With zero regions the loop is skipped and an empty array is returned; if MemoryRegion
    /// marshals to 12 bytes, three regions need 36 bytes and are read at offsets 0, 12 and 24.
    /// </summary>
    public MemoryRegion[] GetMemoryRegions()
    {
        // Starts at zero so that the first native call returns only the count, and so that
        // FreeHGlobal, which ignores a zero pointer, is harmless if allocation never happens.
        var ptr = IntPtr.Zero;
        try
        {
            // Get number of regions
            GetProductInventory(Link, out var numRegions, ptr);

            // Allocate the regions buffer
            var structSize = Marshal.SizeOf(typeof(MemoryRegion));
            ptr = Marshal.AllocHGlobal((int)(numRegions * (uint)structSize));
            _ = GetProductInventory(Link, out _, ptr);

            // Marshal into MemoryRegion array
            var memoryRegions = new MemoryRegion[(int)numRegions];
            for (var i = 0; i < numRegions; i++)
            {
                // Entries are packed back to back, with entry i at i * structSize bytes from the
                // start.
                memoryRegions[i] = Marshal.PtrToStructure<MemoryRegion>(ptr + (i * structSize));
            }

            return memoryRegions;
        }
        finally
        {
            // Runs on every path, including exceptions; PtrToStructure has already copied each
            // struct out, so the returned array stays valid after the buffer is freed.
            Marshal.FreeHGlobal(ptr);
        }
    }

    #endregion

    #region IDeviceManager
    /// <summary>
    /// The SafeHandle destroys the native link once, whether through Dispose or finalization;
    /// because zero and -1 count as invalid, ReleaseHandle is skipped when a create call returns
    /// either value.
    /// </summary>
    protected class IoLinkHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// The interop marshaller needs this parameterless constructor to build the handle when a
        /// DllImport returns IoLinkHandle; true means the handle owns the link.
        /// </summary>
        public IoLinkHandle() : base(true)
        {
        }

        protected override bool ReleaseHandle()
        {
            DestroyLink(handle);
            return true;
        }
    }

    /// <summary>
    /// The first access runs GetIoLinkHandle, and every later access reuses that same handle.
    /// </summary>
    private IoLinkHandle Link => _lazyLink.Value;
    private string DeviceTmpPath => _lazyDeviceTmpPath.Value;

    public Task<IDeviceFitInfo> GetDeviceFitInfoAsync() => Task.FromResult<IDeviceFitInfo>(null);

    /// <summary>
    /// Accepts only internal-storage paths that contain History, and then deletes the unit's whole
    /// fitness history, not just the named file.
    /// </summary>
    public Task DeleteAsync(string path, StorageLocation storageLocation)
    {
        if (storageLocation != StorageLocation.Internal || !path.Contains(HistoryPath))
        {
            throw new ArgumentException("Only activity file deletion is supported for RenbeDex");
        }

        _ = DeleteFitnessHistory(Link);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Reports no directories at all, matching EnumerateDirectoriesAsync below.
    /// </summary>
    public Task<bool> DirectoryExistsAsync(string path, StorageLocation storageLocation = StorageLocation.Internal) => Task.FromResult(false);

    public Task<IEnumerable<string>> EnumerateDirectoriesAsync(string path, bool recursive, StorageLocation storageLocation = StorageLocation.Internal) => Task.FromResult(Enumerable.Empty<string>());

    /// <summary>
    /// Ignores path and recursive; each call wipes the local History folder and downloads the full
    /// history again, returning names such as History/x.fit that the read methods combine with
    /// DeviceTmpPath.
    /// </summary>
    public async Task<IEnumerable<string>> EnumerateFilesAsync(string path, bool recursive, StorageLocation storageLocation)
    {
        if (storageLocation != StorageLocation.Internal)
        {
            throw new InvalidStorageLocationException(Device, storageLocation);
        }

        // Clear the history tmp directory
        path = Path.Combine(DeviceTmpPath, HistoryPath);
        // Deleting first keeps files from an earlier download out of this listing.
        if(Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }

        // Ensure the history directory exists
        _ = Directory.CreateDirectory(path);

        // The blocking native transfer runs on a thread-pool thread; its bool result is not
        // checked, so the listing is whatever files the folder holds afterwards.
        await Task.Run(() => TransferFitnessHistory(Link, path, static (complete, total) => { }));

        // EnumerateFiles and Select are both lazy, so the folder is read only when the caller
        // iterates, and a later call that clears it changes what an unread result yields.
        return Directory.EnumerateFiles(path).Select(p => Path.Combine(HistoryPath, Path.GetFileName(p)));
    }

    /// <summary>
    /// Returns false for non-internal locations instead of throwing, unlike the size and open
    /// methods.
    /// </summary>
    public Task<bool> FileExistsAsync(string path, StorageLocation storageLocation)
    {
        if (storageLocation != StorageLocation.Internal)
        {
            return Task.FromResult(false);
        }

        // The path received is relative to DeviceTmpPath
        path = Path.Combine(DeviceTmpPath, path);

        return Task.FromResult(File.Exists(path));
    }

    public Task<ulong> GetCapacityAsync(StorageLocation storageLocation = StorageLocation.Internal) => Task.FromResult<ulong>(0);

    /// <summary>
    /// The size comes from the downloaded copy; FileInfo.Length throws if that file is not there,
    /// for example before EnumerateFilesAsync has run.
    /// </summary>
    public Task<ulong> GetFileSizeAsync(string path, StorageLocation storageLocation)
    {
        if (storageLocation != StorageLocation.Internal)
        {
            throw new InvalidStorageLocationException(Device, storageLocation);
        }

        // The path received is relative to DeviceTmpPath
        path = Path.Combine(DeviceTmpPath, path);

        // Get file info
        var finfo = new FileInfo(path);

        return Task.FromResult((ulong)finfo.Length);
    }

    public Task<ulong> GetFreeSpaceAsync(StorageLocation storageLocation = StorageLocation.Internal) => Task.FromResult<ulong>(0);

    /// <summary>
    /// Makes its native queries synchronously and in argument order: device info, workout limits,
    /// course limits, protocols and then memory regions.
    /// </summary>
    public Task<XmlDevice> GetXmlDeviceAsync()
    {
        _ = GetDeviceInfo(Link, out var deviceInfo);
        return Task.FromResult(RenbeDexDeviceReader.GetXmlDevice(
            deviceInfo,
            false,
            GetWorkoutLimits(),
            GetCourseLimits(),
            SupportedProtocols,
            GetMemoryRegions()));
    }

    /// <summary>
    /// The caller owns the returned FileStream and must dispose it.
    /// </summary>
    public Task<Stream> OpenReadAsync(string path, StorageLocation storageLocation)
    {
        if (storageLocation != StorageLocation.Internal)
        {
            throw new InvalidStorageLocationException(Device, storageLocation);
        }

        // The path received is relative to DeviceTmpPath
        path = Path.Combine(DeviceTmpPath, path);

        return Task.FromResult<Stream>(File.OpenRead(path));
    }

    /// <summary>
    /// Ignores storageLocation; the caller writes into a fresh temp file, and the transfer to the
    /// unit runs when the stream is disposed, so a transfer failure is thrown from Dispose rather
    /// than from this method.
    /// </summary>
    public Task<Stream> OpenWriteAsync(string path, ulong size, StorageLocation storageLocation)
    {
        // GetTempFileName already creates an empty file, which OpenOrCreate then opens.
        var tmpFile = Path.GetTempFileName();
        var stream = new DisposeNotifyStream(tmpFile, FileMode.OpenOrCreate, FileAccess.Write);
        // Only the platform separator splits the path, and the first segment alone selects the
        // destination.
        var pathParts = path.Split(Path.DirectorySeparatorChar);

        // Declared before it is assigned so that the lambda can unsubscribe itself, which keeps
        // the transfer to one run even if Dispose is called again.
        Action onDisposed = null;
        onDisposed = () => {
            bool isSuccess;
            stream.Disposed -= onDisposed;
            // This match is case-sensitive and can occur anywhere in the first segment; the
            // remainder must parse as a UInt16, so FIRMWARE_12 gives region 12 and anything else
            // makes Convert throw.
            if (pathParts[0].Contains("FIRMWARE_"))
            {
                var region = Convert.ToUInt16(pathParts[0].Replace("FIRMWARE_", string.Empty));
                // The length is read from disk after the stream has closed, so it reflects the
                // bytes actually written rather than the size argument.
                isSuccess = InstallFirmware(Link, tmpFile, (uint)new FileInfo(tmpFile).Length, region, static (value, total) => { });
            }
            else if (pathParts[0].Equals("Workouts", StringComparison.InvariantCultureIgnoreCase))
            {
                isSuccess = TransferWorkout(Link, tmpFile, static (value, total) => { });
            }
            else if (pathParts[0].Equals("Goals", StringComparison.InvariantCultureIgnoreCase))
            {
                isSuccess = TransferGoals(Link, tmpFile, static (value, total) => { });
            }
            else if (pathParts[0].Equals("Courses", StringComparison.InvariantCultureIgnoreCase))
            {
                isSuccess = TransferCourse(Link, tmpFile, static (value, total) => { });
            }
            else if (pathParts[0].Equals("Profile", StringComparison.InvariantCultureIgnoreCase))
            {
                isSuccess = TransferUserProfile(Link, tmpFile, static (value, total) => { });
            }
            else
            {
                // An unknown first segment throws from the stream's Dispose, after the data is
                // already in the temp file.
                throw new ArgumentException($"TransferFilesToDevice: destination path is invalid: {path}");
            }

            if(!isSuccess)
            {
                throw new RenbeDexFileTransferException($"Failed to write {size} byte file to {path}");
            }
        };
        stream.Disposed += onDisposed;

        return Task.FromResult<Stream>(stream);
    }

    /// <summary>
    /// Throws on every call; this class sets the unit's clock through SetLocalTime.
    /// </summary>
    public Task SetTimeAsync() => throw new NotImplementedException();

    /// <summary>
    /// Only internal storage exists here.
    /// </summary>
    public Task<bool> StorageLocationExistsAsync(StorageLocation storageLocation) => Task.FromResult(storageLocation == StorageLocation.Internal);

    /// <summary>
    /// The creation time is parsed from the file name when it matches yyyy-MM-dd-HHmmss; otherwise
    /// the local copy's creation time is used. Any exception, such as a missing file, falls back to
    /// a name-only result.
    /// </summary>
    public Task<DeviceFileInfo> GetFileInfo(string path, StorageLocation storageLocation)
    {
        var fileName = Path.GetFileName(path);

        if (storageLocation != StorageLocation.Internal)
        {
            return Task.FromResult(new DeviceFileInfo(fileName));
        }

        try
        {
            // The path received is relative to DeviceTmpPath
            path = Path.Combine(DeviceTmpPath, path);

            // Get file info
            var finfo = new FileInfo(path);

            // AssumeUniversal without AdjustToUniversal treats the name as UTC and returns that
            // moment as a local-time DateTime.
            var success = DateTime.TryParseExact(Path.GetFileNameWithoutExtension(fileName), "yyyy-MM-dd-HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var createTime);

            if (!success)
            {
                createTime = finfo.CreationTime;
            }

            return Task.FromResult(new DeviceFileInfo(fileName, createTime, finfo.Length));
        }
        catch
        {
            return Task.FromResult(new DeviceFileInfo(fileName));
        }
    }

    /// <summary>
    /// Never reports write protection.
    /// </summary>
    public Task<bool> IsStorageLocationWriteProtectedAsync(StorageLocation storageLocation) => Task.FromResult(false);
    #endregion

    /// <summary>
    /// Releases the link only if it was opened; reading Value unconditionally would open a link
    /// just to close it. A second call is harmless because SafeHandle.Dispose tolerates repeats.
    /// </summary>
    public virtual void Dispose()
    {
        if (_lazyLink.IsValueCreated)
        {
            _lazyLink.Value.Dispose();
        }
    }

    /// <summary>
    /// A FileStream that raises Disposed after the file closes; it fires only on explicit disposal,
    /// not from a finalizer.
    /// </summary>
    private class DisposeNotifyStream : FileStream
    {
        public event Action Disposed;

        public DisposeNotifyStream(string path, FileMode mode, FileAccess access) : base(path, mode, access) { }

        protected override void Dispose(bool disposing)
        {
            // Base disposal flushes and closes the file first, so handlers see the complete
            // content and can reopen the file by path; any exception from a handler reaches
            // whoever called Dispose.
            base.Dispose(disposing);
            if (disposing)
            {
                Disposed?.Invoke();
            }
        }
    }
}
