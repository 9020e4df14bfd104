/*
 * Lets callers await four blocking IDeviceIO calls. Each call is queued with Task.Run on a
 * thread-pool thread, and its result, or any exception it throws, comes back when the task is
 * awaited.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;

namespace Dorleren.Omt.Device.IO
{
    /// <summary>
    /// The device IO calls that the service awaits: each runs its IDeviceIO call off the caller's thread.
    /// </summary>
    public static class DeviceIOAsyncExtensions
    {
        public static Task<bool> DirectoryExistsAsync(this IDeviceIO deviceIO, StorageLocation storageLocation, IMountPoint mp, string path)
        {
            return Task.Run(() => deviceIO.DirectoryExistsAtStorageLocation(storageLocation, mp, path));
        }

        public static Task<IOFileAttributes> GetFileAttributes(this IDeviceIO deviceIO, StorageLocation storageLocation, IMountPoint mp, string path)
        {
            return Task.Run(() => deviceIO.GetFileAttributesAtStorageLocation(storageLocation, mp, path));
        }

        /// <summary>
        /// Task.Run hands back whatever sequence EnumerateStorageLocation returns. If that sequence
        /// is lazy, it is read where the caller enumerates it, not inside this task.
        /// </summary>
        public static Task<IEnumerable<string>> EnumerateFilesAsync(this IDeviceIO deviceIO, StorageLocation storageLocation, IMountPoint mp, string path, bool recursive)
        {
            return Task.Run(() => deviceIO.EnumerateStorageLocation(storageLocation, mp, path, recursive));
        }

        /// <summary>
        /// Needs only the mount point, with no storage location or path.
        /// </summary>
        public static Task<DeviceMediaContentTypes> GetMediaTypesAsync(this IDeviceIO deviceIO, IMountPoint mp)
        {
            return Task.Run(() => deviceIO.GetMediaTypes(mp));
        }
    }
}
