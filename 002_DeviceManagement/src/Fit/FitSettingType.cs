namespace DeviceManagement.Fit
{
    /// <summary>
    /// Enumerates the different setting types available.
    /// </summary>
    public enum FitSettingType
    {
        /// <summary>
        /// Unknown setting type.
        /// </summary>
        Unknown,
        /// <summary>
        /// Maps to Bikelight.profile auto_setting_file.SETTING type Deceleration
        /// </summary>
        BikelightAutoDeceleration,
        /// <summary>
        /// Maps to Bikelight.profile auto_setting_file.SETTING type PowerConservation
        /// </summary>
        BikelightAutoPowerConservation,
        /// <summary>
        /// Maps to Bikelight.profile button_setting_file.SETTING type Overdrive
        /// </summary>
        BikelightButtonOverdrive,
        /// <summary>
        /// Maps to Bikelight.profile button_setting_file.SETTING type High
        /// </summary>
        BikelightButtonHigh,
        /// <summary>
        /// Maps to Bikelight.profile button_setting_file.SETTING type Medium
        /// </summary>
        BikelightButtonMedium,
        /// <summary>
        /// Maps to Bikelight.profile button_setting_file.SETTING type Low
        /// </summary>
        BikelightButtonLow,
        /// <summary>
        /// Maps to Bikelight.profile button_setting_file.SETTING type Flashing
        /// </summary>
        BikelightButtonFlashing,
        /// <summary>
        /// Maps to Bikelight.profile auto_settings_controller.SETTING type OnOff
        /// </summary>
        BikelightControllerAutoOnOff,
        /// <summary>
        /// Maps to Bikelight.profile auto_settings_controller.SETTING type LightIntensity
        /// </summary>
        BikelightControllerAutoLightIntensity,
        /// <summary>
        /// Maps to Bikelight.profile auto_settings_controller.SETTING type TurnSignalCancellation
        /// </summary>
        BikelightControllerAutoTurnSignalCancellation,
        /// <summary>
        /// Maps to Bikelight.profile auto_settings_controller.SETTING type BeamMode
        /// </summary>
        BikelightControllerAutoBeamMode,
        BigRideSupport,
        FlexRideSupport,
        EdgeRideSupport,
        IndoorDataSyncSupport,
    }
}
