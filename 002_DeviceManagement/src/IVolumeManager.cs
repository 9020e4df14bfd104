using System.IO;
using System.Threading.Tasks;

namespace DeviceManagement
{
	/// <summary>
	/// Interface to provide raw volume data to Core/mtp.
	/// </summary>
	public interface IVolumeManager
	{
		/// <summary>
		///  The parent device of the volume
		/// </summary>
		IDevice ParentDevice { get; }

		/// <summary>
	    /// Opens a file for writing on a particular volume, any intermediate directories must be created
		/// </summary>
		/// <param name="relativePath">The target path</param>
		/// <param name="size">The final size of the File</param>
		/// <returns>A ready-to-write stream.</returns>
		Task<Stream> OpenWriteAsync(string relativePath, ulong size);

		/// <summary>
		/// Opens a file for reading on a particular volume
		/// </summary>
		/// <param name="relativePath">The target path</param>
		/// <returns></returns>
		Task<Stream> OpenReadAsync(string relativePath);

		/// <summary>
		/// Checks the existence of a file
		/// </summary>
		/// <param name="relativePath">The target path</param>
		/// <returns></returns>
		Task<bool> FileExistsAsync(string relativePath);

		/// <summary>
		/// Gets the size of a file
		/// </summary>
		/// <param name="relativePath">The target path</param>
		/// <returns></returns>
		Task<ulong> GetFileSizeAsync(string relativePath);

		/// <summary>
		/// Gets the capacity of the volume
		/// </summary>
		/// <returns></returns>
		Task<ulong> GetCapacityAsync();

		/// <summary>
		/// Gets the free space left on the volume
		/// </summary>
		/// <returns></returns>
		Task<ulong> GetFreeSpaceAsync();

		/// <summary>
		/// Deletes a file on the volume. 
		/// </summary>
		/// <param name="relativePath">The target path</param>
		/// <returns></returns>
		Task DeleteAsync(string relativePath);
	}
}
