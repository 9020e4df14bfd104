/*
 * Describes a file on a device. The one-argument constructor records a missing file, and the
 * three-argument one records an existing file with its creation date and length. Length throws
 * FileNotFoundException for a missing file rather than returning zero.
 */
using System;
using System.IO;

namespace DeviceManagement
{
    // https://www.thisisant.com/downloads/resources/?id=8199
    // https://chromium.googlesource.com/chromium/src/+/0e94f26e8/chrome/browser/media_galleries/fileapi/mtp_device_delegate_impl_win.cc#2168
    public class DeviceFileInfo
    {
        internal DeviceFileInfo(string fullName)
        {
            FullName = fullName;
        }

        internal DeviceFileInfo(string fullName, DateTime creation, long length)
            : this(fullName)
        {
            Exists = true;
            CreationDate = creation;
            _length = length;
        }

        public bool Exists { get; }
        public string FullName { get; }
        public DateTime? CreationDate { get; }

        /// <summary>
        /// Null marks a missing file, and Length relies on this.
        /// </summary>
        private readonly long?_length;

        public long Length
        {
            get => _length ?? throw new FileNotFoundException(FullName);
        }
    }
}
