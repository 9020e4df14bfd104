/*
 * File system helpers: MD5 hashes, directory copy and delete, disk space, existence and size
 * checks, file copy with progress callbacks, writes, moves, deletes and listing removable drives.
 * Free space and capacity are nullable.
 */
using System.Collections.Generic;
using Dorleren.Omt.Util.Progress;

namespace Dorleren.Omt.Service.Shared.IO
{
    /// <summary>
    /// Called with transfer progress while CopyFile runs.
    /// </summary>
    public delegate void CopyProgressDelegate(ITransferProgress progress);
    public interface IFileUtil
    {
        string ComputeMd5(string filename);
        string ComputeMd5(byte[] content);
        void DirectoryCopy(string sourceDirName, string destDirName);
        void DirectoryDelete(string path);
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
        void MoveFile(string sourcePath, string destinationPath);
        IEnumerable<string> GetRemovableDrives();
        long GetDirectorySize(string path);
    }
}
