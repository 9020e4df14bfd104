/*
 * Kinds of mount point; Unknown is 0, the default, and Device is 10.
 */
namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    public enum MountType
    {
        Unknown,
        MassStorage,
        PortableDevice,
        RenbeDexUsb,
        RenbeDexAnt,
        AntFS,
        UnreferencedVolume,
        Bluetooth,
        ConnectIq,
        NAND_FLASH,
        Device,
    };
}
