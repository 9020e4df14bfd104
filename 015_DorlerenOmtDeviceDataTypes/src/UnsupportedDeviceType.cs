/*
 * Kinds of unsupported device, with Unspecified as the zero default.
 */
namespace Dorleren.Omt.Device.DataTypes
{
    public enum UnsupportedDeviceType
    {
        Unspecified = 0,
        InReach
    }
}
