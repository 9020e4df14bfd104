/*
 * Wraps System.IO and DriveInfo for hashing, copying, moving, deleting and sizing files and
 * directories, and for querying drives. CopyFile does the copy through NativeMethods.CopyFile with
 * a callback that turns byte counts into ITransferProgress reports, and MoveFile is built on it,
 * deleting the source only after the copy returns. CopyFile and WriteFile first create the
 * target's parent directory through EnsureDirectoryExists. The drive queries share GetDriveInfo,
 * which yields null rather than throwing for empty, malformed or unready paths.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

using Dorleren.Omt.Util.Progress;

namespace Dorleren.Omt.Service.Shared.IO
{
    public class FileUtil : IFileUtil
    {
        /// <summary>
        /// Hashes the file as a stream and returns 32 uppercase hex characters: BitConverter gives
        /// "0A-FF-..." and the dashes are removed, so bytes 0x0A, 0xFF become "0AFF".
        /// </summary>
        public String ComputeMd5(String filename)
        {
            Byte[] hashBytes;
            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(filename))
                {
                    hashBytes = md5.ComputeHash(stream);
                }
            }

            return BitConverter.ToString(hashBytes).Replace("-", String.Empty);
        }

        /// <summary>
        /// Same formatting as the file overload, but hashes an in-memory buffer.
        /// </summary>
        public String ComputeMd5(Byte[] content)
        {
            Byte[] hashBytes;
            using (var md5 = MD5.Create())
            {
                hashBytes = md5.ComputeHash(content);
            }

            return BitConverter.ToString(hashBytes).Replace("-", String.Empty);
        }

        /// <summary>
        /// Recursively copies every file and subdirectory, creating the destination tree as it
        /// goes.
        /// </summary>
        public void DirectoryCopy(String sourceDirName, String destDirName)
        {
            var dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException("Failed to find source dir:" + sourceDirName);
            }

            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            foreach (var file in dir.GetFiles())
            {
                var tempPath = Path.Combine(destDirName, file.Name);
                // Overwrite is false, so a file already present at the destination makes CopyTo
                // throw and stops the copy partway.
                file.CopyTo(tempPath, false);
            }

            foreach (var subDir in dir.GetDirectories())
            {
                var tempPath = Path.Combine(destDirName, subDir.Name);
                DirectoryCopy(subDir.FullName, tempPath);
            }
        }

        /// <summary>
        /// Deletes the directory with all its contents; a missing directory throws, unlike
        /// DeleteFile, which ignores a missing file.
        /// </summary>
        public void DirectoryDelete(String path)
        {
            if (!Directory.Exists(path))
            {
                throw new DirectoryNotFoundException("Specified directory does not exist:" + path);
            }

            Directory.Delete(path, true);
        }

        /// <summary>
        /// Null when the path is empty, has no valid root, or its drive isn't ready.
        /// </summary>
        public Int64? GetFreeDiskSpace(String path)
        {
            return GetDriveInfo(path)?.AvailableFreeSpace;
        }

        public Int64? GetDriveCapacity(String path)
        {
            return GetDriveInfo(path)?.TotalSize;
        }

        public Boolean FileExists(String path)
        {
            return File.Exists(path);
        }

        public Boolean DirectoryExists(String path)
        {
            return Directory.Exists(path);
        }

        public Int64 Size(String path)
        {
            // FileInfo.Length throws FileNotFoundException when the file doesn't exist.
            var info = new FileInfo(path);
            return info.Length;
        }

        /// <summary>
        /// A file is read-only when its ReadOnly attribute is set, a directory is judged by trying
        /// to create a temporary file in it, and a path that is neither returns false.
        /// </summary>
        public Boolean IsReadOnly(String path)
        {
            if (File.Exists(path))
            {
                return File.GetAttributes(path).HasFlag(FileAttributes.ReadOnly);
            }

            if (Directory.Exists(path))
            {
                String tempFile = Path.Combine(path, Path.GetRandomFileName());

                try
                {
                    // The file is deleted as soon as its stream is disposed, so the probe leaves
                    // nothing behind; any exception while creating it counts as read-only.
                    using (File.Create(tempFile, 1, FileOptions.DeleteOnClose))
                    {
                        return false;
                    }
                }
                catch
                {
                    return true;
                }
            }

            return false;
        }

        public void CopyFile(String sourcePath, String destinationPath, CopyProgressDelegate progress)
        {
            EnsureDirectoryExists(destinationPath);

            if (File.Exists(destinationPath))
            {
                try
                {
                    // Clearing attributes on an existing destination removes a ReadOnly flag that
                    // would otherwise block overwriting it.
                    File.SetAttributes(destinationPath, FileAttributes.Normal);
                }
                catch (UnauthorizedAccessException)
                {
                    // The user may have write access to the folder, so try to continue. If not, the copy will fail
                }
            }

            var timer = new Stopwatch();
            // Read once before copying; every progress report uses this as its total rather than
            // the callback's totalFileSize.
            var size = new FileInfo(sourcePath).Length;

            NativeMethods.CopyProgressRoutine copyProgress = (totalFileSize, totalBytesTransferred, streamSize, streamBytesTransferred, dwStreamNumber, dwCallbackReason, hSourceFile, hDestinationFile, lpData) =>
            {
                if (progress != null)
                {
                    // The stopwatch starts on the first callback, so the first report has zero
                    // elapsed time and a rate of 0.
                    if (!timer.IsRunning)
                    {
                        timer.Start();
                    }

                    var sent = (long)totalBytesTransferred;
                    var speed = 0.0;
                    if (timer.Elapsed.TotalSeconds > 0)
                    {
                        // Rate is bytes per second since the first callback: 10,000,000 bytes
                        // after 2 seconds gives 5,000,000.
                        speed = sent / timer.Elapsed.TotalSeconds;
                    }

                    progress(new TransferProgressBytes(sent, size, speed));
                }

                // Always asks the copy to continue, so progress reporting cannot cancel it.
                return NativeMethods.CopyProgressResult.PROGRESS_CONTINUE;
            };

            // A failed copy raises an exception, so callers such as MoveFile keep the source.
            if (!NativeMethods.CopyFile(sourcePath, destinationPath, copyProgress, IntPtr.Zero))
            {
                throw new IOException("Failed to copy file: " + sourcePath);
            }

            try
            {
                // Resets the copy's attributes so that, for example, a read-only source doesn't
                // produce a read-only copy.
                File.SetAttributes(destinationPath, FileAttributes.Normal);
            }
            catch (UnauthorizedAccessException)
            {
                // The file has been copied at this point, and some devices may have destination folders
                // that can't get changed. So, just swallow the exception and try to continue.
            }
        }

        public void WriteFile(String path, Byte[] data)
        {
            EnsureDirectoryExists(path);

            // FileMode.Create truncates an existing file; FileShare.Read lets others read while it
            // is being written.
            using (var s = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                s.Write(data, 0, data.Length);
                // Flush(true) also flushes the operating system's buffers to disk, not just the
                // stream's own buffer.
                s.Flush(true);
            }
        }

        public void DeleteFile(String path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public void DeleteFiles(IEnumerable<String> paths)
        {
            foreach (var path in paths)
            {
                DeleteFile(path);
            }
        }

        public void MoveFile(String sourcePath, String destinationPath, CopyProgressDelegate progress)
        {
            // CopyFile throws on failure, so the source is deleted only after a complete copy.
            CopyFile(sourcePath, destinationPath, progress);

            DeleteFile(sourcePath);
        }

        public IEnumerable<String> GetRemovableDrives()
        {
            // The query is deferred, so drives are enumerated and checked again each time the
            // result is iterated.
            return DriveInfo.GetDrives().Where(x => x.DriveType == DriveType.Removable && x.IsReady).Select(x => x.Name);
        }

        public Int64 GetDirectorySize(String path)
        {
            var directory = new DirectoryInfo(path);
            // Sums the file lengths in this directory plus the recursive size of each
            // subdirectory; a missing directory makes GetFiles throw.
            return directory.GetFiles().Sum(file => file.Length) + directory.GetDirectories().Sum(x => GetDirectorySize(x.FullName));
        }

        private static DriveInfo GetDriveInfo(String path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return null;
            }

            String pathRoot;
            try
            {
                pathRoot = Path.GetPathRoot(path);
            }
            catch (ArgumentException)
            {
                // Malformed paths that make GetPathRoot throw ArgumentException give null instead
                // of an exception.
                return null;
            }

            var info = new DriveInfo(pathRoot);

            // An unready drive, such as a removable drive with no media, throws when its space is
            // read, so it is reported as null.
            if (!info.IsReady)
            {
                return null;
            }

            return info;
        }

        private static void EnsureDirectoryExists(String path)
        {
            if (String.IsNullOrWhiteSpace(path))
            {
                return;
            }

            // The argument is a file path; only its parent directory is created, and
            // CreateDirectory does nothing when that directory already exists.
            var directory = Path.GetDirectoryName(path);
            if (!String.IsNullOrWhiteSpace(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        /// <summary>
        /// Progress values for a byte-based copy: completed bytes, total bytes and the rate in
        /// bytes per second.
        /// </summary>
        private class TransferProgressBytes : ITransferProgress
        {
            public Double Completed { get; }

            public Double Total { get; }

            public Double Rate { get; }

            public Units Units => Units.Bytes;

            public TransferProgressBytes(long sent, long total, double speed)
            {
                Completed = sent;
                Total = total;
                Rate = speed;
            }
        }
    }
}
