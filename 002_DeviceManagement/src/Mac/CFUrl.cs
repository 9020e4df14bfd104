/*
 * Wraps CoreFoundation URL references in owned and unowned forms. It also imports
 * CFURLCreateWithFileSystemPath, whose new reference comes back as an OwnedCFUrl and is released
 * when that wrapper is disposed.
 */
using System;
using System.Runtime.InteropServices;

namespace DeviceManagement.Mac
{
    internal class OwnedCFUrl : CFUrl
    {
        public OwnedCFUrl() : base(true)
        {
        }
    }

    internal class UnownedCFUrl : CFUrl
    {
        public UnownedCFUrl() : base(false)
        {
        }
    }

    internal abstract class CFUrl : CFObject
    {
        protected CFUrl(bool ownsHandle) : base(ownsHandle)
        {
        }

        /// <summary>
        /// A zero allocator pointer selects the default CoreFoundation allocator. The path style is
        /// passed as a raw int.
        /// </summary>
        [DllImport(Constants.CoreFoundationLibrary)]
        public static extern OwnedCFUrl CFURLCreateWithFileSystemPath(
            IntPtr allocator,
            CFString filePath,
            int pathStyle,
            bool isDirectory);
    }
}
