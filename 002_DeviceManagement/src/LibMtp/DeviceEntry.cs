using System.Runtime.InteropServices;

namespace DeviceManagement.LibMtp
{
    /// <summary>
    /// The field order must match the native device entry, because it is marshalled by layout.
    /// </summary>
    internal struct DeviceEntry
    {
        /// <summary>
        /// Strings are marshalled as ANSI char pointers, not as UTF-16.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public string Vendor;        /* Name string */
        public ushort VendorId;        /* USB vendor ID */
        [MarshalAs(UnmanagedType.LPStr)]
        public string Product;       /* Name string */
        public ushort ProductId;       /* USB Product ID */
        public uint DeviceFlags;     /* Different device flags */
    }
}
