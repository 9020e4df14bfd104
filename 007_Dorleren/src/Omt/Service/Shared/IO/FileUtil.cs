using Dorleren.Omt.Device.Shared;
using Dorleren.Omt.Util.Progress;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography;

namespace Dorleren.Omt.Service.Shared.IO
{
    /// <summary>
    ///A concrete implementation of IFileUtil which provides several disk and io related helper methods.
    /// </summary>
    public class FileUtil : IFileUtil
    {
        /// <summary>
        /// Compute the MD5 digest of a file.
        /// </summary>
        /// <param name="filename">The file for which to compute the MD5 digest.</param>
        /// <returns>The md5 digest of the specified file.</returns>
        public string ComputeMd5(string filename)
        {
            byte[] hash;
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(filename))
            {
                hash = md5.ComputeHash(stream);
            }

            return BitConverter.ToString(hash).Replace("-", string.Empty);
        }

        /// <summary>
        /// Compute the MD5 digest of a byte array.
        /// </summary>
        /// <param name="content">The content for which to compute the MD5 digest.</param>
        /// <returns>The md5 digest of the specified array.</returns>
        public string ComputeMd5(byte[] content)
        {
            byte[] hash;
            using (var md5 = MD5.Create())
            {
                hash = md5.ComputeHash(content);
            }

            return BitConverter.ToString(hash).Replace("-", string.Empty);
        }

        /// <summary>
        /// A copy of CopyDirectory method available online.
        /// Deep copy a directory from one to another.
        /// </summary>
        /// <param name="sourceDirName">The directory being copied.</param>
        /// <param name="destDirName">The directory into which to place the results of the copy.</param>
        public void DirectoryCopy(string sourceDirName, string destDirName)
        {
            var dir = new DirectoryInfo(sourceDirName);
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException($"Failed to find source dir:{sourceDirName}");
            }

            // If the destination directory doesn't exist, create it
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Copy the files in the current directory to the destination directory
            foreach (FileInfo file in dir.GetFiles())
            {
                // Existing files at the destination are not overwritten, so copying into a folder
                // that already holds a same-named file throws.
                string tempPath = Path.Combine(destDirName, file.Name);
                file.CopyTo(tempPath, false);
            }

            // Copy the sub directories
            foreach (DirectoryInfo subdir in dir.GetDirectories())
            {
                string tempPath = Path.Combine(destDirName, subdir.Name);
                // Recurses into each subdirectory, so the whole tree is copied depth first.
                DirectoryCopy(subdir.FullName, tempPath);
            }
        }

        /// <summary>
        /// Delete the directory at the provided path.
        /// </summary>
        /// <param name="path">The path of the directory to be deleted</param>
        public void DirectoryDelete(string path)
        {
            if (!Directory.Exists(path))
            {
                throw new DirectoryNotFoundException($"Specified directory does not exist:{path}");
            }

            // Deletes recursively, including all files and subdirectories.
            Directory.Delete(path, true);
        }

        /// <summary>
        /// Returns the amount of free disk space associated with a specific path or null if a number could not be
        /// computed for whatever reason. The existence of the path is not required--the drive is the only thing
        /// considered.
        /// </summary>
        public long? GetFreeDiskSpace(string path)
        {
            return GetDriveInfo(path)?.AvailableFreeSpace;
        }

        /// <summary>
        /// Returns the total hard drive capacity associated with a specific path or null if a number could not be
        /// computed for whatever reason. The existence of the path is not required--the drive is the only thing
        /// considered.
        /// </summary>
        public long? GetDriveCapacity(string path)
        {
            return GetDriveInfo(path)?.TotalSize;
        }

        /// <summary>
        /// Returns whether a specific path points to a valid file.
        /// </summary>
        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Returns whether a specific path points to a valid directory
        /// </summary>
        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// Returns the size in bytes of the file located at the provided path
        /// </summary>
        public long Size(string path)
        {
            var fileInfo = new FileInfo(path);
            return fileInfo.Length;
        }

        /// <summary>
        /// Returns whether or not a particular file or directory has the "Read Only" attribute set
        /// </summary>
        public bool IsReadOnly(string path)
        {
            if (File.Exists(path))
            {
                return File.GetAttributes(path).HasFlag(FileAttributes.ReadOnly);
            }

            if (Directory.Exists(path))
            {
                // Writability of a directory is tested by actually creating a uniquely named
                // temporary file that is removed when closed.
                var testFile = Path.Combine(path, Path.GetRandomFileName());
                try
                {
                    using (File.Create(testFile, 1, FileOptions.DeleteOnClose))
                    {
                        return false;
                    }
                }
                catch
                {
                    // ignored-- just return true if we couldn't create a temporary file in the directory
                }

                // Any failure to create the test file, whatever the cause, is reported as
                // read-only.
                return true;
            }

            // A path that is neither a file nor a directory is reported as not read-only.
            return false;
        }

        /// <summary>
        /// Copies a file from a source path to a destination path
        /// </summary>
        /// <param name="sourcePath">The place where the file currently lives</param>
        /// <param name="destinationPath">The place where you wish the file to be copied to</param>
        /// <param name="progress">The optional progress listener that is called as the file is being copied.</param>
        /// <remark>
        /// Note that callers that are not interested in execution progress can pass in 'null' for the <paramref name="progress" />, this
        /// is basically a simple windows wrapper for 'File.Copy' with the difference being that it will work for any size of file being
        /// copied. The other difference is that this will automatically remove any existing hidden, read-only, or system attributes on
        /// the destination file.
        /// </remark>
        public void CopyFile ( string sourcePath, string destinationPath, CopyProgressDelegate progress )
        {
            EnsureDirectoryExists ( destinationPath );

            if ( File.Exists ( destinationPath ) )
            {
                try
                {
                    // Clearing the attributes first lets a read-only, hidden or system file be
                    // replaced; if access is denied the copy is still attempted.
                    File.SetAttributes ( destinationPath, FileAttributes.Normal );
                }
                catch ( UnauthorizedAccessException )
                {
                }
            }

            Stopwatch timer = new Stopwatch ();
            // The size is read before copying, so a missing source throws here before any native
            // call.
            long size = new FileInfo ( sourcePath ).Length;
            NativeMethods.CopyProgressRoutine callback = ( totalFileSize, totalBytesTransferred, streamSize, streamBytesTransferred, dwStreamNumber, dwCallbackReason, hSourceFile, hDestinationFile, lpData ) =>
            {
                if ( progress != null )
                {
                    // The timer starts on the first callback rather than before the copy, so setup
                    // time is not counted in the rate.
                    if ( !timer.IsRunning )
                    {
                        timer.Start ();
                    }
                    // we've decided to just use whatever total bytes transferred is reported by CopyFileEx rather than the
                    // reported stream bytes because for some reason CopyFileEx will report stream byte information often
                    // out of order and often incorrect.
                    long sent = totalBytesTransferred;

                    double rate = 0.0;
                    // Avoids dividing by zero on the first callback; the rate is bytes per second,
                    // for example 50 MB sent after 2 s gives 25 MB/s.
                    if ( timer.Elapsed.TotalSeconds > 0 )
                    {
                        rate = sent / timer.Elapsed.TotalSeconds;
                    }

                    progress ( new TransferProgressBytes ( sent, size, rate ) );
                }

                // we're not allowing a canceled style of callback
                return NativeMethods.CopyProgressResult.PROGRESS_CONTINUE;
            };

            NativeMethods.CopyFile ( sourcePath, destinationPath, callback, IntPtr.Zero );
            try
            {
                // The copied file may keep the source's attributes, so they are cleared again;
                // failure here is ignored.
                File.SetAttributes ( destinationPath, FileAttributes.Normal );
            }
            catch ( UnauthorizedAccessException )
            {
            }
        }

        /// <summary>
        /// Writes the provided data to the file at the path designated
        /// </summary>
        /// <param name="path">The path of the file to create or replace</param>
        /// <param name="data">The byte data to be written to the file</param>
        public void WriteFile ( string path, byte[] data )
        {
            EnsureDirectoryExists ( path );

            // FileMode.Create truncates an existing file; Flush(true) pushes the data through to
            // disk before returning.
            using ( var stream = new FileStream (path, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                stream.Write(data, 0, data.Length);
                stream.Flush(true);
            }
        }

        /// <summary>
        /// Deletes a file at the path provided. If no file exists at that path the request will simply fail silently.
        /// </summary>
        /// <param name="path">The path of the file that should be deleted.</param>
        public void DeleteFile ( string path )
        {
            if ( File.Exists ( path ) )
            {
                File.Delete ( path );
            }
        }

        /// <summary>
        /// Paths that do not exist are skipped by DeleteFile, so the list may contain missing
        /// files.
        /// </summary>
        public void DeleteFiles(IEnumerable<string> paths)
        {
            foreach (string path in paths)
            {
                DeleteFile(path);
            }
        }

        /// <summary>
        /// Moves a file from a source location to a destination location, will throw if an issue happens on the disk side
        /// </summary>
        /// <param name="sourcePath">The place where the file currently lives</param>
        /// <param name="destinationPath">The place where you wish the file to be copied to</param>
        public void MoveFile ( string sourcePath, string destinationPath )
        {
            EnsureDirectoryExists ( destinationPath );

            // File.Move throws if the destination already exists.
            File.Move(sourcePath, destinationPath);
        }

        /// <summary>
        /// Gets the mounted USB drives on the system as a list of strings
        /// </summary>
        public IEnumerable<string> GetRemovableDrives()
        {
            var drives = DriveInfo.GetDrives();
            // Drives that are not ready, such as empty card readers, are left out.
            return drives.Where(x => x.DriveType == DriveType.Removable && x.IsReady).Select(x => x.Name);
        }

        /// <summary>
        /// Returns the size in bytes of a directory
        /// </summary>
        public long GetDirectorySize(string path)
        {
            var directory = new DirectoryInfo(path);
            // We cannot assume the directory only contains files since this can be used on Mac OS.
            return directory.GetFiles().Sum(file => file.Length)
                   + directory.GetDirectories().Sum(directoryInfo => GetDirectorySize(directoryInfo.FullName));
        }

        /// <summary>
        /// Gets the drive info from the specified path. If sufficient information cannot be determined (ie. the drive is
        /// no longer inserted in the computer or the target path no longer exists) then it will return null.
        /// </summary>
        private static DriveInfo GetDriveInfo(string path)
        {
            // Empty paths and paths with invalid characters give null instead of throwing.
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            string driveLetter;
            DriveInfo info;
            try
            {
                driveLetter = Path.GetPathRoot(path);
                info = new DriveInfo(driveLetter);
            }
            catch (ArgumentException)
            {
                return null;
            }

            // A drive that is not mounted or has no media yields null, so callers see null rather
            // than an exception from the size properties.
            if (!info.IsReady)
            {
                return null;
            }

            return info;
        }

        /// <summary>
        /// Ensures that the directory for a given path exists
        /// </summary>
        /// <param name="path">The path to directory that should exist</param>
        private static void EnsureDirectoryExists ( string path )
        {
            // Only the parent directory is created; a path with no directory part, such as a bare
            // file name, creates nothing.
            if ( string.IsNullOrWhiteSpace ( path ) )
            {
                return;
            }

            string directory = Path.GetDirectoryName ( path );
            if ( !string.IsNullOrWhiteSpace ( directory ) )
            {
                Directory.CreateDirectory ( directory );
            }
        }

        /// <summary>
        /// Basic TransferProgress that holds the number of bytes sent over total
        /// </summary>
        private class TransferProgressBytes : ITransferProgress
        {
            /// <summary>
            /// Creates a new TransferProgressBytes class
            /// </summary>
            /// <param name="sent">The sent byte amount</param>
            /// <param name="total">The total number of bytes</param>
            /// <param name="speed"></param>
            public TransferProgressBytes ( long sent, long total, double speed)
            {
                this.Completed = sent;
                this.Total = total;
                this.Rate = speed;
            }

            public double Completed { get; }

            public double Total { get; }

            public double Rate { get; }

            public Units Units => Units.Bytes;
        }
    }
}
