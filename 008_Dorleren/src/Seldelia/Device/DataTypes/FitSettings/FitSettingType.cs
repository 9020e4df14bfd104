/*
 * Lists the kinds of setting and adds two flag enums that describe when a setting applies and its
 * scope. The using directive brings in FlagsAttribute.
 */
using System;

namespace Dorleren.Omt.Device.DataTypes.FitSettings
{
    public enum FitSettingType
    {
        /// <summary>
        /// Unknown is 0, the default value of an unset FitSettingType.
        /// </summary>
        Unknown,
        BikelightAutoDeceleration,
        BikelightAutoPowerConservation,
        BikelightButtonOverdrive,
        BikelightButtonHigh,
        BikelightButtonMedium,
        BikelightButtonLow,
        BikelightButtonFlashing,
        BikelightControllerAutoOnOff,
        BikelightControllerAutoLightIntensity,
        BikelightControllerAutoTurnSignalCancellation,
        BikelightControllerAutoBeamMode,
        LiveTracking,
        WeeklyLiveTracking,
        LiveTrackingAutoStart,
        LiveTrackingMessaging,
        LiveTrackingMapShare,
        LiveTrackingBreadCrumb,
        LiveTrackingSendLiveLink,
        WiFi,
        WiFiProxy,
        WiFiAutoUpload,
        WiFiAutoSync
    }
    [Flags]
    public enum FitSettingApplicability
    {
        /// <summary>
        /// Unknown is the empty zero value, while None is its own bit and so can be combined with
        /// others; for example, InitialSetup | Required gives 10.
        /// </summary>
        Unknown = 0,
        None = 1,
        InitialSetup = 2,
        Config = 4,
        Required = 8
    }
    [Flags]
    public enum FitSettingScope
    {
        /// <summary>
        /// Local | Global gives 6, and None (1) is a separate bit from the zero-valued Unknown.
        /// </summary>
        Unknown = 0,
        None = 1,
        Local = 2,
        Global = 4
    }
}
