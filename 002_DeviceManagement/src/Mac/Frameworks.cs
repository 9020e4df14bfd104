using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DeviceManagement.Mac
{
    /// <summary>
    /// The CoreFoundation functions the volume watcher calls.
    /// </summary>
    internal static class CoreFoundation
    {
        [DllImport(Constants.CoreFoundationLibrary)]
        public static extern OwnedCFMutableArray CFArrayCreateMutable(IntPtr allocator, long capacity, IntPtr callBacks);

        [DllImport(Constants.CoreFoundationLibrary)]
        public static extern void CFArrayAppendValue(CFMutableArray theArray, CFObject value);

        [DllImport(Constants.CoreFoundationLibrary)]
        public static extern OwnedCFString CFURLCopyFileSystemPath(CFUrl anURL, int pathStyle);

        [DllImport(Constants.CoreFoundationLibrary)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool CFBooleanGetValue(CFObject boolean);
    }

    /// <summary>
    /// The DiskArbitration functions the volume watcher calls.
    /// </summary>
    internal static class DiskArbitration
    {
        private const string DiskArbitrationLibrary = "DiskArbitration.framework/DiskArbitration";

        public delegate void DiskDescriptionChangedCallback(IntPtr disk, IntPtr keys, IntPtr context);

        public delegate void DiskDisappearedCallback(IntPtr disk, IntPtr context);

        [DllImport(DiskArbitrationLibrary)]
        public static extern OwnedDASession DASessionCreate(IntPtr allocator);

        [DllImport(DiskArbitrationLibrary)]
        public static extern OwnedCFObject DADiskCreateFromVolumePath(IntPtr allocator, DASession session, CFUrl path);

        [DllImport(DiskArbitrationLibrary)]
        public static extern OwnedCFDictionary DADiskCopyDescription(DADisk disk);

        [DllImport(DiskArbitrationLibrary)]
        public static extern void DARegisterDiskDescriptionChangedCallback(DASession session, IntPtr match, CFMutableArray watch, DiskDescriptionChangedCallback callback, IntPtr context);

        [DllImport(DiskArbitrationLibrary)]
        public static extern void DARegisterDiskDisappearedCallback(DASession session, IntPtr match, DiskDisappearedCallback callback, IntPtr context);
    }

    internal abstract partial class CFString
    {
        /// <summary>
        /// The string's UTF-8 text, or null when it does not fit the buffer.
        /// </summary>
        private unsafe string GetString()
        {
            int size = (int)CFStringGetLength(this) * 4 + 1;
            var buffer = new byte[size];
            fixed (byte* p = buffer)
            {
                if (!CFStringGetCString(this, p, (IntPtr)size, CFStringEncoding.kCFStringEncodingUTF8))
                {
                    return null;
                }
            }

            return Encoding.UTF8.GetString(buffer, 0, Array.IndexOf(buffer, (byte)0));
        }
    }
}
