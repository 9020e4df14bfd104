/*
 * A native device info record with sequential Unicode layout. Its strings are inline buffers of 13
 * and 255 characters, so field order and sizes must match.
 */
using System.Runtime.InteropServices;

namespace DeviceManagement.RenbeDex
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DeviceInfo
    {
        public uint UnitId;
        public ushort FirmwareVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string FirmwarePartNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string DisplayName;
    }
}
