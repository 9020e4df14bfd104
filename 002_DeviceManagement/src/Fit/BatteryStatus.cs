namespace DeviceManagement.Fit
{
    /// <summary>
    /// Enumerates the different battery status states.
    /// </summary>
    public enum BatteryStatus : byte
    {
        /// <summary>
        /// The device is using a new battery
        /// </summary>
        New = 1,
        /// <summary>
        /// The device is using a battery in good condition.
        /// </summary>
        Good = 2,
        /// <summary>
        /// The device is using a battery in a reasonable condition
        /// </summary>
        OK = 3,
        /// <summary>
        /// The device is using a low battery
        /// </summary>
        Low = 4,
        /// <summary>
        /// The device is using a battery in a critical condition.
        /// </summary>
        Critical = 5,
        /// <summary>
        /// The device is charging the battery.
        /// </summary>
        Charging = 6,
        /// <summary>
        /// The battery status is unknown.
        /// </summary>
        Unknown = 7,
        /// <summary>
        /// The battery status is invalid.
        /// </summary>
        Invalid = 0xFF, 
    }
}
