/*
 * Lets a type expose the single IMountPoint it holds.
 */
namespace Dorleren.Omt.Device.DataTypes.MountPoints
{
    public interface IMountable
    {
        IMountPoint MountPoint { get; }
    }
}
