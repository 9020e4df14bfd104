/*
 * Builds, once, when the Profile class is first initialized, a table from global message number to
 * a Mesg listing the fields the profile knows for that message, and answers lookups from it.
 * BuildMesgs runs from the static field initializer, calls every Create method and files each
 * result under its Num. GetMesg returns the stored layout or, for a number not filed, a new empty
 * message. Each Create method adds fields in a fixed order through Mesg.SetField and then attaches
 * subfields by list index, so the order of the SetField calls decides which index names which
 * field.
 */
using System.Collections.Generic;

namespace Dynastream.Fit
{
    public static partial class Profile
    {
        /// <summary>
        /// This is filled during type initialization: if any Create method throws, Profile fails to
        /// initialize, and that use and every later one throw TypeInitializationException.
        /// </summary>
        private static readonly Dictionary<ushort, Mesg> mesgs = BuildMesgs();

        /// <summary>
        /// The dictionary this returns is the only table the profile keeps; being readonly, the
        /// field is not reassigned afterwards.
        /// </summary>
        private static Dictionary<ushort, Mesg> BuildMesgs()
        {
            var byNum = new Dictionary<ushort, Mesg>();
            // The whole array is built before the loop starts, so every listed Create method runs
            // exactly once here.
            foreach (var mesg in new[]
            {
                CreateFileIdMesg(),
                CreateCapabilitiesMesg(),
                CreateHrmProfileMesg(),
                CreateSoftwareMesg(),
                CreateFileCapabilitiesMesg(),
                CreateMesgCapabilitiesMesg(),
                CreateFieldCapabilitiesMesg(),
                CreateFileCreatorMesg(),
                CreateMenuGroupMesg(),
                CreateMenuItemMesg(),
                CreateEventMesg(),
                CreateSourcesMesg(),
                CreateNavEventMesg(),
                CreateDeviceInfoMesg(),
                CreateTrainingFileMesg(),
                CreateFirstbeatProfileMesg(),
                CreateBikeRadarDataMesg(),
                CreateUiQuestionMesg(),
                CreateUiBarGraphOptionMesg(),
                CreateUiCommentMesg(),
                CreateUiResponseOptionMesg(),
                CreateUiActiveQuestionMesg(),
                CreateUiActiveCommentMesg(),
                CreateUiResponseMesg(),
                CreatePersonalRecordMesg(),
                CreateGlucoseTodAlertMesg(),
                CreateSwingMetricsMesg(),
                CreateSwingPathMesg(),
                CreateClubInfoMesg(),
                CreateRoundInfoMesg(),
                CreateRoundInfo2Mesg(),
                CreateRoundResultsMesg(),
                CreatePlayerHoleStatsMesg(),
                CreateCourseHoleInfoMesg(),
                CreateShotInfoMesg(),
                CreateCallbackDelayMesg(),
                CreateTrueUpMesg(),
                CreateStressLevelMesg(),
                CreateManualStressLevelMesg(),
                CreateMaxMetDataMesg(),
                CreateRecoveryTimeMesg(),
                CreateTrainingHistoryResultsMesg(),
                CreateTrainingBalanceResultsMesg(),
                CreateMetricsInfoMesg(),
                CreateRosterHeaderMesg(),
                CreateDsiConfigMesg(),
                CreateBridgeInterCalMesg(),
                CreateBridgeCalMesg(),
                CreateSpindleEnterTemperatureCalModeMesg(),
                CreateVectorCommandMesg(),
                CreateSpindleTemperatureDataMesg(),
                CreateBridgeTempCalVexMesg(),
                CreateBridgeTempCalMesg(),
                CreateAccelTempCalTempMesg(),
                CreateAccelTempCalMesg(),
                CreateTempCalErrorMesg(),
                CreateBridgeTempCalConvergenceMesg(),
                CreateSwimDebugEventMesg(),
                CreateActivityDataMesg(),
                CreateDebugTagValueMesg(),
                CreateCsvInfoMesg(),
                CreateCsvDataMesg(),
                CreateSaveOffsetsMesg(),
                CreateBridgeInterCalBinMesg(),
                CreateSpindleForceSelfCheckMesg(),
                CreateVectorResearchLogMesg(),
                CreateVector3InterCalSampleMesg(),
                CreateVector3CalMesg(),
                CreateDeviceFieldMapMesg(),
                CreateAudioPromptSettingsEventMesg(),
                CreateDiveSummaryMesg(),
                CreateChallengeMesg(),
                CreateChallengeParticipantMesg(),
                CreateSoftwareImageMesg(),
                CreateHeatAltitudeAcclimatizationMesg(),
                CreateLivingAltitudeMesg(),
                CreateDogBarkQualityFactorMesg(),
                CreateFirstbeatMetadataMesg(),
                CreateAadAccelFeaturesMesg(),
                CreateBeatIntervalsMesg(),
                CreateSystemUserBehaviorMesg(),
                CreateMusicUserBehaviorMesg(),
                CreatePaymentUserBehaviorMesg(),
                CreateSportSettingsMesg(),
                CreateRespirationRateMesg(),
                CreateRespirationRateWakeAverageMesg(),
                CreateGunProfileMesg(),
                CreateSensorProfileMesg(),
                CreateWatchfaceSettingsMesg(),
                CreateBikelightAutoSettingsMesg(),
                CreateBikelightButtonSettingsMesg(),
                CreateBikelightControllerAutoSettingsMesg(),
                CreateOhrSettingsMesg(),
                CreateGcQueueInfoMesg(),
                CreateBikeRadarSettingsMesg(),
                CreateTimeInZoneMesg(),
                CreateVideoSettingsMesg(),
                CreateAlarmSettingsMesg(),
                CreateVectorSettingsMesg(),
            })
            {
                // The indexer, unlike Add, does not throw on a repeated number: a later message
                // with the same Num replaces the earlier one, so of two Create methods that share
                // a number only the one listed later is kept.
                byNum[mesg.Num] = mesg;
            }
            return byNum;
        }

        /// <summary>
        /// The profile's layout of a message number; a number the profile does not describe gives
        /// an empty message of that number, whose fields are read as the file defines them.
        /// </summary>
        public static Mesg GetMesg(ushort num)
        {
            // A known number returns the stored instance itself, so every call gets the same
            // object and any change made to it is seen by all later callers; Mesg.SetFieldValue
            // only reads a template field from it. An unknown number yields a new Mesg with no
            // fields on each call, so GetField finds nothing and SetFieldValue on a message of
            // that number returns without adding the field.
            return mesgs.TryGetValue(num, out var mesg) ? mesg : new Mesg("unknown", num);
        }

        // The messages below are the ones the program's callers read and write that the other
        // profile files do not describe; field numbers and types are the FIT format's own, except
        // where a comment says the number is this profile's.

        private static Mesg CreateFileIdMesg()
        {
            // Fields are added in the order Type, Manufacturer, Product, which puts Product at
            // FieldsList index 2 for the subfield lines below. A SetField call with a repeated
            // field number would replace an existing field instead of appending, and would shift
            // that index.
            Mesg mesg = new Mesg("FileId", MesgNum.FileId);
            mesg.SetField(new Field("Type", 0, 0, 1, 0, "", false, Type.File));
            mesg.SetField(new Field("Manufacturer", 1, 132, 1, 0, "", false, Type.Manufacturer));
            mesg.SetField(new Field("Product", 2, 132, 1, 0, "", false, Type.Uint16));
            // Product reads as a product of the maker when Manufacturer (field 1) names it or its subsidiaries.
            mesg.FieldsList[2].subfields.Add(new Subfield("DorlerenProduct", 132, 1, 0, ""));
            // The three maps share the first argument 1 and differ in the second. When a caller
            // names this subfield by its index, Mesg.GetSubfield accepts it only if CanMesgSupport
            // holds for the message; otherwise GetNumFieldValues gives 0 and GetFieldValue gives
            // null.
            mesg.FieldsList[2].subfields[0].AddMap(1, 1);
            mesg.FieldsList[2].subfields[0].AddMap(1, 15);
            mesg.FieldsList[2].subfields[0].AddMap(1, 13);
            mesg.SetField(new Field("SerialNumber", 3, 140, 1, 0, "", false, Type.Uint32z));
            mesg.SetField(new Field("TimeCreated", 4, 134, 1, 0, "", false, Type.DateTime));
            mesg.SetField(new Field("Number", 5, 132, 1, 0, "", false, Type.Uint16));
            return mesg;
        }

        private static Mesg CreateCapabilitiesMesg()
        {
            Mesg mesg = new Mesg("Capabilities", MesgNum.Capabilities);
            // Field numbers need not start at 0 or be contiguous, because Mesg looks fields up by
            // Num, not by position.
            mesg.SetField(new Field("ConnectivitySupported", 23, 140, 1, 0, "", false, Type.ConnectivityCapabilities));
            // Field 24 is this profile's number for the Wi-Fi flag.
            mesg.SetField(new Field("WifiSupported", 24, 0, 1, 0, "", false, Type.Bool));
            return mesg;
        }

        private static Mesg CreateHrmProfileMesg()
        {
            Mesg mesg = new Mesg("HrmProfile", MesgNum.HrmProfile);
            // MessageIndex is added first here and in several messages below, which puts it at
            // FieldsList index 0; its field number 254 and its list position are unrelated.
            mesg.SetField(new Field("MessageIndex", 254, 132, 1, 0, "", false, Type.MessageIndex));
            mesg.SetField(new Field("Enabled", 0, 0, 1, 0, "", false, Type.Bool));
            return mesg;
        }

        private static Mesg CreateSoftwareMesg()
        {
            Mesg mesg = new Mesg("Software", MesgNum.Software);
            mesg.SetField(new Field("MessageIndex", 254, 132, 1, 0, "", false, Type.MessageIndex));
            mesg.SetField(new Field("Version", 3, 132, 100, 0, "", false, Type.Uint16));
            mesg.SetField(new Field("PartNumber", 5, 7, 1, 0, "", false, Type.String));
            return mesg;
        }

        private static Mesg CreateFileCapabilitiesMesg()
        {
            Mesg mesg = new Mesg("FileCapabilities", MesgNum.FileCapabilities);
            mesg.SetField(new Field("MessageIndex", 254, 132, 1, 0, "", false, Type.MessageIndex));
            mesg.SetField(new Field("Type", 0, 0, 1, 0, "", false, Type.File));
            mesg.SetField(new Field("Flags", 1, 10, 1, 0, "", false, Type.FileFlags));
            mesg.SetField(new Field("Directory", 2, 7, 1, 0, "", false, Type.String));
            mesg.SetField(new Field("MaxCount", 3, 132, 1, 0, "", false, Type.Uint16));
            return mesg;
        }

        private static Mesg CreateMesgCapabilitiesMesg()
        {
            Mesg mesg = new Mesg("MesgCapabilities", MesgNum.MesgCapabilities);
            mesg.SetField(new Field("MessageIndex", 254, 132, 1, 0, "", false, Type.MessageIndex));
            mesg.SetField(new Field("File", 0, 0, 1, 0, "", false, Type.File));
            mesg.SetField(new Field("MesgNum", 1, 132, 1, 0, "", false, Type.MesgNum));
            mesg.SetField(new Field("CountType", 2, 0, 1, 0, "", false, Type.MesgCount));
            // Count is added after MessageIndex, File, MesgNum and CountType, so it sits at
            // FieldsList index 4, which is the index the subfield lines use.
            mesg.SetField(new Field("Count", 3, 132, 1, 0, "", false, Type.Uint16));
            // CountType (field 2) tells what Count counts: 0 per file, 1 at most per file, 2 at most per file type.
            mesg.FieldsList[4].subfields.Add(new Subfield("NumPerFile", 132, 1, 0, ""));
            // Each subfield is appended before its map is added, because subfields[n] is indexed
            // right after its Add; swapping the two lines would index past the end of the list.
            // Subfield indexes 0, 1 and 2 name NumPerFile, MaxPerFile and MaxPerFileType, in that
            // order.
            mesg.FieldsList[4].subfields[0].AddMap(2, 0);
            mesg.FieldsList[4].subfields.Add(new Subfield("MaxPerFile", 132, 1, 0, ""));
            mesg.FieldsList[4].subfields[1].AddMap(2, 1);
            mesg.FieldsList[4].subfields.Add(new Subfield("MaxPerFileType", 132, 1, 0, ""));
            mesg.FieldsList[4].subfields[2].AddMap(2, 2);
            return mesg;
        }

        private static Mesg CreateFieldCapabilitiesMesg()
        {
            Mesg mesg = new Mesg("FieldCapabilities", MesgNum.FieldCapabilities);
            mesg.SetField(new Field("MessageIndex", 254, 132, 1, 0, "", false, Type.MessageIndex));
            mesg.SetField(new Field("File", 0, 0, 1, 0, "", false, Type.File));
            mesg.SetField(new Field("MesgNum", 1, 132, 1, 0, "", false, Type.MesgNum));
            mesg.SetField(new Field("FieldNum", 2, 2, 1, 0, "", false, Type.Uint8));
            // Field 4 is this profile's number for the setting's scope.
            mesg.SetField(new Field("Scope", 4, 2, 1, 0, "", false, Type.Uint8));
            return mesg;
        }

        private static Mesg CreateFileCreatorMesg()
        {
            Mesg mesg = new Mesg("FileCreator", MesgNum.FileCreator);
            // FileCreator lists a single field, so SetFieldValue on any other field number of this
            // message returns without storing it.
            mesg.SetField(new Field("SoftwareVersion", 0, 132, 1, 0, "", false, Type.Uint16));
            return mesg;
        }

        private static Mesg CreateMenuGroupMesg()
        {
            // The message and its field numbers are this profile's.
            Mesg mesg = new Mesg("MenuGroup", MesgNum.MenuGroup);
            // ParentIndex shares the last argument Type.MessageIndex with MessageIndex but has
            // field number 0, which differs from 254, so SetField appends it instead of replacing.
            mesg.SetField(new Field("MessageIndex", 254, 132, 1, 0, "", false, Type.MessageIndex));
            mesg.SetField(new Field("ParentIndex", 0, 132, 1, 0, "", false, Type.MessageIndex));
            return mesg;
        }

        private static Mesg CreateMenuItemMesg()
        {
            // The message and its field numbers are this profile's.
            Mesg mesg = new Mesg("MenuItem", MesgNum.MenuItem);
            // Field numbers repeat across messages: ParentIndex is 0 in MenuGroup but 2 here. They
            // only need to be unique within one message, which is all that SetField and GetField
            // check.
            mesg.SetField(new Field("MessageIndex", 254, 132, 1, 0, "", false, Type.MessageIndex));
            mesg.SetField(new Field("MessageNumber", 0, 132, 1, 0, "", false, Type.MesgNum));
            mesg.SetField(new Field("FieldNumber", 1, 2, 1, 0, "", false, Type.Uint8));
            mesg.SetField(new Field("ParentIndex", 2, 132, 1, 0, "", false, Type.MessageIndex));
            mesg.SetField(new Field("Applicability", 3, 2, 1, 0, "", false, Type.Uint8));
            // BuildMesgs files this under 0xFF01.
            return mesg;
        }
    }
}
