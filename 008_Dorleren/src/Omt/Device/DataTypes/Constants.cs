/*
 * Holds the fixed values that the device code shares: manufacturer IDs, file paths on a device,
 * data type names, ANT-FS file data type bytes, command pipe response codes and XML namespace
 * URIs. All of these are const fields, so their values are compiled into every assembly that uses
 * them, and changing one means rebuilding those assemblies too. The one exception is FitDataTypes,
 * a static readonly table that is built when the class is initialized and maps each FitDataType
 * value to a FitDataTypeEntry. The command pipe response codes run from 0 to 3, and 0 is the
 * no-error code.
 */
namespace Dorleren.Omt.Device.DataTypes
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Global constants.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Manufacturer ID for Dorleren.
        /// </summary>
        public const ushort DorlerenManufacturerID = 1;

        /// <summary>
        /// Manufacturer ID for Dorleren when device is in Dorleren mode.
        /// </summary>
        public const ushort DorlerenBinaryManufacturerID = 2;

        /// <summary>
        /// Path to locate the Dorleren XML file on a device.
        /// </summary>
        public const string DorlerenXmlPath = @"Dorleren\DorlerenDevice.xml";

        /// <summary>
        /// Path to locate the Dorleren MTP database file on a device.
        /// </summary>
        public const string DorlerenMtpDbPath = @"bk_obj.db";
        
        /// <summary>
        /// Wi-Fi data type.
        /// </summary>
        public const string WifiDataType = "WiFiConfiguration";

        /// <summary>
        /// ANT-FS file data type of firmware files.
        /// </summary>
        public const byte AntFSFirmwareType = 1;

        /// <summary>
        /// ANT-FS file data type of FIT files.
        /// </summary>
        public const byte AntFSFitDataType = 128;

        /// <summary>
        /// Pipe attr is 0
        /// </summary>
        public const byte CommandPipeResponseNoError = 0;

        /// <summary>
        /// Pipe attr is 1
        /// </summary>
        public const byte CommandPipeResponseFailed = 1;

        /// <summary>
        /// Pipe attr is 2
        /// </summary>
        public const byte CommandPipeResponseRejected = 2;

        /// <summary>
        /// Pipe attr is 3
        /// </summary>
        public const byte CommandPipeResponseNotSupported = 3;

        /// <summary>
        /// Every row repeats its key as the first argument of its entry, and a new row should keep
        /// that pairing. The second argument is a FIT_TYPE_ string whose numbers are not
        /// consecutive, since 24, 26 and 27 are absent, so a row's number cannot be worked out from
        /// its position. The third argument is empty except for Device, Activities, Workouts,
        /// Courses, Goals and UserProfile. Invalid has both strings empty, and UserProfile has no
        /// FIT_TYPE_ string. Adding the same key twice makes the collection initializer throw
        /// ArgumentException during class initialization, which reaches callers as
        /// TypeInitializationException.
        /// </summary>
        public static readonly Dictionary<FitDataType, FitDataTypeEntry> FitDataTypes =
            new Dictionary<FitDataType, FitDataTypeEntry> {
                { FitDataType.Invalid,              new FitDataTypeEntry(FitDataType.Invalid,               string.Empty,     string.Empty) },

                { FitDataType.Device,               new FitDataTypeEntry(FitDataType.Device,                "FIT_TYPE_1",     "FitBinary") },
                { FitDataType.Settings,             new FitDataTypeEntry(FitDataType.Settings,              "FIT_TYPE_2",     String.Empty) },
                { FitDataType.Sports,               new FitDataTypeEntry(FitDataType.Sports,                "FIT_TYPE_3",     String.Empty) },
                { FitDataType.Activities,           new FitDataTypeEntry(FitDataType.Activities,            "FIT_TYPE_4",     "FitnessHistory") },
                { FitDataType.Workouts,             new FitDataTypeEntry(FitDataType.Workouts,              "FIT_TYPE_5",     "FitnessWorkouts") },
                { FitDataType.Courses,              new FitDataTypeEntry(FitDataType.Courses,               "FIT_TYPE_6",     "FitnessCourses") },
                { FitDataType.Schedules,            new FitDataTypeEntry(FitDataType.Schedules,             "FIT_TYPE_7",     String.Empty) },
                { FitDataType.Locations,            new FitDataTypeEntry(FitDataType.Locations,             "FIT_TYPE_8",     String.Empty) },
                { FitDataType.Weight,               new FitDataTypeEntry(FitDataType.Weight,                "FIT_TYPE_9",     String.Empty) },
                { FitDataType.Totals,               new FitDataTypeEntry(FitDataType.Totals,                "FIT_TYPE_10",    String.Empty) },
                { FitDataType.Goals,                new FitDataTypeEntry(FitDataType.Goals,                 "FIT_TYPE_11",    "FitnessActivityGoals") },
                { FitDataType.Map,                  new FitDataTypeEntry(FitDataType.Map,                   "FIT_TYPE_12",    String.Empty) },
                { FitDataType.Debug,                new FitDataTypeEntry(FitDataType.Debug,                 "FIT_TYPE_13",    String.Empty) },
                { FitDataType.BloodPressure,        new FitDataTypeEntry(FitDataType.BloodPressure,         "FIT_TYPE_14",    String.Empty) },
                { FitDataType.Monitoring,           new FitDataTypeEntry(FitDataType.Monitoring,            "FIT_TYPE_15",    String.Empty) },
                { FitDataType.BroadcastDefinitions, new FitDataTypeEntry(FitDataType.BroadcastDefinitions,  "FIT_TYPE_16",    String.Empty) },
                { FitDataType.UIQuestionLibrary,    new FitDataTypeEntry(FitDataType.UIQuestionLibrary,     "FIT_TYPE_17",    String.Empty) },
                { FitDataType.UIActiveQuestion,     new FitDataTypeEntry(FitDataType.UIActiveQuestion,      "FIT_TYPE_18",    String.Empty) },
                { FitDataType.UIResponse,           new FitDataTypeEntry(FitDataType.UIResponse,            "FIT_TYPE_19",    String.Empty) },
                { FitDataType.ActivitySummary,      new FitDataTypeEntry(FitDataType.ActivitySummary,       "FIT_TYPE_20",    String.Empty) },
                { FitDataType.Glucose,              new FitDataTypeEntry(FitDataType.Glucose,               "FIT_TYPE_21",    String.Empty) },
                { FitDataType.TrackingRecords,      new FitDataTypeEntry(FitDataType.TrackingRecords,       "FIT_TYPE_22",    String.Empty) },
                { FitDataType.TrackingEvents,       new FitDataTypeEntry(FitDataType.TrackingEvents,        "FIT_TYPE_23",    String.Empty) },
                { FitDataType.Vector,               new FitDataTypeEntry(FitDataType.Vector,                "FIT_TYPE_25",    String.Empty) },
                { FitDataType.MonitoringDaily,      new FitDataTypeEntry(FitDataType.MonitoringDaily,       "FIT_TYPE_28",    String.Empty) },
                { FitDataType.PersonalRecords,      new FitDataTypeEntry(FitDataType.PersonalRecords,       "FIT_TYPE_29",    String.Empty) },
                { FitDataType.DailyAlert,           new FitDataTypeEntry(FitDataType.DailyAlert,            "FIT_TYPE_30",    String.Empty) },
                { FitDataType.RawData,              new FitDataTypeEntry(FitDataType.RawData,               "FIT_TYPE_31",    String.Empty) },
                { FitDataType.FitFileMonitoringB,   new FitDataTypeEntry(FitDataType.FitFileMonitoringB,    "FIT_TYPE_32",    String.Empty) },
                { FitDataType.MultiSport,           new FitDataTypeEntry(FitDataType.MultiSport,            "FIT_TYPE_33",    String.Empty) },
                { FitDataType.SegmentLeaders,       new FitDataTypeEntry(FitDataType.SegmentLeaders,        "FIT_TYPE_34",    String.Empty) },
                { FitDataType.SegmentList,          new FitDataTypeEntry(FitDataType.SegmentList,           "FIT_TYPE_35",    String.Empty) },
                { FitDataType.Swing,                new FitDataTypeEntry(FitDataType.Swing,                 "FIT_TYPE_36",    String.Empty) },
                { FitDataType.GolfClub,             new FitDataTypeEntry(FitDataType.GolfClub,              "FIT_TYPE_37",    String.Empty) },
                { FitDataType.Score,                new FitDataTypeEntry(FitDataType.Score,                 "FIT_TYPE_38",    String.Empty) },
                { FitDataType.Adjustment,           new FitDataTypeEntry(FitDataType.Adjustment,            "FIT_TYPE_39",    String.Empty) },
                { FitDataType.Configuration,        new FitDataTypeEntry(FitDataType.Configuration,         "FIT_TYPE_40",    String.Empty) },
                { FitDataType.SettingsChangeLog,    new FitDataTypeEntry(FitDataType.SettingsChangeLog,     "FIT_TYPE_41",    String.Empty) },
                { FitDataType.Iop,                  new FitDataTypeEntry(FitDataType.Iop,                   "FIT_TYPE_42",    String.Empty) },
                { FitDataType.Dog,                  new FitDataTypeEntry(FitDataType.Dog,                   "FIT_TYPE_43",    String.Empty) },
                { FitDataType.BiometricData,        new FitDataTypeEntry(FitDataType.BiometricData,         "FIT_TYPE_44",    String.Empty) },
                { FitDataType.BatSwing,             new FitDataTypeEntry(FitDataType.BatSwing,              "FIT_TYPE_45",    String.Empty) },
                { FitDataType.Roster,               new FitDataTypeEntry(FitDataType.Roster,                "FIT_TYPE_46",    String.Empty) },
                { FitDataType.DivePlan,             new FitDataTypeEntry(FitDataType.DivePlan,              "FIT_TYPE_47",    String.Empty) },
                { FitDataType.HsaData,              new FitDataTypeEntry(FitDataType.HsaData,               "FIT_TYPE_48",    String.Empty) },
                { FitDataType.Sleep,                new FitDataTypeEntry(FitDataType.Sleep,                 "FIT_TYPE_49",    String.Empty) },
                { FitDataType.SoftwareInventory,    new FitDataTypeEntry(FitDataType.SoftwareInventory,     "FIT_TYPE_50",    String.Empty) },
                { FitDataType.ChallengeResult,      new FitDataTypeEntry(FitDataType.ChallengeResult,       "FIT_TYPE_51",    String.Empty) },
                { FitDataType.UserBehaviorLog,      new FitDataTypeEntry(FitDataType.UserBehaviorLog,       "FIT_TYPE_52",    String.Empty) },
                { FitDataType.ShotRoundInfo,        new FitDataTypeEntry(FitDataType.ShotRoundInfo,         "FIT_TYPE_53",    String.Empty) },
                { FitDataType.ShotData,             new FitDataTypeEntry(FitDataType.ShotData,              "FIT_TYPE_54",    String.Empty) },
                { FitDataType.ShotScorecard,        new FitDataTypeEntry(FitDataType.ShotScorecard,         "FIT_TYPE_55",    String.Empty) },
                { FitDataType.PaceBands,            new FitDataTypeEntry(FitDataType.PaceBands,             "FIT_TYPE_56",    String.Empty) },

                { FitDataType.UserProfile,          new FitDataTypeEntry(FitDataType.UserProfile,           string.Empty,     "FitnessUserProfile") },
            };

        /// <summary>
        /// DefaultNsUrl
        /// </summary>
        public const string DefaultNSUrl = "http://www.vendor.example/xmlschemas/DorlerenDevice/v2";

        /// <summary>
        /// DTLXNSUrl
        /// </summary>
        public const string DTLXNSUrl = "http://www.vendor.example/xmlschemas/DorlerenDeviceExtensions/DataTypeLocation/v1";

        /// <summary>
        /// DeviceXNSUrl
        /// </summary>
        public const string DeviceXNSUrlV1 = "http://www.vendor.example/xmlschemas/DorlerenDeviceExtensions/v1";

        /// <summary>
        /// DeviceXNSUrl
        /// </summary>
        public const string DeviceXNSUrlV2 = "http://www.vendor.example/xmlschemas/DorlerenDeviceExtensions/v2";

        /// <summary>
        /// LangXNSUrl
        /// </summary>
        public const string LangXNSUrl = "http://www.vendor.example/xmlschemas/Language/v1";

        /// <summary>
        /// OEMDeviceXNSUrl
        /// </summary>
        public const string OEMDeviceXNSUrl = "http://www.vendor.example/xmlschemas/DorlerenOEMDeviceExtensions/v1";

        /// <summary>
        /// SupportedDeviceLanguagesURL
        /// </summary>
        public const string SupportedDeviceLanguagesURL = "http://www.vendor.example/xmlschemas/SupportedDeviceLanguages/v1";

        /// <summary>
        /// StorageLocationsURLV1
        /// </summary>
        public const string StorageLocationsURLV1 = "http://www.vendor.example/xmlschemas/DorlerenDeviceExtensions/StorageLocations/v1";

        /// <summary>
        /// StorageLocationsURLV2
        /// </summary>
        public const string StorageLocationsURLV2 = "http://www.vendor.example/xmlschemas/DorlerenDeviceExtensions/StorageLocations/v2";

        /// <summary>
        /// IqExtNs
        /// </summary>
        public const string IqExtNs = "http://www.vendor.example/xmlschemas/IqExt/v1";

        /// <summary>
        /// SpaceLimitsNS_URL
        /// </summary>
        public const string SpaceLimitsUrl = "http://www.vendor.example/xmlschemas/SpaceLimits/v1";

        /// <summary>
        /// SupportedToolsURL
        /// </summary>
        public const string SupportedToolsURLV1 = "http://www.vendor.example/xmlschemas/DorlerenDeviceExtensions/SupportedTools/v1";

        /// <summary>
        /// MediaStorage namespace
        /// </summary>
        public const string MediaStorageDescriptionNS = "http://www.vendor.example/xmlschemas/DorlerenDeviceExtensions/MediaStorage/v1";
    }
}
