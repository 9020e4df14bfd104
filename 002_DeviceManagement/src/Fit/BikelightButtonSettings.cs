namespace DeviceManagement.Fit
{
    /// <summary>
    /// Maps to Bikelight.profile button_setting_file.SETTING value types
    /// </summary>
    public enum BikelightButtonSettings : byte
    {
        /// <summary>
        /// Overdrive light mode
        /// </summary>
        Overdrive = 0,
        /// <summary>
        /// High light mode
        /// </summary>
        High = 1,
        /// <summary>
        /// Medium light mode
        /// </summary>
        Medium = 2,
        /// <summary>
        /// Low light mode
        /// </summary>
        Low = 3,
        /// <summary>
        /// Flashing light mode
        /// </summary>
        Flashing =4,
    }
}
