/*
 * Gives the FIT message accessors typed, byte-backed enums to return, each wrapped as a nullable
 * so that a missing field reads as null rather than as a value. Only Bool and File name values
 * other than Invalid; every other enum here declares Invalid alone, so each decoded value except
 * 0xFF appears as an unnamed member. FileIdMesg, FileCapabilitiesMesg, FieldCapabilitiesMesg and
 * MesgCapabilitiesMesg unbox field 0 straight into File, and HrmProfileMesg unboxes field 0 into
 * Bool. C# does not check enum values, so a byte such as 2 still unboxes into Bool and simply
 * matches no named member.
 */
namespace Dynastream.Fit
{
    // The FIT profile's enum types that the message classes read and set. Each is stored in
    // an enum (one byte) field, so it unboxes from the byte that the decoder reads; 0xFF is the
    // invalid value of every enum field.

    public enum Bool : byte
    {
        /// <summary>
        /// default(Bool), and so any Bool field or array element that has not been set, is False,
        /// not Invalid; code that must tell unset apart from false needs Bool? or an explicit
        /// Invalid.
        /// </summary>
        False = 0,
        True = 1,
        Invalid = 0xFF,
    }

    /// <summary>
    /// Named values cover only 4 through 7 and 0xF7. Other values, such as 0 (which is also
    /// default(File)) or 8, are still legal File values, but they fail Enum.IsDefined and ToString
    /// prints them as their number.
    /// </summary>
    public enum File : byte
    {
        Activity = 4,
        Workout = 5,
        Course = 6,
        Schedules = 7,
        /// <summary>
        /// Any value from 0xF7 through 0xFE compares greater than or equal to MfgRangeMin and below
        /// Invalid, so a test like v &gt;= File.MfgRangeMin &amp;&amp; v &lt; File.Invalid takes in
        /// exactly those eight values.
        /// </summary>
        MfgRangeMin = 0xF7,
        Invalid = 0xFF,
    }

    /// <summary>
    /// Like every enum from here to the end, this names only Invalid. default(ActivityClass) is 0,
    /// an unnamed member, and a decoded 3 prints as "3", so comparisons must use casts such as
    /// (ActivityClass)3 or the underlying byte.
    /// </summary>
    public enum ActivityClass : byte { Invalid = 0xFF }
    public enum AlertDuration : byte { Invalid = 0xFF }
    public enum AltimeterSource : byte { Invalid = 0xFF }
    public enum AppOptionsItem : byte { Invalid = 0xFF }
    public enum AutoClimbMode : byte { Invalid = 0xFF }
    public enum AutoFly : byte { Invalid = 0xFF }
    public enum AutoPause : byte { Invalid = 0xFF }
    public enum AutoStart : byte { Invalid = 0xFF }
    public enum AutoStartTimerTrigger : byte { Invalid = 0xFF }
    public enum AutolapTrigger : byte { Invalid = 0xFF }
    public enum AutomotiveAxleLockStatus : byte { Invalid = 0xFF }
    public enum AutomotiveGearSetting : byte { Invalid = 0xFF }
    public enum AutomotiveTurnIndicator : byte { Invalid = 0xFF }
    public enum Autoscroll : byte { Invalid = 0xFF }
    public enum BarkQualityFactor : byte { Invalid = 0xFF }
    public enum BatMaterial : byte { Invalid = 0xFF }
    public enum BikeDataType : byte { Invalid = 0xFF }
    public enum BikeEquipment : byte { Invalid = 0xFF }
    public enum BikeLightBeamType : byte { Invalid = 0xFF }
    public enum BikeLightLightType : byte { Invalid = 0xFF }
    public enum BikeLightModeType : byte { Invalid = 0xFF }
    public enum BikeLightNetworkConfigType : byte { Invalid = 0xFF }
    public enum BikePosition : byte { Invalid = 0xFF }
    public enum CardType : byte { Invalid = 0xFF }
    public enum DataScreen : byte { Invalid = 0xFF }
    public enum DebugEventType : byte { Invalid = 0xFF }
    public enum DebugSampleStatusType : byte { Invalid = 0xFF }
    public enum DebugSampleType : byte { Invalid = 0xFF }
    public enum DeltaTarget : byte { Invalid = 0xFF }
    public enum DisplayField : byte { Invalid = 0xFF }
    public enum DisplayMeasure : byte { Invalid = 0xFF }
    public enum DogContainmentEvent : byte { Invalid = 0xFF }
    public enum DogCorrectionSource : byte { Invalid = 0xFF }
    public enum DorlerenFilePurpose : byte { Invalid = 0xFF }
    public enum DsiMotionEventType : byte { Invalid = 0xFF }
    public enum FileImportMode : byte { Invalid = 0xFF }
    public enum FlightTimer : byte { Invalid = 0xFF }
    public enum Gender : byte { Invalid = 0xFF }
    public enum GlucoseCaloriesSubtype : byte { Invalid = 0xFF }
    public enum GlucoseFallingAlert : byte { Invalid = 0xFF }
    public enum GlucoseHealthSubtype : byte { Invalid = 0xFF }
    public enum GlucoseInfluencerType : byte { Invalid = 0xFF }
    public enum GlucoseMarkerType : byte { Invalid = 0xFF }
    public enum GlucoseMeasurementType : byte { Invalid = 0xFF }
    public enum GlucoseMedicationSubtype : byte { Invalid = 0xFF }
    public enum GlucosePeriod : byte { Invalid = 0xFF }
    public enum GlucoseRisingAlert : byte { Invalid = 0xFF }
    public enum GlucoseSampleLocation : byte { Invalid = 0xFF }
    public enum GlucoseTester : byte { Invalid = 0xFF }
    public enum Goal : byte { Invalid = 0xFF }
    public enum GolfClub : byte { Invalid = 0xFF }
    public enum GolfFairwayType : byte { Invalid = 0xFF }
    public enum GolfGreenUsedType : byte { Invalid = 0xFF }
    public enum GolfRoundPrivacyType : byte { Invalid = 0xFF }
    public enum GolfRoundType : byte { Invalid = 0xFF }
    public enum GolfScoringType : byte { Invalid = 0xFF }
    public enum GolfTeeBox : byte { Invalid = 0xFF }
    public enum GpsMode : byte { Invalid = 0xFF }
    public enum GuidanceMode : byte { Invalid = 0xFF }
    public enum HeadphonePairingEntryPoint : byte { Invalid = 0xFF }
    public enum HydrationUnits : byte { Invalid = 0xFF }
    public enum MusicCategory : byte { Invalid = 0xFF }
    public enum MusicChannels : byte { Invalid = 0xFF }
    public enum MusicEntryPoint : byte { Invalid = 0xFF }
    public enum MusicOptionEntryPoint : byte { Invalid = 0xFF }
    public enum MusicPlayerEvent : byte { Invalid = 0xFF }
    public enum MusicPopup : byte { Invalid = 0xFF }
    public enum MusicSource : byte { Invalid = 0xFF }
    public enum MusicSourceEntryPoint : byte { Invalid = 0xFF }
    public enum NavAlertType : byte { Invalid = 0xFF }
    public enum NavEvent : byte { Invalid = 0xFF }
    public enum NavigationPromptMode : byte { Invalid = 0xFF }
    public enum PaymentEntryPoint : byte { Invalid = 0xFF }
    public enum PaymentPopup : byte { Invalid = 0xFF }
    public enum Question : byte { Invalid = 0xFF }
    public enum RecalculateMode : byte { Invalid = 0xFF }
    public enum RecordTime : byte { Invalid = 0xFF }
    public enum RepCountEnabled : byte { Invalid = 0xFF }
    public enum RiderPosition : byte { Invalid = 0xFF }
    public enum RoutingMode : byte { Invalid = 0xFF }
    public enum SegmentPageType : byte { Invalid = 0xFF }
    public enum SensorLocation : byte { Invalid = 0xFF }
    public enum SensorSourceUsage : byte { Invalid = 0xFF }
    public enum SensorTechType : byte { Invalid = 0xFF }
    public enum SettingsChangeType : byte { Invalid = 0xFF }
    public enum ShaftFlex : byte { Invalid = 0xFF }
    public enum Side : byte { Invalid = 0xFF }
    /// <summary>
    /// Sport and SubSport are separate types with the same single member, so a value of one does
    /// not convert to the other without an explicit cast, even when both hold the same byte.
    /// </summary>
    public enum Sport : byte { Invalid = 0xFF }
    public enum SportEvent : byte { Invalid = 0xFF }
    public enum SubSport : byte { Invalid = 0xFF }
    public enum SwimDebugEventType : byte { Invalid = 0xFF }
    public enum SwimStroke : byte { Invalid = 0xFF }
    public enum SystemPopup : byte { Invalid = 0xFF }
    public enum TargetMode : byte { Invalid = 0xFF }
    public enum ToneFrequency : byte { Invalid = 0xFF }
    public enum TouchSensitivityType : byte { Invalid = 0xFF }
    public enum TrainingBalanceFeedbackPhrase : byte { Invalid = 0xFF }
    public enum TrainingEffectLabel : byte { Invalid = 0xFF }
    public enum TrainingHistoryTrainingLoadTrend : byte { Invalid = 0xFF }
    public enum TrainingHistoryTrainingStatus : byte { Invalid = 0xFF }
    public enum TrainingHistoryVo2maxTrend : byte { Invalid = 0xFF }
    public enum TrainingHistoryVo2maxTrendSport : byte { Invalid = 0xFF }
    public enum TrainingPageLayout : byte { Invalid = 0xFF }
    public enum TrainingPlanDifficulty : byte { Invalid = 0xFF }
    public enum TrainingPlanMethod : byte { Invalid = 0xFF }
    public enum TrainingPlanType : byte { Invalid = 0xFF }
    public enum TrainingStatusFeedbackPhrase : byte { Invalid = 0xFF }
    public enum TransitProvider : byte { Invalid = 0xFF }
    public enum VectorCommand : byte { Invalid = 0xFF }
    public enum VisibilityMode : byte { Invalid = 0xFF }
    public enum WalletStatus : byte { Invalid = 0xFF }
    /// <summary>
    /// With byte as the underlying type, casting to int gives 0 to 255, so
    /// (int)WhrmAntDeviceDataType.Invalid is 255. Casting an int variable holding 511 in an
    /// unchecked context keeps only the low byte, which yields Invalid.
    /// </summary>
    public enum WhrmAntDeviceDataType : byte { Invalid = 0xFF }
}
