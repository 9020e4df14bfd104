/*
 * ANT-FS file indexes; the two highest values name special files.
 */
namespace DeviceManagement.Ant
{
    internal enum FileIndex : ushort
    {
        AntfsDirectory = 0x0000,
        LapSessionDeviceData = 0x0001,
        CommandPipe = 0xFFFE,
        DorlerenBinaryData = 0xFFFF
    };
}
