/*
 * Battery levels rise in number from New to Critical, 6 is unused, and 255 marks an invalid
 * reading.
 */
namespace Dorleren.Omt.Device.DataTypes
{
    public enum BatteryStatus
    {
        BatteryStatus_Undefined=0,
        BatteryStatus_New=1,
        BatteryStatus_Good=2,
        BatteryStatus_OK=3,
        BatteryStatus_Low=4,
        BatteryStatus_Critical=5,
        BatteryStatus_Unknown=7,
        BatteryStatus_Invalid=255
    }
}
