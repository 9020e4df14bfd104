namespace DeviceManagement.Fit
{
    /// <summary>
    /// Maps to the value of the Bikelight.profile auto_setting_controller.SETTINGS
    /// </summary>
    public enum BikelightControllerAutoSettings : byte
    {
        /// <summary>
        /// Tells the auto setting to toggled on and off based on time of day, or gps.
        /// </summary>
        OnOff = 0,
        /// <summary>
        /// Selects the LightIntensity to be used.
        /// </summary>
        LightIntensity = 1,
        /// <summary>
        /// Enables turn signal cancellation. When enabled rear light flashes during a turn.
        /// </summary>
        TurnSignalCancellation = 2,
        /// <summary>
        /// Beam mode selection <see cref="BeamMode"/>
        /// </summary>
        BeamMode = 3,
    }
}
