namespace Dorleren.Seldelia.Device.DataTypes.MountPoints
{
    public interface IMountable
    {
        IMountPoint MountPoint { get; }
    }
}
