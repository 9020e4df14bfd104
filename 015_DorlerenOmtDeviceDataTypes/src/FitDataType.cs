namespace Dorleren.Omt.Device.DataTypes
{
    /// <summary>
    /// FIT file data type numbers. The gaps are on purpose, so do not renumber, because the values
    /// are compared numerically.
    /// </summary>
    public enum FitDataType
    {
        /// <summary>
        /// Invalid is 0xFF and UserProfile is 0xF0, well outside the sequential range.
        /// </summary>
        Invalid = 0xFF,
        Device = 1, //Dorleren_FIT file_id_definition
        Settings = 2, //Dorleren_FIT device_settings_definition
        Sports = 3,
        Activities = 4,
        Workouts = 5, //Dorleren_FIT workout_definition
        Courses = 6,
        Schedules = 7, //Dorleren_FIT sport_settings_definition
        Locations = 8,
        Weight = 9,
        Totals = 10, //Dorleren_FIT totals_definition
        Goals = 11,
        Map = 12,
        Debug = 13, //Dorleren_FIT device_info_definition
        BloodPressure = 14, //a.k.a. BpTest
        Monitoring = 15, //Dorleren_FIT monitoring_definition
        BroadcastDefinitions = 16, //a.k.a. Virb_Wireless_Configuration
        UIQuestionLibrary = 17, //a.k.a. UiQuestionLibrary
        UIActiveQuestion = 18, //a.k.a. UiActiveQuestion
        UIResponse = 19, //a.k.a. UiResponse
        ActivitySummary = 20,
        Glucose = 21, //a.k.a. GlucoseManualEntry
        TrackingRecords = 22, //a.k.a Tracking
        TrackingEvents = 23, //a.k.a BikerMessage
        Vector = 25,
        MonitoringDaily = 28, //Dorleren_FIT monitoring_daily_definition
        PersonalRecords = 29,
        DailyAlert = 30, //a.k.a. Reminders
        RawData = 31, //Dorleren_FIT raw_data_definition
        FitFileMonitoringB = 32, //a.k.a. MonitoringTodayFile
        MultiSport = 33,
        SegmentLeaders = 34,
        SegmentList = 35,
        Swing = 36,
        GolfClub = 37,
        Score = 38,
        Adjustment = 39,
        Configuration = 40,
        SettingsChangeLog = 41, //a.k.a. LogRec
        Iop = 42,
        Dog = 43,
        BiometricData = 44,
        BatSwing = 45,
        Roster = 46,
        DivePlan = 47,
        HsaData = 48,
        Sleep = 49,
        SoftwareInventory = 50, //a.k.a. Software_History
        ChallengeResult = 51, //a.k.a Challenge results
        UserBehaviorLog = 52, //a.k.a UserBehaviorLog
        ShotRoundInfo = 53,
        ShotData = 54,
        ShotScorecard = 55,
        PaceBands = 56, //a.k.a PaceFile
        ECG = 61,
        UserProfile = 0xF0,
    }
}
