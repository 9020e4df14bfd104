/*
 * Shared constants: device file paths, vendor and product identifiers, minimum versions, and a
 * case-insensitive set of protected file names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using static System.StringComparer;

namespace DeviceManagement
{
    internal static class Constants
    {
        public const string DorlerenDeviceBinPath = "DorlerenDevice.bin";
        /// <summary>
        /// Built with Path.Combine, so the separator follows the host platform; that is why this is
        /// static readonly rather than const.
        /// </summary>
        public static readonly string DorlerenDeviceXmlPath = Path.Combine("Dorleren", "DorlerenDevice.xml");

        public const ushort DorlerenVendorId = 0x091E;
        public const ushort DorlerenDeviceProductId = 3;

        public const ushort AntStickVid = 0x0FCF;
        public static readonly ushort[] AntStickPids = { 0x1004, 0x1006, 0x1008, 0x1009 };

        /// <summary>
        /// Version compares component by component, so 1.12 is below 1.14 but above 1.9.
        /// </summary>
        public static readonly Version DorlerenDeleteMinVersion = new Version(1, 12);
        public static readonly Version DorlerenGuidMatchMinVersion = new Version(1, 14);

        // We should never allow writing, renaming, or deleting these files.
        public static readonly HashSet<string> ProtectedFiles = new HashSet<string>(OrdinalIgnoreCase)
        {
            "cpyright.txt",
        };

    }
}
