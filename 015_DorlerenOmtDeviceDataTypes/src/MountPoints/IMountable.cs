/*
 * Anything that exposes the mount point it is connected through.
 */
namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    public interface IMountable
    {
        IMountPoint MountPoint { get; }
    }
}
