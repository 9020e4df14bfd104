/*
 * Windows variant of the mass storage manager that reads capacity and free space through the Win32
 * GetDiskFreeSpaceEx call on the volume root. It returns zero when the call fails instead of
 * throwing.
 */
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace DeviceManagement.Ums;

internal sealed class UmsDeviceManagerWin : UmsDeviceManager
{
	public UmsDeviceManagerWin(UmsDevice device)
		: base(device)
	{
	}

	public override Task<ulong> GetCapacityAsync(StorageLocation storageLocation)
	{
		ThrowIfDisposed();
		if (GetDiskFreeSpaceEx(GetAbsolutePath(string.Empty, storageLocation), out _, out var totalBytes, out _))
		{
			return Task.FromResult(totalBytes);
		}

		return Task.FromResult(0UL);
	}

	public override Task<ulong> GetFreeSpaceAsync(StorageLocation storageLocation)
	{
		ThrowIfDisposed();
		// Free space is the bytes available to the calling user, which can be less than the total
		// free bytes when quotas apply.
		if (GetDiskFreeSpaceEx(GetAbsolutePath(string.Empty, storageLocation), out var bytesAvailable, out _, out _))
		{
			return Task.FromResult(bytesAvailable);
		}

		return Task.FromResult(0UL);
	}

	[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
	private static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, out ulong bytesAvailable, out ulong totalBytes, out ulong totalFreeBytes);
}
