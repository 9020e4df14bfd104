/*
 * Kinds of connection a mount point can have; IsAnt and IsRenbeDex group these kinds.
 */
namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    public enum MountType
    {
        Unknown = 0,
        MassStorage = 1,
        PortableDevice = 2,
        RenbeDexUsb = 3,
        RenbeDexAnt = 4,
        AntFS = 5,
        UnreferencedVolume = 6,
    }
}
