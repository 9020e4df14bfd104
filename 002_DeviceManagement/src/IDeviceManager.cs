using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using DeviceManagement.Fit;
using DeviceXmlUtil;

namespace DeviceManagement
{
	/// <summary>
	/// Interface to provide direct access to a device that supports this protocol.
	/// </summary>
	public interface IDeviceManager
	{
		/// <summary>
		///  Provides an XML device for Core to process.
		/// </summary>
		/// <returns>An XML device object with all of the necessary information to process the device.</returns>
		Task<XmlDevice> GetXmlDeviceAsync();

		/// <summary>
		///  Provides additional device information that Core may need to know
		/// </summary>
		/// <returns>An object implementing IDeviceFitInfo</returns>
		Task<IDeviceFitInfo> GetDeviceFitInfoAsync();

		/// <summary>
		/// Opens a file for writing, any intermediate directories must be created
		/// </summary>
		/// <param name="path">The target path</param>
		/// <param name="size">The final size of the File</param>
		/// <param name="storageLocation">Specifies the device storage partition.</param>
		/// <returns>A ready-to-write stream.</returns>
		Task<Stream> OpenWriteAsync(string path, ulong size, StorageLocation storageLocation = StorageLocation.Internal);

		/// <summary>
		/// Opens a file for reading 
		/// </summary>
		/// <param name="path">The target path</param>
		/// <param name="storageLocation">Specifies the device storage partition.</param>
		/// <returns></returns>
		Task<Stream> OpenReadAsync(string path, StorageLocation storageLocation = StorageLocation.Internal);

		/// <summary>
		/// Checks the existence of a file
		/// </summary>
		/// <param name="path">The target path</param>
		/// <param name="storageLocation">Specifies the device storage partition.</param>
		/// <returns></returns>
		Task<bool> FileExistsAsync(string path, StorageLocation storageLocation = StorageLocation.Internal);

		/// <summary>
		/// Checks the existence of a directory
		/// </summary>
		/// <param name="path">The target path</param>
		/// <param name="storageLocation">Specifies the device storage partition.</param>
		/// <returns></returns>
		Task<bool> DirectoryExistsAsync(string path, StorageLocation storageLocation = StorageLocation.Internal);

		/// <summary>
		/// Enumerates files
		/// </summary>
		/// <param name="path">The target path</param>
		/// <param name="recursive">Whether to search recursively</param>
		/// <param name="storageLocation">Specifies the device storage partition.</param>
		/// <returns></returns>
		Task<IEnumerable<string>> EnumerateFilesAsync(string path, bool recursive, StorageLocation storageLocation = StorageLocation.Internal);

		/// <summary>
		/// Enumerates directories
		/// </summary>
		/// <param name="path">The target path</param>
		/// <param name="recursive">Whether to search recursively</param>
		/// <param name="storageLocation">Specifies the device storage partition.</param>
		/// <returns></returns>
		Task<IEnumerable<string>> EnumerateDirectoriesAsync(string path, bool recursive, StorageLocation storageLocation = StorageLocation.Internal);

		/// <summary>
		/// Gets the size of a file on the device
		/// </summary>
		/// <param name="path">The target path</param>
		/// <param name="storageLocation">Specifies the device storage partition.</param>
		/// <returns></returns>
		Task<ulong> GetFileSizeAsync(string path, StorageLocation storageLocation = StorageLocation.Internal);

		/// <summary>
		/// Gets the capacity of the device
		/// </summary>
		/// <param name="storageLocation">Specifies the device storage partition.</param>
		/// <returns></returns>
		Task<ulong> GetCapacityAsync(StorageLocation storageLocation = StorageLocation.Internal);

		/// <summary>
		/// Gets the free space left on the device
		/// </summary>
		/// <param name="storageLocation">Specifies the device storage partition.</param>
		/// <returns></returns>
		Task<ulong> GetFreeSpaceAsync(StorageLocation storageLocation = StorageLocation.Internal);

		/// <summary>
		/// Deletes a file on the device. 
		/// </summary>
		/// <param name="path">The target path</param>
		/// <param name="storageLocation">Specifies the device storage partition.</param>
		/// <returns></returns>
		Task DeleteAsync(string path, StorageLocation storageLocation = StorageLocation.Internal);

		/// <summary>
		/// Gets file information for a given device
		/// </summary>
		/// <param name="path">The target path</param>
		/// <param name="storageLocation">Specifies the device storage partition.</param>
		/// <returns></returns>
		Task<DeviceFileInfo> GetFileInfo(string path, StorageLocation storageLocation = StorageLocation.Internal);

		/// <summary>
		/// Notifies devices that they should set the current time if they have this capability.
		/// </summary>
		/// <returns></returns>
		Task SetTimeAsync();

		/// <summary>
		/// Gets whether or not the given storage location is available
		/// </summary>
		/// <param name="storageLocation"></param>
		/// <returns></returns>
		Task<bool> StorageLocationExistsAsync(StorageLocation storageLocation);

		/// <summary>
		/// Gets whether or not the given storage location is write protected
		/// </summary>
		/// <param name="storageLocation"></param>
		/// <returns></returns>
		Task<bool> IsStorageLocationWriteProtectedAsync(StorageLocation storageLocation);
	}
}
