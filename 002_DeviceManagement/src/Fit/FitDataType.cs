namespace DeviceManagement.Fit
{
    /// <summary>
    /// Maps to the Fit Profile.xlsx MesgNum.DataType.Value
    /// </summary>
    public enum FitDataType
    {
        /// <summary>
        /// Invalid data type
        /// </summary>
        Invalid = 0xFF,
        /// <summary>
        /// Device data type. Corresponds to DeviceF.dat file.
        /// </summary>
        Device = 1,
        /// <summary>
        /// Device settings type. Corresponds to DeviceS.dat file.
        /// </summary>
        Settings = 2, 
        /// <summary>
        /// Sports settings type. Corresponds to Sport.dat file.
        /// </summary>
        Sports = 3,
        /// <summary>
        /// The numeric values are fixed by the FIT profile, so they must not be renumbered.
        /// </summary>
        Activities = 4,
        Workouts = 5,
        Courses = 6,
        Schedules = 7,
        Locations = 8,
        Weight = 9,
        Totals = 10,
        Goals = 11,
        Map = 12,
        Debug = 13,
        BloodPressure = 14,
        /// <summary>
        /// RHR data type.
        /// </summary>
        Monitoring = 15,
        BroadcastDefinitions = 16, 
        UIQuestionLibrary = 17, 
        UIActiveQuestion = 18, 
        UIResponse = 19, 
        ActivitySummary = 20,
        Glucose = 21,
        TrackingRecords= 22,
        TrackingEvents= 23,
        /// <summary>
        /// Values 24, 26 and 27 are not defined here; a cast to any of them gives an unnamed enum
        /// value.
        /// </summary>
        Vector = 25,
        MonitoringDaily = 28, 
        PersonalRecords = 29, 
        DailyAlert = 30, 
        RawData = 31, 
        /// <summary>
        /// Monitoring data type on legacy High-Sierra devices.
        /// </summary>
        FitFileMonitoringB = 32, 
        /// <summary>
        /// Entries without a summary follow the profile data type of the same name.
        /// </summary>
        MultiSport = 33, 
        SegmentLeaders = 34, 
        SegmentList = 35, 
        Swing = 36, 
        GolfClub = 37, 
        Score = 38, 
        Adjustment = 39,
        Configuration = 40,
        /// <summary>
        /// Corresponds to SettingsChangeLog.dat file.
        /// </summary>
        SettingsChangeLog = 41,
        Iop = 42,
        Dog = 43,
        BiometricData = 44,
        BatSwing = 45,
        Roster = 46,
        DivePlan = 47, 
        HsaData = 48, 
        Sleep = 49, 
        SoftwareInventory = 50,
        /// <summary>
        /// Corresponds to ChallengeResult.dat file.
        /// </summary>
        ChallengeResult = 51,
        /// <summary>
        /// Corresponds to UserBehaviorLog.dat file.
        /// </summary>
        UserBehaviorLog = 52,
        ShotRoundInfo = 53,
        ShotData = 54,
        ShotScorecard = 55,
        PaceBands = 56,
        /// <summary>
        /// Corresponds to User.dat and UserB.dat
        /// </summary>
        UserProfile = 0xF0,
    }
}
