using System.IO;
using System.Threading.Tasks;

namespace DeviceManagement
{
    public static class DeviceManagerExtensions
    {
        /// <summary>
        /// Reads all bytes from the file at the specified path.
        /// </summary>
        public static async Task<byte[]> ReadBytes(this IDeviceManager deviceManager, string path, StorageLocation storageLocation = StorageLocation.Internal)
        {
            // The device stream is disposed before returning, even if the copy fails.
            using (var deviceStream = await deviceManager.OpenReadAsync(path, storageLocation))
            using (var memoryStream = new MemoryStream())
            {
                await deviceStream.CopyToAsync(memoryStream);
                // ToArray copies the buffer, so the result is exact-length and independent of the
                // disposed stream.
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Writes all bytes from <paramref name="bytes"/> to file at the specified path, overwriting any existing file.
        /// </summary>
        public static async Task WriteBytes(
            this IDeviceManager deviceManager, string path, byte[] bytes,
            StorageLocation storageLocation = StorageLocation.Internal)
        {
            using (var memoryStream = new MemoryStream(bytes))
            using (var deviceStream = await deviceManager.OpenWriteAsync(path, (ulong)bytes.Length, storageLocation))
            {
                // A null array fails at the MemoryStream constructor, before any device stream is
                // opened.
                await memoryStream.CopyToAsync(deviceStream);
            }
        }
    }
}
