/*
 * Numbers each kind of FIT file a device can hold, so that a file type read from the device maps
 * onto a named member. Explicit values run from 1 to 56 and then 240, with gaps at 24, 26 and 27.
 * The members after UserProfile take their numbers by counting on from 240.
 */
namespace Dorleren.Omt.Device.DataTypes
{
    /// <summary>
    /// Type of Fit file on the device
    /// Corresponds to Fit::DataType
    /// </summary>
    public enum FitDataType
    {
        /// <summary>
        /// Listed first but numbered 255, so default(FitDataType), which is 0, matches no named
        /// member; compare against Invalid explicitly rather than relying on zero.
        /// </summary>
        Invalid                 = 255,
        Device                  = 1,
        Settings                = 2,
        Sports                  = 3,
        Activities              = 4,
        Workouts                = 5,
        Courses                 = 6,
        Schedules               = 7,
        Locations               = 8,
        Weight                  = 9,
        Totals                  = 10,
        Goals                   = 11,
        Map                     = 12,
        Debug                   = 13,
        BloodPressure           = 14,
        Monitoring              = 15,
        BroadcastDefinitions    = 16,
        UIQuestionLibrary       = 17,
        UIActiveQuestion        = 18,
        UIResponse              = 19,
        ActivitySummary         = 20,
        Glucose                 = 21,
        TrackingRecords         = 22,
        TrackingEvents          = 23,
        /// <summary>
        /// Numbers 24, 26 and 27 have no member, so such values cast from device data print as bare
        /// numbers.
        /// </summary>
        Vector                  = 25,
        MonitoringDaily         = 28,
        PersonalRecords         = 29,
        DailyAlert              = 30,
        RawData                 = 31,
        FitFileMonitoringB      = 32,
        MultiSport              = 33,
        SegmentLeaders          = 34,
        SegmentList             = 35,
        Swing                   = 36,
        GolfClub                = 37,
        Score                   = 38,
        Adjustment              = 39,
        Configuration           = 40,
        SettingsChangeLog       = 41,
        Iop                     = 42,
        Dog                     = 43,
        BiometricData           = 44,
        BatSwing                = 45,
        Roster                  = 46,
        DivePlan                = 47,
        HsaData                 = 48,
        Sleep                   = 49,
        SoftwareInventory       = 50,
        ChallengeResult         = 51,
        UserBehaviorLog         = 52,
        ShotRoundInfo           = 53,
        ShotData                = 54,
        ShotScorecard           = 55,
        PaceBands               = 56,
        UserProfile             = 240,
        /// <summary>
        /// Takes 241 by counting on from UserProfile, and the members below run up to Hga at 253;
        /// the second of any two members appended after Hga would take 255 and become an alias of
        /// Invalid.
        /// </summary>
        TrackDirectory,
        // Named by the sync operations; their numbers are not in this table.
        ConnectIQApp,
        SportsNutritionData,
        ExtensionGridData,
        Fhr,
        NewFhr,
        PhysiologicalMetrics,
        Report,
        Sensor,
        SensorLog,
        TrainingDataCustomization,
        Tanita,
        Hga
    }
}
