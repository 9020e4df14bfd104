/*
 * Volume view of a device's SD storage: every operation passes straight to the device manager
 * given at construction, with StorageLocation.Sd added. Paths, sizes, results and exceptions are
 * therefore exactly that manager's. Nothing is cached, checked or disposed here.
 */
using System.Threading.Tasks;

namespace DeviceManagement
{
    internal class SdVolumeManager : IVolumeManager
    {
        /// <summary>
        /// Held as given; this class never disposes it.
        /// </summary>
        private readonly IDeviceManager _deviceManager;

        public SdVolumeManager(IDevice parentDevice, IDeviceManager parentDeviceManager)
        {
            ParentDevice = parentDevice;
            _deviceManager = parentDeviceManager;
        }

        /// <summary>
        /// Returned as given, unlike the file-system VolumeManager, whose ParentDevice is always
        /// null.
        /// </summary>
        public IDevice ParentDevice { get; }

        public Task<System.IO.Stream> OpenReadAsync(string relativePath)
        {
            return _deviceManager.OpenReadAsync(relativePath, StorageLocation.Sd);
        }

        public Task<System.IO.Stream> OpenWriteAsync(string relativePath, ulong size)
        {
            return _deviceManager.OpenWriteAsync(relativePath, size, StorageLocation.Sd);
        }

        public Task<bool> FileExistsAsync(string relativePath)
        {
            return _deviceManager.FileExistsAsync(relativePath, StorageLocation.Sd);
        }

        public Task<ulong> GetFileSizeAsync(string relativePath)
        {
            return _deviceManager.GetFileSizeAsync(relativePath, StorageLocation.Sd);
        }

        public Task<ulong> GetCapacityAsync()
        {
            return _deviceManager.GetCapacityAsync(StorageLocation.Sd);
        }

        public Task<ulong> GetFreeSpaceAsync()
        {
            return _deviceManager.GetFreeSpaceAsync(StorageLocation.Sd);
        }

        public Task DeleteAsync(string relativePath)
        {
            return _deviceManager.DeleteAsync(relativePath, StorageLocation.Sd);
        }
    }
}
