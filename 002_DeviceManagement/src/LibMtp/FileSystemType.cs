/*
 * MTP storage file system kinds, held in 16 bits to match the storage record.
 */
namespace DeviceManagement.LibMtp
{
    internal enum FilesystemType : ushort
    {
        Undefined = 0x0000,
        GenericFlat = 0x0001,
        GenericHierarchical = 0x0002,
        DCF = 0x0003
    }
}
