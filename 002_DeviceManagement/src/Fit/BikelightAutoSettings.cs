namespace DeviceManagement.Fit
{
    /// <summary>
    /// Maps to Bikelight.profile auto_setting_file.SETTING types for Bike light config
    /// </summary>
    public enum BikelightAutoSettings : byte
    {
        /// <summary>
        /// Deceleration light setting
        /// </summary>
        Deceleration = 0,
        /// <summary>
        /// Power Conservation light setting.
        /// </summary>
        PowerConservation = 1,
    }
}
