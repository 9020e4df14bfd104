namespace Dorleren.Omt.Device.DataTypes
{
    /// <summary>
    /// Values 6 and 8 to 254 are not defined. Unknown (7) and Invalid (255) are different from
    /// Undefined (0).
    /// </summary>
    public enum BatteryStatus
    {
        BatteryStatus_Undefined = 0,   //!< Unknown battery state.
        BatteryStatus_New = 1,         //!< Battery has never been drained since last charge.
        BatteryStatus_Good = 2,        //!< Battery level is good.
        BatteryStatus_OK = 3,          //!< Battery level is ok.
        BatteryStatus_Low = 4,         //!< Battery level is low.
        BatteryStatus_Critical = 5,    //!< Battery level is critical. Device will shut down soon.
        BatteryStatus_Unknown = 7,     //!< Battery level is unknown.
        BatteryStatus_Invalid = 255    //!< Invalid reading.
    }
}
