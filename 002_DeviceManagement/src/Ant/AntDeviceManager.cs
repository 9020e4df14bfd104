/*
 * Presents one ANT-FS device's storage as a small file system, where a path is a FileIndex name or
 * number parsed with Enum.TryParse. Only the Internal storage location holds files: other
 * locations make a method throw or report nothing. File metadata comes from an ANTFS_Directory,
 * which is downloaded through AntManager and cached in _dir. EnumerateFilesAsync clears that
 * cache, and DeleteAsync removes entries from it. Reads and writes go through AntReadStream and
 * AntWriteStream. The XmlDevice is loaded once on demand by authenticating and then parsing the
 * device FIT file, and it is reloaded after a cancel or fault.
 */
using System.Globalization;
using ANT_Managed_Library;
using ANT_Managed_Library.ANTFS;
using DeviceManagement.Fit;
using DeviceXmlUtil;
using Microsoft.Extensions.Logging;
using Utilities;

namespace DeviceManagement.Ant;

internal class AntDeviceManager : IAntDeviceManager
{
    private static readonly ILogger _logger = Log.CreateLogger<AntDeviceManager>();

    private readonly AntFSDevice _device;
    private readonly AntManager _antManager;

    /// <summary>
    /// Runs LoadXmlDeviceAsync on first await and keeps the result until Reset is called.
    /// </summary>
    private readonly ResettableAsyncLazy<XmlDevice> _xmlDeviceLazy;
    /// <summary>
    /// The cached directory listing; null means GetDirectory downloads it again on the next call.
    /// </summary>
    private ANTFS_Directory? _dir;

    public AntDeviceManager(AntFSDevice device, AntManager antManager)
    {
        _device = device;
        _antManager = antManager;
        _xmlDeviceLazy = new(LoadXmlDeviceAsync);
    }

    public async Task<DeviceFileInfo> GetFileInfo(
        string path, StorageLocation storageLocation)
    {
        // Returns control to the caller before the directory work below runs.
        await Task.Yield();
        if (storageLocation != StorageLocation.Internal)
            return new DeviceFileInfo(path);

        // A path that is not a FileIndex name or number, a missing entry and a non-internal
        // location all give a bare DeviceFileInfo instead of an error.
        if (!Enum.TryParse(path, out FileIndex index))
            return new DeviceFileInfo(path);

        ANTFS_Directory dir = GetDirectory();
        if (dir.dirFiles.TryGetValue((ushort)index, out ANTFS_Directory.Entry entry))
            return new AntDeviceFileInfo(path, entry);

        return new DeviceFileInfo(path);
    }

    public async Task DeleteAsync(
        string path,
        StorageLocation storageLocation = StorageLocation.Internal)
    {
        await Task.Yield();
        ThrowIfNotInternal(storageLocation);

        if (!Enum.TryParse(path, out FileIndex index))
            throw new IOException($"Could not find file at path {path}.");

        // Erases the file on the device first, then drops its entry from any cached directory, so
        // later lookups skip it without a new download. If _dir is null there is nothing to patch.
        _antManager.Erase(_device.UnitId, index);
        _dir?.ForceDeleteEntry((ushort)index);
    }

    public Task<bool> DirectoryExistsAsync(
        string path,
        StorageLocation storageLocation = StorageLocation.Internal)
    {
        if (storageLocation != StorageLocation.Internal)
            return Task.FromResult(false);

        // Only the root exists. For example "/" trims to "" and returns true, while "Activities"
        // stays non-empty and returns false.
        path = path.Trim(
            Path.DirectorySeparatorChar,
            Path.AltDirectorySeparatorChar);
        return Task.FromResult(string.IsNullOrEmpty(path));
    }

    public Task<IEnumerable<string>> EnumerateDirectoriesAsync(
        string path, bool recursive,
        StorageLocation storageLocation = StorageLocation.Internal)
    {
        // The device has no subdirectories, so the result is empty for every path and location.
        return Task.FromResult(Enumerable.Empty<string>());
    }

    public async Task<IEnumerable<string>> EnumerateFilesAsync(
        string path,
        bool recursive,
        StorageLocation storageLocation = StorageLocation.Internal)
    {
        await Task.Yield();
        if (storageLocation != StorageLocation.Internal)
            return Enumerable.Empty<string>();

        // Forces a fresh directory download on every enumeration.
        ClearDirectory();
        // Indexes come back as invariant number strings such as "12", which Enum.TryParse in the
        // other methods turns back into a FileIndex. A non-empty path is handed to
        // AntManager.FilterDirectory.
        if (string.IsNullOrEmpty(path))
            return GetDirectory().GetAllIndexes()
                .Select(i => i.ToString(CultureInfo.InvariantCulture));

        return AntManager.FilterDirectory(GetDirectory(), path)
            .Select(i => i.ToString(CultureInfo.InvariantCulture));
    }

    public async Task<bool> FileExistsAsync(
        string path,
        StorageLocation storageLocation = StorageLocation.Internal)
    {
        await Task.Yield();
        if (storageLocation != StorageLocation.Internal)
            return false;

        if (!Enum.TryParse(path, out FileIndex index))
            return false;

        // Checks the cached directory, which can be stale until the next enumeration.
        return GetDirectory().GetAllIndexes().Contains((ushort)index);
    }

    public Task<ulong> GetCapacityAsync(
        StorageLocation storageLocation = StorageLocation.Internal)
    {
        throw new NotSupportedException();
    }

    public Task<ulong> GetFileSizeAsync(
        string path,
        StorageLocation storageLocation = StorageLocation.Internal)
    {
        ThrowIfNotInternal(storageLocation);

        if (!Enum.TryParse(path, out FileIndex index))
            throw new IOException("Invalid file path: " + path);

        ANTFS_Directory dir = GetDirectory();
        // An unparseable path throws IOException, while a valid index with no entry throws
        // FileNotFoundException.
        if (dir.GetAllIndexes().Contains((ushort)index))
            return Task.FromResult((ulong)dir.GetFileSize((ushort)index));

        throw new FileNotFoundException(path);
    }

    public Task<ulong> GetFreeSpaceAsync(
        StorageLocation storageLocation = StorageLocation.Internal)
    {
        throw new NotSupportedException();
    }

    public async Task<XmlDevice> GetXmlDeviceAsync()
    {
        // A canceled or faulted load would otherwise be returned again, so resetting lets this
        // call start a new load.
        if (_xmlDeviceLazy.Status == TaskStatus.Canceled
            || _xmlDeviceLazy.Status == TaskStatus.Faulted)
        {
            Reset();
        }
        return await _xmlDeviceLazy;
    }

    public async Task<Stream> OpenReadAsync(
        string path,
        StorageLocation storageLocation = StorageLocation.Internal)
    {
        ThrowIfNotInternal(storageLocation);

        if (!Enum.TryParse(path, out FileIndex index))
            throw new IOException("Invalid file name.");

        // The directory size tells the read stream how many bytes to expect. It is cast to int.
        ulong size = await GetFileSizeAsync(path, storageLocation);
        return new AntReadStream(_antManager, _device, index, (int)size);
    }

    public Task<Stream> OpenWriteAsync(
        string path, ulong size,
        StorageLocation storageLocation = StorageLocation.Internal)
    {
        ThrowIfNotInternal(storageLocation);

        // AntManager creates the file against the current directory and returns the index the
        // write stream targets.
        FileIndex fileIndex = _antManager.CreateFile(
            _device.UnitId, path, (uint)size, GetDirectory());
        return Task.FromResult<Stream>(
            new AntWriteStream(_antManager, _device, path, size, fileIndex));
    }

    public Task SetTimeAsync()
    {
        throw new NotSupportedException();
    }

    public Task<bool> StorageLocationExistsAsync(StorageLocation storageLocation)
    {
        return Task.FromResult(storageLocation == StorageLocation.Internal);
    }

    public Task<bool> IsStorageLocationWriteProtectedAsync(
        StorageLocation storageLocation)
    {
        return Task.FromResult(false);
    }

    public async Task<IDeviceFitInfo> GetDeviceFitInfoAsync()
    {
        // Takes the first index that matches the device FIT name. If nothing matches, files[0]
        // throws IndexOutOfRangeException.
        string path = Fit.Constants.FitDataTypes[FitDataType.Device].FitName;
        var files = (await EnumerateFilesAsync(path, false)).ToArray();
        using Stream stream = await OpenReadAsync(files[0]);
        return new DeviceFitParser(_device, stream);
    }

    public bool AuthenticateDevice(string clientName)
    {
        return _antManager.AuthenticateDevice(_device.UnitId, clientName);
    }

    public void FactoryReset()
    {
        _antManager.FactoryReset(_device.UnitId);
    }

    public Stream ReadWifiConfiguration()
    {
        byte[] protoData = _antManager.RequestProtobufData(
            _device.UnitId, AntProtobufId.WifiOut);
        return new MemoryStream(protoData);
    }

    public Stream ValidateWifiConfiguration()
    {
        byte[] protoData = _antManager.RequestProtobufData(
            _device.UnitId, AntProtobufId.WifiValidation);
        return new MemoryStream(protoData);
    }

    public void WriteWifiConfiguration(byte[] protoData)
    {
        _antManager.SendProtobufData(_device.UnitId, protoData, AntProtobufId.WifiIn);
    }

    internal void Reset()
    {
        _xmlDeviceLazy.Reset();
    }

    /// <summary>
    /// Runs through _xmlDeviceLazy. It repeats GetDeviceFitInfoAsync's lookup after authenticating
    /// and returns only the XmlDevice.
    /// </summary>
    private async Task<XmlDevice> LoadXmlDeviceAsync()
    {
        // ANTFS Authentication needs to happen before FIT read
        _antManager.AuthenticateDevice(_device.UnitId, "Dorleren");

        // Get hard coded device file list
        string path = Fit.Constants.FitDataTypes[FitDataType.Device].FitName;
        var files = (await EnumerateFilesAsync(path, false)).ToArray();
        using Stream stream = await OpenReadAsync(files[0]);
        var fit = new DeviceFitParser(_device, stream);
        return fit.XmlDevice;
    }

    private void ClearDirectory() => _dir = null;

    /// <summary>
    /// Downloads on first use and then serves the cache. An ANT_Exception while parsing is logged
    /// and rethrown, which leaves _dir null so the next call tries the download again.
    /// </summary>
    private ANTFS_Directory GetDirectory()
    {
        if (_dir is not null)
            return _dir;

        AntResponse response = _antManager.DownloadDirectory(_device.UnitId);
        try
        {
            _dir = new ANTFS_Directory(response.TransferData);
        }
        catch (ANT_Exception ex)
        {
            _logger.LogError(
                ex,
                $"Failed to create ANTFS_Directory for device {_device.UnitId}.");
            throw;
        }
        return _dir;
    }

    /// <summary>
    /// Shared guard for the operations that need Internal storage.
    /// </summary>
    private void ThrowIfNotInternal(StorageLocation storageLocation)
    {
        if (storageLocation != StorageLocation.Internal)
            throw new InvalidStorageLocationException(_device, storageLocation);
    }
}
