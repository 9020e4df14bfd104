/*
 * Kinds of unsupported device, where 0 leaves the kind unspecified.
 */
namespace Dorleren.Omt.Device.DataTypes
{
    public enum UnsupportedDeviceType
    {
        Unspecified = 0,
        InReach = 1
    }
}
