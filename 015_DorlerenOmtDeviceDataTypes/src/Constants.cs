/*
 * Gathers values shared across the device data types code: two manufacturer IDs, relative paths to
 * a device XML file and a database file, a data type name, two AntFS type bytes, four command pipe
 * response codes, a set of namespace strings, and a table from each FitDataType to its identifier
 * and name. Everything except the table is a compile-time constant. The table is a static readonly
 * dictionary, built once by the class's static initialization before it is first read.
 */
using System.Collections.Generic;

namespace Dorleren.Omt.Device.DataTypes
{
    /// <summary>
    /// Being static, the class is implicitly sealed and abstract, so it cannot be instantiated or
    /// derived from, and every member is reached through the class name. The compiler copies each
    /// const value into every calling assembly at build time. A changed value therefore reaches
    /// another assembly only after that assembly is rebuilt, while the dictionary field is read at
    /// run time.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The manufacturer ID used by Dorleren
        /// </summary>
        public const ushort DorlerenManufacturerID = 1;

        /// <summary>
        /// The manufacturer ID used by devices related to Dorleren (but not Dorleren themselves).
        /// </summary>
        public const ushort DorlerenBinaryManufacturerID = 2;

        /// <summary>
        /// The path to the Dorleren Device XML file.
        /// </summary>
        public const string DorlerenXmlPath = @"Dorleren\DorlerenDevice.xml";

        /// <summary>
        /// Mtp device database file path
        /// </summary>
        public const string DorlerenMtpDbPath = "bk_obj.db";

        /// <summary>
        /// The name of the WIFi data type
        /// </summary>
        public const string WifiDataType = "WiFiConfiguration";

        /// <summary>
        /// AntFS firmware data type
        /// </summary>
        public const byte AntFSFirmwareType = 1;

        /// <summary>
        /// AntFS fit data type
        /// </summary>
        public const byte AntFSFitDataType = 128;

        /// <summary>
        /// The four command pipe response codes take the consecutive byte values 0 to 3, so a
        /// response byte matches at most one of them. Any byte from 4 to 255 matches none of the
        /// four.
        /// </summary>
        public const byte CommandPipeResponseNoError = 0;

        public const byte CommandPipeResponseFailed = 1;

        public const byte CommandPipeResponseRejected = 2;

        /// <summary>
        /// 3 is the highest code defined here; giving a new code any value from 0 to 3 would make
        /// it indistinguishable from an existing one.
        /// </summary>
        public const byte CommandPipeResponseNotSupported = 3;

        /// <summary>
        /// Each of these namespace strings is identified by its full text, including scheme, host,
        /// path and version segment. Changing a single character yields a different identifier, so
        /// string comparisons against the old text stop matching.
        /// </summary>
        public const string DefaultNSUrl = "http://www.dorleren.com/xmlschemas/DorlerenDevice/v2";
        public const string DTLXNSUrl = "http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/DataTypeLocation/v1";
        /// <summary>
        /// DeviceXNSUrlV1 and DeviceXNSUrlV2 differ only in their final version segment, so they
        /// are two separate identifiers. A comparison against one does not accept the other, and
        /// code that handles both versions has to test each.
        /// </summary>
        public const string DeviceXNSUrlV1 = "http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/v1";
        public const string DeviceXNSUrlV2 = "http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/v2";
        public const string LangXNSUrl = "http://www.dorleren.com/xmlschemas/Language/v1";
        public const string OEMDeviceXNSUrl = "http://www.dorleren.com/xmlschemas/DorlerenOEMDeviceExtensions/v1";
        public const string SupportedDeviceLanguagesURL = "http://www.dorleren.com/xmlschemas/SupportedDeviceLanguages/v1";
        /// <summary>
        /// StorageLocationsURLV1 and StorageLocationsURLV2 pair up the same way, differing only in
        /// the last version segment.
        /// </summary>
        public const string StorageLocationsURLV1 = "http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/StorageLocations/v1";
        public const string StorageLocationsURLV2 = "http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/StorageLocations/v2";
        public const string IqExtNs = "http://www.dorleren.com/xmlschemas/IqExt/v1"; //Used to identify the metadata content in a .iq file
        public const string SpaceLimitsUrl = "http://www.dorleren.com/xmlschemas/SpaceLimits/v1";
        /// <summary>
        /// SupportedToolsURLV1 has only a v1 form here, so there is no second version to test for.
        /// </summary>
        public const string SupportedToolsURLV1 = "http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/SupportedTools/v1";
        /// <summary>
        /// The suffixes on these names vary (NSUrl, URL, Ns, Url, NS), but every one of them holds
        /// the same kind of value, a full namespace string.
        /// </summary>
        public const string MediaStorageDescriptionNS = "http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/MediaStorage/v1";

        /// <summary>
        /// Maps each FitDataType to its entry holding an identifier string and a second name;
        /// entries with an empty second string have no such name. Invalid carries two empty
        /// strings, and UserProfile has an empty identifier but a non-empty name. Gaps in the
        /// numbering, such as 24, 26, 27 and 57 to 60, have no entry, so lookups by those types
        /// need TryGetValue or ContainsKey. Each entry passes FitDataTypeEntry the same FitDataType
        /// as its dictionary key.
        /// </summary>
        public static readonly Dictionary<FitDataType, FitDataTypeEntry> FitDataTypes = new Dictionary<FitDataType, FitDataTypeEntry>
        {
            {FitDataType.Invalid,               new FitDataTypeEntry(FitDataType.Invalid,               "",  "") },
            {FitDataType.Device,                new FitDataTypeEntry(FitDataType.Device,                "FIT_TYPE_1",  "FitBinary") },
            {FitDataType.Settings,              new FitDataTypeEntry(FitDataType.Settings,              "FIT_TYPE_2", "") },
            {FitDataType.Sports,                new FitDataTypeEntry(FitDataType.Sports,                "FIT_TYPE_3", "") },
            {FitDataType.Activities,            new FitDataTypeEntry(FitDataType.Activities,            "FIT_TYPE_4",  "FitnessHistory") },
            {FitDataType.Workouts,              new FitDataTypeEntry(FitDataType.Workouts,              "FIT_TYPE_5",  "FitnessWorkouts") },
            {FitDataType.Courses,               new FitDataTypeEntry(FitDataType.Courses,               "FIT_TYPE_6",  "FitnessCourses") },
            {FitDataType.Schedules,             new FitDataTypeEntry(FitDataType.Schedules,             "FIT_TYPE_7", "") },
            {FitDataType.Locations,             new FitDataTypeEntry(FitDataType.Locations,             "FIT_TYPE_8", "") },
            {FitDataType.Weight,                new FitDataTypeEntry(FitDataType.Weight,                "FIT_TYPE_9", "") },
            {FitDataType.Totals,                new FitDataTypeEntry(FitDataType.Totals,                "FIT_TYPE_10", "") },
            {FitDataType.Goals,                 new FitDataTypeEntry(FitDataType.Goals,                 "FIT_TYPE_11",  "FitnessActivityGoals") },
            {FitDataType.Map,                   new FitDataTypeEntry(FitDataType.Map,                   "FIT_TYPE_12", "") },
            {FitDataType.Debug,                 new FitDataTypeEntry(FitDataType.Debug,                 "FIT_TYPE_13", "") },
            {FitDataType.BloodPressure,         new FitDataTypeEntry(FitDataType.BloodPressure,         "FIT_TYPE_14", "") },
            {FitDataType.Monitoring,            new FitDataTypeEntry(FitDataType.Monitoring,            "FIT_TYPE_15", "") },
            {FitDataType.BroadcastDefinitions,  new FitDataTypeEntry(FitDataType.BroadcastDefinitions,  "FIT_TYPE_16", "") },
            {FitDataType.UIQuestionLibrary,     new FitDataTypeEntry(FitDataType.UIQuestionLibrary,     "FIT_TYPE_17", "") },
            {FitDataType.UIActiveQuestion,      new FitDataTypeEntry(FitDataType.UIActiveQuestion,      "FIT_TYPE_18", "") },
            {FitDataType.UIResponse,            new FitDataTypeEntry(FitDataType.UIResponse,            "FIT_TYPE_19", "") },
            {FitDataType.ActivitySummary,       new FitDataTypeEntry(FitDataType.ActivitySummary,       "FIT_TYPE_20", "") },
            {FitDataType.Glucose,               new FitDataTypeEntry(FitDataType.Glucose,               "FIT_TYPE_21", "") },
            {FitDataType.TrackingRecords,       new FitDataTypeEntry(FitDataType.TrackingRecords,       "FIT_TYPE_22", "") },
            {FitDataType.TrackingEvents,        new FitDataTypeEntry(FitDataType.TrackingEvents,        "FIT_TYPE_23", "") },
            {FitDataType.Vector,                new FitDataTypeEntry(FitDataType.Vector,                "FIT_TYPE_25", "") },
            {FitDataType.MonitoringDaily,       new FitDataTypeEntry(FitDataType.MonitoringDaily,       "FIT_TYPE_28", "") },
            {FitDataType.PersonalRecords,       new FitDataTypeEntry(FitDataType.PersonalRecords,       "FIT_TYPE_29", "") },
            {FitDataType.DailyAlert,            new FitDataTypeEntry(FitDataType.DailyAlert,            "FIT_TYPE_30", "") },
            {FitDataType.RawData,               new FitDataTypeEntry(FitDataType.RawData,               "FIT_TYPE_31", "") },
            {FitDataType.FitFileMonitoringB,    new FitDataTypeEntry(FitDataType.FitFileMonitoringB,    "FIT_TYPE_32", "") },
            {FitDataType.MultiSport,            new FitDataTypeEntry(FitDataType.MultiSport,            "FIT_TYPE_33", "") },
            {FitDataType.SegmentLeaders,        new FitDataTypeEntry(FitDataType.SegmentLeaders,        "FIT_TYPE_34", "") },
            {FitDataType.SegmentList,           new FitDataTypeEntry(FitDataType.SegmentList,           "FIT_TYPE_35", "") },
            {FitDataType.Swing,                 new FitDataTypeEntry(FitDataType.Swing,                 "FIT_TYPE_36", "") },
            {FitDataType.GolfClub,              new FitDataTypeEntry(FitDataType.GolfClub,              "FIT_TYPE_37", "") },
            {FitDataType.Score,                 new FitDataTypeEntry(FitDataType.Score,                 "FIT_TYPE_38", "") },
            {FitDataType.Adjustment,            new FitDataTypeEntry(FitDataType.Adjustment,            "FIT_TYPE_39", "") },
            {FitDataType.Configuration,         new FitDataTypeEntry(FitDataType.Configuration,         "FIT_TYPE_40", "") },
            {FitDataType.SettingsChangeLog,     new FitDataTypeEntry(FitDataType.SettingsChangeLog,     "FIT_TYPE_41", "") },
            {FitDataType.Iop,                   new FitDataTypeEntry(FitDataType.Iop,                   "FIT_TYPE_42", "") },
            {FitDataType.Dog,                   new FitDataTypeEntry(FitDataType.Dog,                   "FIT_TYPE_43", "") },
            {FitDataType.BiometricData,         new FitDataTypeEntry(FitDataType.BiometricData,         "FIT_TYPE_44", "") },
            {FitDataType.BatSwing,              new FitDataTypeEntry(FitDataType.BatSwing,              "FIT_TYPE_45", "") },
            {FitDataType.Roster,                new FitDataTypeEntry(FitDataType.Roster,                "FIT_TYPE_46", "") },
            {FitDataType.DivePlan,              new FitDataTypeEntry(FitDataType.DivePlan,              "FIT_TYPE_47", "") },
            {FitDataType.HsaData,               new FitDataTypeEntry(FitDataType.HsaData,               "FIT_TYPE_48", "") },
            {FitDataType.Sleep,                 new FitDataTypeEntry(FitDataType.Sleep,                 "FIT_TYPE_49", "") },
            {FitDataType.SoftwareInventory,     new FitDataTypeEntry(FitDataType.SoftwareInventory,     "FIT_TYPE_50", "") },
            {FitDataType.ChallengeResult,       new FitDataTypeEntry(FitDataType.ChallengeResult,       "FIT_TYPE_51", "") },
            {FitDataType.UserBehaviorLog,       new FitDataTypeEntry(FitDataType.UserBehaviorLog,       "FIT_TYPE_52", "") },
            {FitDataType.ShotRoundInfo,         new FitDataTypeEntry(FitDataType.ShotRoundInfo,         "FIT_TYPE_53", "") },
            {FitDataType.ShotData,              new FitDataTypeEntry(FitDataType.ShotData,              "FIT_TYPE_54", "") },
            {FitDataType.ShotScorecard,         new FitDataTypeEntry(FitDataType.ShotScorecard,         "FIT_TYPE_55", "") },
            {FitDataType.PaceBands,             new FitDataTypeEntry(FitDataType.PaceBands,             "FIT_TYPE_56", "") },
            {FitDataType.ECG,                   new FitDataTypeEntry(FitDataType.ECG,                   "FIT_TYPE_61", "") },
            {FitDataType.UserProfile,           new FitDataTypeEntry(FitDataType.UserProfile,           "",  "FitnessUserProfile") }
        };
    }
}
