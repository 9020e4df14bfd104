/*
 * Names an unsupported device by its kind and a string device ID.
 */
namespace Dorleren.Omt.Device.DataTypes
{
    public interface IUnsupportedDevice
    {
        UnsupportedDeviceType UnsupportedDeviceType { get; }

        string DeviceId { get; }
    }
}
