/*
 * Serves file operations on a mass-storage device by mapping relative paths onto the device's
 * Volume root and using the ordinary file APIs. Every public operation first checks disposal, then
 * awaits Task.Yield, so the synchronous file work runs after the caller has received a task.
 * VolumeManagerWin keeps the file operations but asks the Win32 GetDiskFreeSpaceEx for capacity
 * and free space instead of DriveInfo. After Dispose, each later operation call throws
 * ObjectDisposedException.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using DeviceManagement.Ums;

namespace DeviceManagement
{
    internal class VolumeManager : IVolumeManager, IDisposable
    {
        private bool _isDisposed = false;

        public VolumeManager(UmsDevice device)
        {
            Device = device;
        }

        public IDevice ParentDevice => null;

        protected UmsDevice Device { get; }

        public void Dispose()
        {
            (Device as IDisposable)?.Dispose();
            // The flag is set even when the device is not disposable, so the manager becomes
            // unusable either way.
            _isDisposed = true;
        }

        public async Task<Stream> OpenReadAsync(string relativePath)
        {
            ThrowIfDisposed();
            await Task.Yield();

            return File.OpenRead(GetAbsolutePath(relativePath));
        }

        public async Task<Stream> OpenWriteAsync(string relativePath, ulong size)
        {
            ThrowIfDisposed();
            await Task.Yield();

            Stream file = null;
            var filePath = GetAbsolutePath(relativePath);
            try
            {
                // A directory is created only when the sanitized path contains a separator:
                // "logs/a.txt" creates Volume/logs, while "a.txt" needs none.
                if (SanitizeRelativePath(relativePath).IndexOf(Path.DirectorySeparatorChar) != -1)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                }

                file = File.OpenWrite(filePath);
                // File.OpenWrite keeps an existing file's content, so SetLength sets the exact
                // length, truncating or extending the file to size.
                file.SetLength((long)size);
                return file;
            }
            catch
            {
                // On any failure, including a size too large to set, the stream is closed and the
                // file at that path is deleted before the exception is rethrown.
                file?.Dispose();
                File.Delete(filePath);
                throw;
            }
        }

        public async Task<bool> FileExistsAsync(string relativePath)
        {
            ThrowIfDisposed();
            await Task.Yield();

            return File.Exists(GetAbsolutePath(relativePath));
        }

        public async Task<ulong> GetFileSizeAsync(string relativePath)
        {
            ThrowIfDisposed();
            await Task.Yield();

            // FileInfo.Length throws FileNotFoundException for a missing file rather than
            // returning 0.
            return (ulong)new FileInfo(GetAbsolutePath(relativePath)).Length;
        }

        public virtual async Task<ulong> GetCapacityAsync()
        {
            ThrowIfDisposed();
            await Task.Yield();

            return (ulong)new DriveInfo(Device.Volume).TotalSize;
        }

        public virtual async Task<ulong> GetFreeSpaceAsync()
        {
            ThrowIfDisposed();
            await Task.Yield();

            return (ulong)new DriveInfo(Device.Volume).AvailableFreeSpace;
        }

        public async Task DeleteAsync(string relativePath)
        {
            ThrowIfDisposed();
            await Task.Yield();

            File.Delete(GetAbsolutePath(relativePath));
        }

        protected string GetAbsolutePath(string relativePath)
        {
            var sanitizedRelativePath = SanitizeRelativePath(relativePath);
            return Path.Combine(Device.Volume, sanitizedRelativePath);
        }

        protected void ThrowIfDisposed()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(nameof(UmsDeviceManager));
            }
        }

        private string SanitizeRelativePath(string relativePath)
        {
            // Leading separators are trimmed so that Path.Combine does not treat the path as
            // rooted and drop Volume; "/data/a.txt/" becomes "data", a separator, then "a.txt".
            relativePath = relativePath.Trim(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
            relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            return relativePath;
        }
    }

    internal class VolumeManagerWin : VolumeManager
    {
        public VolumeManagerWin(UmsDevice device) : base(device)
        {
        }

        [DllImport("kernel32.dll", EntryPoint = "GetDiskFreeSpaceEx", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, out ulong bytesAvailable, out ulong totalBytes, out ulong totalFreeBytes);

        public override Task<ulong> GetCapacityAsync()
        {
            ThrowIfDisposed();

            // On failure the capacity is reported as 0 instead of throwing, and the task completes
            // synchronously.
            if (GetDiskFreeSpaceEx(Device.Volume, out var _, out var total, out var __))
            {
                return Task.FromResult(total);
            }

            return Task.FromResult<ulong>(0);
        }

        public override Task<ulong> GetFreeSpaceAsync()
        {
            ThrowIfDisposed();

            // The first output is the bytes available to the calling user, which can be less than
            // the total free bytes when quotas apply.
            if (GetDiskFreeSpaceEx(Device.Volume, out var free, out var _, out var __))
            {
                return Task.FromResult(free);
            }

            return Task.FromResult<ulong>(0);
        }
    }
}
