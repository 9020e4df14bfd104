namespace Dorleren.Omt.Device.DataTypes.FitSettings
{
    /// <summary>
    /// This enumeration vales map directly to FIDML enumerations for User Profile Settings on devices.
    /// The enum name is the enum typename and the returned value is the enum member.
    /// Usage:"enum.ToString + returned int"
    /// </summary>
    public enum FitSettingType
    {
        Unknown = 0,
        /// <summary>
        /// Entries 1 to 11 cover the auto, button and controller members of the bikelight enums in
        /// order.
        /// </summary>
        BikelightAutoDeceleration = 1,
        BikelightAutoPowerConservation = 2,
        BikelightButtonOverdrive = 3,
        BikelightButtonHigh = 4,
        BikelightButtonMedium = 5,
        BikelightButtonLow = 6,
        BikelightButtonFlashing = 7,
        BikelightControllerAutoOnOff = 8,
        BikelightControllerAutoLightIntensity = 9,
        BikelightControllerAutoTurnSignalCancellation = 10,
        BikelightControllerAutoBeamMode = 11,
    }
}
