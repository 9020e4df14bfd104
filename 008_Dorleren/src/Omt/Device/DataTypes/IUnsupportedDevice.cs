/*
 * A device that is recognized but not handled, together with its kind and id.
 */
namespace Dorleren.Omt.Device.DataTypes
{
    public interface IUnsupportedDevice
    {
        UnsupportedDeviceType UnsupportedDeviceType { get; }
        string DeviceId { get; }
    }
}
