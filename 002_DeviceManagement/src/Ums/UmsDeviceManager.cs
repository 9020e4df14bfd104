/*
 * Gives file-system access to a USB mass storage device by mapping each storage location to a
 * mounted volume and resolving relative paths against that volume's root. The internal location is
 * mapped at construction, and an SD card volume is added or removed later through SdCardConnected
 * and SdCardDisconnected, which consult the device XML. That XML is read lazily from the internal
 * volume and shared by GetXmlDeviceAsync, GetDeviceFitInfoAsync and the SD card logic. Most public
 * operations check disposal first, then yield and run synchronous System.IO calls.
 */
using DeviceXmlUtil;
using Nito.AsyncEx;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace DeviceManagement.Ums;

internal class UmsDeviceManager : IDeviceManager
{
	/// <summary>
	/// AsyncLazy runs LoadXmlDeviceAsync on the first access of its Task and caches the result, or
	/// the failure, for every later caller.
	/// </summary>
	private readonly AsyncLazy<DeviceXmlUtil.XmlDevice> _xmlDeviceLazy;
	/// <summary>
	/// Maps each storage location to the device whose Volume is the root for it. Internal is added
	/// at construction, and Sd is added by SdCardConnected and removed by SdCardDisconnected.
	/// </summary>
	private readonly Dictionary<StorageLocation, UmsDevice> _volumes = new();
	private bool _isDisposed;

	public UmsDeviceManager(UmsDevice device)
	{
		Device = device;

		_volumes[StorageLocation.Internal] = device;
		_xmlDeviceLazy = new AsyncLazy<DeviceXmlUtil.XmlDevice>(LoadXmlDeviceAsync);
	}

	internal UmsDevice Device { get; }

	/// <summary>
	/// Disposes the device only if it implements IDisposable. Later calls to checked members throw
	/// ObjectDisposedException.
	/// </summary>
	public void Dispose()
	{
		(Device as IDisposable)?.Dispose();
		_isDisposed = true;
	}

	/// <summary>
	/// All callers share one lazily loaded task, so the XML is read from the device at most once
	/// per manager.
	/// </summary>
	public Task<DeviceXmlUtil.XmlDevice> GetXmlDeviceAsync()
	{
		ThrowIfDisposed();
		return _xmlDeviceLazy.Task;
	}

	/// <summary>
	/// Asks the device XML where the unit writes its device FIT file. Returns null when the XML has
	/// no such path or the file is absent.
	/// </summary>
	public async Task<DeviceManagement.Fit.IDeviceFitInfo> GetDeviceFitInfoAsync()
	{
		ThrowIfDisposed();

		var xmlDevice = await GetXmlDeviceAsync();
		var deviceFitPath = xmlDevice.GetDataTypePath(DeviceManagement.Fit.Constants.FitDataTypes[DeviceManagement.Fit.FitDataType.Device].TcxName, DeviceXmlUtil.TransferDirection.OutputFromUnit);
		if (deviceFitPath == null)
		{
			return null;
		}

		if (!await FileExistsAsync(deviceFitPath, StorageLocation.Internal))
		{
			return null;
		}

		// The file is copied fully into memory so the device stream can be closed, and the buffer
		// is rewound before it is handed to the parser.
		using var fitStream = new MemoryStream();
		using (var deviceStream = await OpenReadAsync(deviceFitPath, StorageLocation.Internal))
		{
			await deviceStream.CopyToAsync(fitStream);
		}

		fitStream.Seek(0, SeekOrigin.Begin);
		return new DeviceManagement.Fit.DeviceFitParser(xmlDevice, fitStream);
	}

	/// <summary>
	/// Opens the file for writing and presizes it to the expected length. The caller owns and must
	/// dispose the returned stream.
	/// </summary>
	public async Task<Stream> OpenWriteAsync(string relativePath, ulong size, StorageLocation storageLocation)
	{
		ThrowIfDisposed();
		// Yielding first returns control to the caller before the blocking file work starts.
		await Task.Yield();

		Stream? fileStream = null;
		var absolutePath = GetAbsolutePath(relativePath, storageLocation);
		try
		{
			// A path with no separator after trimming, such as "a.fit", lies in the volume root
			// and needs no directory creation.
			if (SanitizeRelativePath(relativePath).IndexOf(Path.DirectorySeparatorChar) != -1)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(absolutePath));
			}

			// File.OpenWrite keeps an existing file's contents, so SetLength also cuts or extends
			// it to exactly the expected size.
			fileStream = File.OpenWrite(absolutePath);
			// Fixes copy errors when using transparent compression, causes the file to be truncated otherwise
			// https://stackoverflow.com/q/55563742
			fileStream.SetLength((long)size);
			return fileStream;
		}
		catch
		{
			// On any failure the stream is closed and the target file deleted, whether or not this
			// call created it, and the original exception is rethrown.
			if (fileStream != null)
			{
				fileStream.Dispose();
			}

			File.Delete(absolutePath);
			throw;
		}
	}

	/// <summary>
	/// A missing file surfaces as the exception from File.OpenRead. The caller must dispose the
	/// stream.
	/// </summary>
	public async Task<Stream> OpenReadAsync(string relativePath, StorageLocation storageLocation)
	{
		ThrowIfDisposed();
		await Task.Yield();
		var absolutePath = GetAbsolutePath(relativePath, storageLocation);
		return File.OpenRead(absolutePath);
	}

	/// <summary>
	/// Returns false instead of throwing when the location is unmapped or its volume folder is
	/// gone, because GetAbsolutePath throws for unmapped locations.
	/// </summary>
	public async Task<bool> FileExistsAsync(string relativePath, StorageLocation storageLocation)
	{
		ThrowIfDisposed();
		await Task.Yield();
		if (!await StorageLocationExistsAsync(storageLocation))
		{
			return false;
		}

		var absolutePath = GetAbsolutePath(relativePath, storageLocation);
		return File.Exists(absolutePath);
	}

	public async Task<bool> DirectoryExistsAsync(string relativePath, StorageLocation storageLocation)
	{
		ThrowIfDisposed();
		if (!await StorageLocationExistsAsync(storageLocation))
		{
			return false;
		}

		var absolutePath = GetAbsolutePath(relativePath, storageLocation);
		return Directory.Exists(absolutePath);
	}

	/// <summary>
	/// Returns paths relative to the location root by cutting the root prefix. For example, root
	/// "E:\" and file "E:\Music\a.mp3" give "Music\a.mp3", while a volume without a trailing
	/// separator leaves a leading one. The sequence is lazy, so the directory is read, and errors
	/// surface, while the caller iterates.
	/// </summary>
	public async Task<IEnumerable<string>> EnumerateFilesAsync(string relativePath, bool recursive, StorageLocation storageLocation)
	{
		ThrowIfDisposed();
		await Task.Yield();

		var rootPath = GetAbsolutePath(string.Empty, storageLocation);
		var absolutePath = GetAbsolutePath(relativePath, storageLocation);

		if (!Directory.Exists(absolutePath))
		{
			return Enumerable.Empty<string>();
		}

		var searchOption = recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
		return Directory.EnumerateFiles(absolutePath, "*", searchOption).Select(i => i.Substring(rootPath.Length));
	}

	/// <summary>
	/// Works like EnumerateFilesAsync, but for folders, with the same relative paths and deferred
	/// reading.
	/// </summary>
	public async Task<IEnumerable<string>> EnumerateDirectoriesAsync(string relativePath, bool recursive, StorageLocation storageLocation)
	{
		ThrowIfDisposed();
		await Task.Yield();

		var rootPath = GetAbsolutePath(string.Empty, storageLocation);
		var absolutePath = GetAbsolutePath(relativePath, storageLocation);

		if (!Directory.Exists(absolutePath))
		{
			return Enumerable.Empty<string>();
		}

		var searchOption = recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
		return Directory.EnumerateDirectories(absolutePath, "*", searchOption).Select(i => i.Substring(rootPath.Length));
	}

	/// <summary>
	/// FileInfo.Length throws when the file does not exist.
	/// </summary>
	public async Task<ulong> GetFileSizeAsync(string relativePath, StorageLocation storageLocation)
	{
		ThrowIfDisposed();
		await Task.Yield();
		var absolutePath = GetAbsolutePath(relativePath, storageLocation);
		return (ulong)new FileInfo(absolutePath).Length;
	}

	/// <summary>
	/// Capacity and free space come from DriveInfo on the volume root. Both members are overridden
	/// in UmsDeviceManagerWin.
	/// </summary>
	public virtual async Task<ulong> GetCapacityAsync(StorageLocation storageLocation)
	{
		ThrowIfDisposed();
		await Task.Yield();
		var absolutePath = GetAbsolutePath(string.Empty, storageLocation);
		return (ulong)new DriveInfo(absolutePath).TotalSize;
	}

	public virtual async Task<ulong> GetFreeSpaceAsync(StorageLocation storageLocation)
	{
		ThrowIfDisposed();
		await Task.Yield();
		var absolutePath = GetAbsolutePath(string.Empty, storageLocation);
		return (ulong)new DriveInfo(absolutePath).AvailableFreeSpace;
	}

	/// <summary>
	/// Deletes a folder recursively or a single file, and does nothing when neither exists.
	/// </summary>
	public async Task DeleteAsync(string relativePath, StorageLocation storageLocation)
	{
		ThrowIfDisposed();
		await Task.Yield();

		var absolutePath = GetAbsolutePath(relativePath, storageLocation);
		if (Directory.Exists(absolutePath))
		{
			Directory.Delete(absolutePath, true);
		}
		else if (File.Exists(absolutePath))
		{
			File.Delete(absolutePath);
		}
	}

	/// <summary>
	/// Completes at once after the disposal check, and no time is written to the device.
	/// </summary>
	public Task SetTimeAsync()
	{
		ThrowIfDisposed();
		return Task.CompletedTask;
	}

	/// <summary>
	/// Internal is reported present without touching the disk. Other locations count only when
	/// mapped and their volume folder exists, so a mapped but removed SD card gives false.
	/// </summary>
	public Task<bool> StorageLocationExistsAsync(StorageLocation storageLocation)
	{
		ThrowIfDisposed();

		if (storageLocation == StorageLocation.Internal)
		{
			return Task.FromResult(true);
		}

		if (_volumes.TryGetValue(storageLocation, out var device))
		{
			return Task.FromResult(Directory.Exists(device.Volume));
		}

		return Task.FromResult(false);
	}

	/// <summary>
	/// A missing file yields an info holding only the path. Otherwise the size is filled in, and
	/// the time stays DateTime.MinValue because no timestamp is read.
	/// </summary>
	public async Task<DeviceFileInfo> GetFileInfo(string path, StorageLocation storageLocation)
	{
		if (!await FileExistsAsync(path, storageLocation))
		{
			return new DeviceFileInfo(path);
		}

		var fileSize = await GetFileSizeAsync(path, storageLocation);
		return new DeviceFileInfo(path, DateTime.MinValue, (long)fileSize);
	}

	/// <summary>
	/// Probes the location root by creating and deleting a temporary file. Only the write-protect
	/// error counts as protected, other errors propagate, and a missing location reports false.
	/// </summary>
	public async Task<bool> IsStorageLocationWriteProtectedAsync(StorageLocation storageLocation)
	{
		ThrowIfDisposed();

		try
		{
			if (await StorageLocationExistsAsync(storageLocation))
			{
				var sentinalPath = GetAbsolutePath("WritableCheck.tmp", storageLocation);
				// Removes a sentinel left by an earlier probe before creating a new one.
				File.Delete(sentinalPath);
				File.OpenWrite(sentinalPath).Dispose();
				File.Delete(sentinalPath);
			}
		}
		catch (IOException e) when (e.HResult == unchecked((int)0x80070013))
		{
			// ERROR_WRITE_PROTECT
			return true;
		}

		return false;
	}

	/// <summary>
	/// Throws InvalidStorageLocationException for unmapped locations, which is why FileExistsAsync
	/// and DirectoryExistsAsync check StorageLocationExistsAsync first.
	/// </summary>
	protected string GetAbsolutePath(string relativePath, StorageLocation storageLocation)
	{
		if (!_volumes.TryGetValue(storageLocation, out var device))
		{
			throw new InvalidStorageLocationException(Device, storageLocation);
		}

		var combined = SanitizeRelativePath(relativePath);

		// Every '?' in the volume becomes '.', so "\\?\X\" turns into "\\.\X\" before the
		// sanitized relative path is appended.
		return Path.Combine(device.Volume.Replace('?', '.'), combined);
	}

	protected void ThrowIfDisposed()
	{
		if (_isDisposed)
		{
			throw new ObjectDisposedException(nameof(UmsDeviceManager));
		}
	}

	/// <summary>
	/// Maps the card to Sd when the device XML names no SD location, gives a blank UMS ID, or gives
	/// one equal to the card's name ignoring case. Any other card is ignored, and a later matching
	/// card replaces an earlier one.
	/// </summary>
	internal async Task SdCardConnected(UmsDevice sdCard)
	{
		var sdCardLocation = (await GetXmlDeviceAsync()).GetSdCardLocation();
		if (sdCardLocation is null)
		{
			_volumes[StorageLocation.Sd] = sdCard;
		}
		else if (string.IsNullOrWhiteSpace(sdCardLocation.UMSId))
		{
			_volumes[StorageLocation.Sd] = sdCard;
		}
		else if (string.Equals(sdCardLocation.UMSId, sdCard.Name, StringComparison.OrdinalIgnoreCase))
		{
			_volumes[StorageLocation.Sd] = sdCard;
		}
	}

	/// <summary>
	/// SingleOrDefault throws if the device is mapped under more than one location. An unmapped
	/// device leaves the table unchanged, because the default entry has a null Value.
	/// </summary>
	internal void SdCardDisconnected(Device sdCard)
	{
		var sdCardEntry = _volumes.SingleOrDefault(i => i.Value == sdCard);
		if (sdCardEntry.Value != null)
		{
			_volumes.Remove(sdCardEntry.Key);
		}
	}

	/// <summary>
	/// Called only through the AsyncLazy. It reads from the internal location, which is mapped at
	/// construction.
	/// </summary>
	private async Task<DeviceXmlUtil.XmlDevice> LoadXmlDeviceAsync()
	{
		ThrowIfDisposed();
		using Stream xmlStream = await OpenReadAsync(Constants.DorlerenDeviceXmlPath, StorageLocation.Internal);
		return DeviceXmlUtil.Serializer.Deserialize(xmlStream);
	}

	/// <summary>
	/// Trims separators at both ends and converts alternate separators, so on Windows
	/// "/Music/a.fit/" becomes "Music\a.fit".
	/// </summary>
	private string SanitizeRelativePath(string relativePath)
	{
		relativePath = relativePath.Trim(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
		relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
		return relativePath;
	}
}
