/*
 * File system helper. It computes MD5 for a file or bytes, copies, deletes and sizes directories,
 * copies, moves, writes and deletes files, and queries drives.
 */
namespace Dorleren.Omt.Service.Shared.IO
{
	using System.Collections.Generic;

	public interface IFileUtil
	{
		string ComputeMd5(string filename);
		string ComputeMd5(byte[] content);
		void DirectoryCopy(string sourceDirName, string destDirName);
		void DirectoryDelete(string path);
		/// <summary>
		/// These return nullable values, unlike Size and GetDirectorySize, which return a plain
		/// long.
		/// </summary>
		long? GetFreeDiskSpace(string path);
		long? GetDriveCapacity(string path);
		bool FileExists(string path);
		bool DirectoryExists(string path);
		long Size(string path);
		bool IsReadOnly(string path);
		void CopyFile(string sourcePath, string destinationPath, CopyProgressDelegate progress);
		void WriteFile(string path, byte[] data);
		void DeleteFile(string path);
		void DeleteFiles(IEnumerable<string> paths);
		void MoveFile(string sourcePath, string destinationPath, CopyProgressDelegate progress);
		IEnumerable<string> GetRemovableDrives();
		long GetDirectorySize(string path);
	}
}
