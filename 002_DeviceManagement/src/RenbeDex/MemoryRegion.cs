using System.Runtime.InteropServices;

namespace DeviceManagement.RenbeDex
{
    /// <summary>
    /// One region of the product inventory as the native GetProductInventory fills it: the software
    /// part in it and its version (hundredths, e.g. 250 is 2.50).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct MemoryRegion
    {
        public uint Id;
        public ushort Version;
        public InventoryType Attributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string CurrentPartNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 13)]
        public string ExpectedPartNumber;
    }
}
