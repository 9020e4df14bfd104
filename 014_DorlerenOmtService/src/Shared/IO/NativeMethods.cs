/*
 * Exposes kernel32's CopyFileEx with a progress callback. CopyFile passes no copy flags and a
 * cancel flag that nothing else can set, so only the callback's return value can end a copy early.
 */
using System;
using System.Runtime.InteropServices;

namespace Dorleren.Omt.Service.Shared.IO
{
    /// <summary>
    /// The Windows file copy that reports its progress (kernel32 CopyFileEx).
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// These are the callback's return values: continue, cancel and delete the copy, stop so
        /// the copy can restart later, or go on with no further callbacks.
        /// </summary>
        internal enum CopyProgressResult : uint
        {
            PROGRESS_CONTINUE = 0,
            PROGRESS_CANCEL = 1,
            PROGRESS_STOP = 2,
            PROGRESS_QUIET = 3
        }

        internal delegate CopyProgressResult CopyProgressRoutine(
            long totalFileSize, long totalBytesTransferred, long streamSize, long streamBytesTransferred,
            uint dwStreamNumber, uint dwCallbackReason, IntPtr hSourceFile, IntPtr hDestinationFile, IntPtr lpData);

        /// <summary>
        /// SetLastError keeps the Win32 error, so Marshal.GetLastWin32Error can explain a false
        /// result.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool CopyFileEx(string lpExistingFileName, string lpNewFileName, CopyProgressRoutine lpProgressRoutine,
            IntPtr lpData, ref int pbCancel, uint dwCopyFlags);

        internal static bool CopyFile(string sourcePath, string destinationPath, CopyProgressRoutine progress, IntPtr data)
        {
            var cancel = 0;
            return CopyFileEx(sourcePath, destinationPath, progress, data, ref cancel, 0);
        }
    }
}
