/*
 * Builds the field tables for sixteen FIT message definitions: golf rounds, scores, holes and
 * shots, daily activity snapshots, stress, fitness and training metrics, recovery time, and a
 * roster header. Each private static factory makes a new Mesg from a name and a message number. It
 * then adds one Field per SetField call, giving the field name, its number within the message, a
 * base-type code, a scale, an offset, units, a boolean flag and a profile type, and returns the
 * finished Mesg. The factories share no state, may be called in any order and return a fresh
 * object on every call. Every message here ends with a Checksum field numbered 252 and a Pad field
 * numbered 251.
 */
namespace Dynastream.Fit
{   
    public static partial class Profile
    {
        /// RoundInfo messages provide additional details about golf rounds.
        private static Mesg CreateRoundInfoMesg()
        { // Local Num = 190
            ushort i;
            // The name and number given here identify this definition; every later SetField call
            // attaches one more field to this same object.
            Mesg mesg = new Mesg("RoundInfo", 190);
            i = 0;
            // Timestamp (253) and MessageIndex (254) use the FIT common field numbers, so they are
            // added ahead of the message-specific fields that count up from 0; insertion order
            // does not have to follow field number.
            mesg.SetField(new Field("Timestamp", 253, 134, 1.0, 0.0, "s", false, Profile.Type.DateTime));
            i++;
            mesg.SetField(new Field("MessageIndex", 254, 132, 1.0, 0.0, "", false, Profile.Type.MessageIndex));
            i++;
            // Message-specific fields run 0 through 29 with no gaps. FIT readers match an incoming
            // field by this number, not by its name or position, so renumbering a field would
            // misread data already written.
            mesg.SetField(new Field("GlobalCourseId", 0, 134, 1.0, 0.0, "", false, Profile.Type.Uint32));
            i++;
            // Base code 7 is paired with the String profile type for every text field in this
            // file, including TeeBoxUsed, BackNineCourseName and PlayerName.
            mesg.SetField(new Field("CourseName", 1, 7, 1.0, 0.0, "", false, Profile.Type.String));
            i++;
            // LocalTimestamp shares base code 134 with the DateTime fields; only the LocalDateTime
            // profile type marks its seconds as local time rather than UTC.
            mesg.SetField(new Field("LocalTimestamp", 2, 134, 1.0, 0.0, "s", false, Profile.Type.LocalDateTime));
            i++;
            mesg.SetField(new Field("StartTime", 3, 134, 1.0, 0.0, "s", false, Profile.Type.DateTime));
            i++;
            mesg.SetField(new Field("StopTime", 4, 134, 1.0, 0.0, "s", false, Profile.Type.DateTime));
            i++;
            // Base code 0 is used here for enum profile types and for Bool, so a field's meaning
            // comes from its profile type, not from its base code.
            mesg.SetField(new Field("ScoringMethod", 5, 0, 1.0, 0.0, "", false, Profile.Type.GolfScoringType));
            i++;
            mesg.SetField(new Field("UseHandicapScoring", 6, 0, 1.0, 0.0, "", false, Profile.Type.Bool));
            i++;
            mesg.SetField(new Field("UseStrokeCounting", 7, 0, 1.0, 0.0, "", false, Profile.Type.Bool));
            i++;
            // The par fields are single unsigned bytes, so the FIT invalid marker 0xFF leaves
            // 0–254 for real values.
            mesg.SetField(new Field("OutPar", 8, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            mesg.SetField(new Field("InPar", 9, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            mesg.SetField(new Field("TotalPar", 10, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            mesg.SetField(new Field("TeeBoxUsed", 11, 7, 1.0, 0.0, "", false, Profile.Type.String));
            i++;
            mesg.SetField(new Field("TeeBoxSlope", 12, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            // DistanceWalked has scale 10: per FIT, the stored integer is metres times 10. A raw
            // value of 12345 reads as 1234.5 m, giving 0.1 m resolution.
            mesg.SetField(new Field("DistanceWalked", 13, 134, 10.0, 0.0, "m", false, Profile.Type.Uint32));
            i++;
            mesg.SetField(new Field("StepsWalked", 14, 134, 1.0, 0.0, "steps", false, Profile.Type.Uint32));
            i++;
            mesg.SetField(new Field("BackNineGlobalCourseId", 15, 134, 1.0, 0.0, "", false, Profile.Type.Uint32));
            i++;
            mesg.SetField(new Field("BackNineCourseName", 16, 7, 1.0, 0.0, "", false, Profile.Type.String));
            i++;
            mesg.SetField(new Field("RoundType", 17, 0, 1.0, 0.0, "", false, Profile.Type.GolfRoundType));
            i++;
            mesg.SetField(new Field("ScorekeeperProfileId", 18, 134, 1.0, 0.0, "", false, Profile.Type.Uint32));
            i++;
            mesg.SetField(new Field("PlayerProfileId", 19, 134, 1.0, 0.0, "", false, Profile.Type.Uint32));
            i++;
            // A signed byte lets a course handicap be negative, for example -3 for a plus
            // handicap, within -128 to 127.
            mesg.SetField(new Field("PlayerCourseHandicap", 20, 1, 1.0, 0.0, "", false, Profile.Type.Sint8));
            i++;
            // Base code 136 pairs with Float32, so the rating is stored as a float and needs no
            // scaling.
            mesg.SetField(new Field("TeeBoxRating", 21, 136, 1.0, 0.0, "", false, Profile.Type.Float32));
            i++;
            mesg.SetField(new Field("TeeBoxType", 22, 0, 1.0, 0.0, "", false, Profile.Type.GolfTeeBox));
            i++;
            mesg.SetField(new Field("PrivacyType", 23, 0, 1.0, 0.0, "", false, Profile.Type.GolfRoundPrivacyType));
            i++;
            mesg.SetField(new Field("ClubTrackOnPutter", 24, 0, 1.0, 0.0, "", false, Profile.Type.Bool));
            i++;
            // Fields 25–28 carry the second tee box; RoundInfo2 defines the same four names with
            // the same types at numbers 0–3.
            mesg.SetField(new Field("SecondTeeBoxUsed", 25, 7, 1.0, 0.0, "", false, Profile.Type.String));
            i++;
            mesg.SetField(new Field("SecondTeeBoxSlope", 26, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            mesg.SetField(new Field("SecondTeeBoxRating", 27, 136, 1.0, 0.0, "", false, Profile.Type.Float32));
            i++;
            mesg.SetField(new Field("SecondTeeBoxType", 28, 0, 1.0, 0.0, "", false, Profile.Type.GolfTeeBox));
            i++;
            mesg.SetField(new Field("ExcludeScorecardFromStats", 29, 0, 1.0, 0.0, "", false, Profile.Type.Bool));
            i++;
            // Checksum and Pad close this message; the same two numbers and types end every
            // factory in this file.
            mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Profile.Type.Checksum));
            i++;
            mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Profile.Type.Byte));
            i++;
            return mesg;
        }

        /// This message contains extra RoundInfo fields that are only needed for two teeboxes.
        private static Mesg CreateRoundInfo2Mesg()
        { // Local Num = 286
            ushort i;
            // RoundInfo2 repeats the four second-tee-box fields with identical base codes and
            // profile types. Moving a value between the two messages only needs the number mapping
            // 25→0, 26→1, 27→2 and 28→3.
            Mesg mesg = new Mesg("RoundInfo2", 286);
            i = 0;
            mesg.SetField(new Field("Timestamp", 253, 134, 1.0, 0.0, "s", false, Profile.Type.DateTime));
            i++;
            mesg.SetField(new Field("MessageIndex", 254, 132, 1.0, 0.0, "", false, Profile.Type.MessageIndex));
            i++;
            mesg.SetField(new Field("SecondTeeBoxUsed", 0, 7, 1.0, 0.0, "", false, Profile.Type.String));
            i++;
            mesg.SetField(new Field("SecondTeeBoxSlope", 1, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            mesg.SetField(new Field("SecondTeeBoxRating", 2, 136, 1.0, 0.0, "", false, Profile.Type.Float32));
            i++;
            mesg.SetField(new Field("SecondTeeBoxType", 3, 0, 1.0, 0.0, "", false, Profile.Type.GolfTeeBox));
            i++;
            mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Profile.Type.Checksum));
            i++;
            mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Profile.Type.Byte));
            i++;
            return mesg;
        }

        /// <summary>
        /// Holds per-player round totals identified by PlayerIndex. PlayerCount travels in the same
        /// message.
        /// </summary>
        private static Mesg CreateRoundResultsMesg()
        { // Local Num = 191
            ushort i;
            Mesg mesg = new Mesg("RoundResults", 191);
            i = 0;
            mesg.SetField(new Field("Timestamp", 253, 134, 1.0, 0.0, "s", false, Profile.Type.DateTime));
            i++;
            mesg.SetField(new Field("PlayerName", 0, 7, 1.0, 0.0, "", false, Profile.Type.String));
            i++;
            mesg.SetField(new Field("PlayerIndex", 1, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            // Each half score is one unsigned byte, so each can hold at most 254 strokes.
            mesg.SetField(new Field("OutScore", 2, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            mesg.SetField(new Field("InScore", 3, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            // The totals widen to Uint16 because two one-byte halves can sum past a byte. For
            // example, 130 + 140 = 270 fits only in the wider type.
            mesg.SetField(new Field("TotalScore", 4, 132, 1.0, 0.0, "", false, Profile.Type.Uint16));
            i++;
            mesg.SetField(new Field("TotalHandicapScore", 5, 132, 1.0, 0.0, "", false, Profile.Type.Uint16));
            i++;
            // TotalGameScore is signed 16-bit (base code 131), so game scores may be negative,
            // from -32768 to 32767.
            mesg.SetField(new Field("TotalGameScore", 6, 131, 1.0, 0.0, "", false, Profile.Type.Sint16));
            i++;
            mesg.SetField(new Field("FairwaysHit", 7, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            mesg.SetField(new Field("GirCount", 8, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            mesg.SetField(new Field("TotalPutts", 9, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            mesg.SetField(new Field("PlayerCount", 10, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Profile.Type.Checksum));
            i++;
            mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Profile.Type.Byte));
            i++;
            return mesg;
        }

        /// <summary>
        /// Holds one hole's results for one player, identified by the pair PlayerIndex and
        /// HoleNumber.
        /// </summary>
        private static Mesg CreatePlayerHoleStatsMesg()
        { // Local Num = 192
            ushort i;
            Mesg mesg = new Mesg("PlayerHoleStats", 192);
            i = 0;
            mesg.SetField(new Field("Timestamp", 253, 134, 1.0, 0.0, "s", false, Profile.Type.DateTime));
            i++;
            mesg.SetField(new Field("PlayerIndex", 0, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            mesg.SetField(new Field("HoleNumber", 1, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            // The per-hole stroke counts are signed bytes; only GameScore gets a signed 16-bit
            // range, matching TotalGameScore in RoundResults.
            mesg.SetField(new Field("GrossScore", 2, 1, 1.0, 0.0, "", false, Profile.Type.Sint8));
            i++;
            mesg.SetField(new Field("HandicapScore", 3, 1, 1.0, 0.0, "", false, Profile.Type.Sint8));
            i++;
            mesg.SetField(new Field("GameScore", 4, 131, 1.0, 0.0, "", false, Profile.Type.Sint16));
            i++;
            mesg.SetField(new Field("HolePutts", 5, 1, 1.0, 0.0, "", false, Profile.Type.Sint8));
            i++;
            // Fairway and GreenUsed store enum codes, whose meanings are defined by their profile
            // types, not numeric counts.
            mesg.SetField(new Field("Fairway", 6, 0, 1.0, 0.0, "", false, Profile.Type.GolfFairwayType));
            i++;
            mesg.SetField(new Field("GreenUsed", 7, 0, 1.0, 0.0, "", false, Profile.Type.GolfGreenUsedType));
            i++;
            mesg.SetField(new Field("HandicapAllottedStrokes", 8, 1, 1.0, 0.0, "", false, Profile.Type.Sint8));
            i++;
            mesg.SetField(new Field("PenaltyStrokes", 9, 1, 1.0, 0.0, "", false, Profile.Type.Sint8));
            i++;
            mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Profile.Type.Checksum));
            i++;
            mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Profile.Type.Byte));
            i++;
            return mesg;
        }

        /// <summary>
        /// Describes a course hole: length, par, handicap rank and pin position, keyed by
        /// HoleNumber.
        /// </summary>
        private static Mesg CreateCourseHoleInfoMesg()
        { // Local Num = 193
            ushort i;
            Mesg mesg = new Mesg("CourseHoleInfo", 193);
            i = 0;
            mesg.SetField(new Field("Timestamp", 253, 134, 1.0, 0.0, "s", false, Profile.Type.DateTime));
            i++;
            mesg.SetField(new Field("HoleNumber", 0, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            // HoleDistance uses scale 100, not the 10 used for DistanceWalked, so the two need
            // different conversions. A raw 35050 reads as 350.50 m.
            mesg.SetField(new Field("HoleDistance", 1, 134, 100.0, 0.0, "m", false, Profile.Type.Uint32));
            i++;
            mesg.SetField(new Field("HolePar", 2, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            mesg.SetField(new Field("HoleHandicap", 3, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            // Semicircle coordinates are FIT signed 32-bit angles. Degrees equal semicircles × 180
            // / 2^31, so a raw 536870912 (2^29) is 45 degrees.
            mesg.SetField(new Field("PinLocationLat", 4, 133, 1.0, 0.0, "semicircles", false, Profile.Type.Sint32));
            i++;
            mesg.SetField(new Field("PinLocationLong", 5, 133, 1.0, 0.0, "semicircles", false, Profile.Type.Sint32));
            i++;
            mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Profile.Type.Checksum));
            i++;
            mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Profile.Type.Byte));
            i++;
            return mesg;
        }

        /// <summary>
        /// Records one shot, with start and stop positions in semicircles and the same
        /// PlayerIndex/HoleNumber pair used by PlayerHoleStats.
        /// </summary>
        private static Mesg CreateShotInfoMesg()
        { // Local Num = 194
            ushort i;
            Mesg mesg = new Mesg("ShotInfo", 194);
            i = 0;
            mesg.SetField(new Field("Timestamp", 253, 134, 1.0, 0.0, "s", false, Profile.Type.DateTime));
            i++;
            mesg.SetField(new Field("PlayerIndex", 0, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            mesg.SetField(new Field("HoleNumber", 1, 2, 1.0, 0.0, "", false, Profile.Type.Uint8));
            i++;
            mesg.SetField(new Field("StartLocationLat", 2, 133, 1.0, 0.0, "semicircles", false, Profile.Type.Sint32));
            i++;
            mesg.SetField(new Field("StartLocationLong", 3, 133, 1.0, 0.0, "semicircles", false, Profile.Type.Sint32));
            i++;
            mesg.SetField(new Field("StopLocationLat", 4, 133, 1.0, 0.0, "semicircles", false, Profile.Type.Sint32));
            i++;
            mesg.SetField(new Field("StopLocationLong", 5, 133, 1.0, 0.0, "semicircles", false, Profile.Type.Sint32));
            i++;
            // ClubIdUpper and ClubIdLower are two independent 4-byte fields; nothing in this
            // definition joins them into one value.
            mesg.SetField(new Field("ClubIdUpper", 6, 134, 1.0, 0.0, "", false, Profile.Type.Uint32));
            i++;
            mesg.SetField(new Field("ClubIdLower", 7, 134, 1.0, 0.0, "", false, Profile.Type.Uint32));
            i++;
            // ConfidenceLevel and AutoShotType are enum codes; ClubSensor is a Bool stored with
            // the same base code 0.
            mesg.SetField(new Field("ConfidenceLevel", 8, 0, 1.0, 0.0, "", false, Profile.Type.GolfShotConfidenceLevel));
            i++;
            mesg.SetField(new Field("AutoShotType", 9, 0, 1.0, 0.0, "", false, Profile.Type.GolfAutoShotType));
            i++;
            mesg.SetField(new Field("ClubSensor", 10, 0, 1.0, 0.0, "", false, Profile.Type.Bool));
            i++;
            mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Profile.Type.Checksum));
            i++;
            mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Profile.Type.Byte));
            i++;
            return mesg;
        }

        private static Mesg CreateCallbackDelayMesg()
        { // Local Num = 197
            ushort i;
            // Has only the common timestamp and one DateTime field, TrueUpTime, both unscaled
            // seconds.
            Mesg mesg = new Mesg("CallbackDelay", 197);
            i = 0;
            mesg.SetField(new Field("Timestamp", 253, 134, 1.0, 0.0, "s", false, Profile.Type.DateTime));
            i++;
            mesg.SetField(new Field("TrueUpTime", 0, 134, 1.0, 0.0, "s", false, Profile.Type.DateTime));
            i++;
            mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Profile.Type.Checksum));
            i++;
            mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Profile.Type.Byte));
            i++;
            return mesg;
        }

        private static Mesg CreateTrueUpMesg()
        { // Local Num = 198
            ushort i;
            // Carries a snapshot of activity totals. SnapshotTime, LocalSnapshotTime and
            // CurrentDayRestingHeartRateTimestamp each hold their own time apart from the common
            // Timestamp.
            Mesg mesg = new Mesg("TrueUp", 198);
            i = 0;
            mesg.SetField(new Field("Timestamp", 253, 134, 1.0, 0.0, "s", false, Profile.Type.DateTime));
            i++;
            mesg.SetField(new Field("SnapshotTime", 0, 134, 1.0, 0.0, "s", false, Profile.Type.DateTime));
            i++;
            // Calorie counts are unscaled Uint16, so up to 65534 kcal can be stored once 0xFFFF is
            // reserved as invalid.
            mesg.SetField(new Field("Calories", 1, 132, 1.0, 0.0, "kcal", false, Profile.Type.Uint16));
            i++;
            // Distance here uses scale 100. A raw 523456 reads as 5234.56 m.
            mesg.SetField(new Field("Distance", 2, 134, 100.0, 0.0, "m", false, Profile.Type.Uint32));
            i++;
            mesg.SetField(new Field("Steps", 3, 134, 1.0, 0.0, "steps", false, Profile.Type.Uint32));
            i++;
            mesg.SetField(new Field("ActiveCalories", 4, 132, 1.0, 0.0, "kcal", false, Profile.Type.Uint16));
            i++;
            mesg.SetField(new Field("CaloriesIn", 5, 132, 1.0, 0.0, "kcal", false, Profile.Type.Uint16));
            i++;
            // Ascent and Descent use scale 1000, giving millimetre resolution. A raw 152400 reads
            // as 152.4 m.
            mesg.SetField(new Field("Ascent", 6, 134, 1000.0, 0.0, "m", false, Profile.Type.Uint32));
            i++;
            mesg.SetField(new Field("Descent", 7, 134, 1000.0, 0.0, "m", false, Profile.Type.Uint32));
            i++;
            // Activity minutes are unscaled Uint16 counts; the weekly variants at 12 and 13 have
            // the same type.
            mesg.SetField(new Field("ModerateActivityMinutes", 8, 132, 1.0, 0.0, "minutes", false, Profile.Type.Uint16));
            i++;
            mesg.SetField(new Field("VigorousActivityMinutes", 9, 132, 1.0, 0.0, "minutes", false, Profile.Type.Uint16));
            i++;
            mesg.SetField(new Field("BmrCalories", 10, 132, 1.0, 0.0, "kcal", false, Profile.Type.Uint16));
            i++;
            mesg.SetField(new Field("LocalSnapshotTime", 11, 134, 1.0, 0.0, "", false, Profile.Type.DateTime));
            i++;
            mesg.SetField(new Field("ModerateWeeklyActivityMinutes", 12, 132, 1.0, 0.0, "minutes", false, Profile.Type.Uint16));
            i++;
            mesg.SetField(new Field("VigorousWeeklyActivityMinutes", 13, 132, 1.0, 0.0, "minutes", false, Profile.Type.Uint16));
            i++;
            mesg.SetField(new Field("CurrentDayRestingHeartRateTimestamp", 14, 134, 1.0, 0.0, "s", false, Profile.Type.DateTime));
            i++;
            // Heart rates are single unsigned bytes in bpm, so 0–254 are usable.
            mesg.SetField(new Field("RestingHeartRate", 15, 2, 1.0, 0.0, "bpm", false, Profile.Type.Uint8));
            i++;
            mesg.SetField(new Field("CurrentDayRestingHeartRate", 16, 2, 1.0, 0.0, "bpm", false, Profile.Type.Uint8));
            i++;
            mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Profile.Type.Checksum));
            i++;
            mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Profile.Type.Byte));
            i++;
            return mesg;
        }

        /// Provides stress values and recorded time of stress
        private static Mesg CreateStressLevelMesg()
        { // Local Num = 227
            ushort i;
            // Has no common Timestamp field. Each reading's time is carried in StressLevelTime,
            // field 1, instead.
            Mesg mesg = new Mesg("StressLevel", 227);
            i = 0;
            // The stress value is signed 16-bit, so negative codes can be stored next to ordinary
            // readings.
            mesg.SetField(new Field("StressLevelValue", 0, 131, 1.0, 0.0, "", false, Profile.Type.Sint16));
            i++;
            mesg.SetField(new Field("StressLevelTime", 1, 134, 1.0, 0.0, "s", false, Profile.Type.DateTime));
            i++;
            // AverageStressIntensity and BodyBattery are signed single bytes.
            mesg.SetField(new Field("AverageStressIntensity", 2, 1, 1.0, 0.0, "", false, Profile.Type.Sint8));
            i++;
            mesg.SetField(new Field("BodyBattery", 3, 1, 1.0, 0.0, "", false, Profile.Type.Sint8));
            i++;
            mesg.SetField(new Field("BodyBatteryStatus", 4, 1, 1.0, 0.0, "", false, Profile.Type.BodyBatteryStatus));
            i++;
            mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Profile.Type.Checksum));
            i++;
            mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Profile.Type.Byte));
            i++;
            return mesg;
        }

        /// Provides user entered stress values and recorded time of stress
        private static Mesg CreateManualStressLevelMesg()
        { // Local Num = 228
            ushort i;
            // Uses the same numbers and types as StressLevel for fields 0 and 1, so one decoding
            // path can read the value and time from either message.
            Mesg mesg = new Mesg("ManualStressLevel", 228);
            i = 0;
            mesg.SetField(new Field("StressLevelValue", 0, 131, 1.0, 0.0, "", false, Profile.Type.Sint16));
            i++;
            mesg.SetField(new Field("StressLevelTime", 1, 134, 1.0, 0.0, "s", false, Profile.Type.DateTime));
            i++;
            mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Profile.Type.Checksum));
            i++;
            mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Profile.Type.Byte));
            i++;
            return mesg;
        }

        private static Mesg CreateMaxMetDataMesg()
        { // Local Num = 229
            ushort i;
            // Has no common Timestamp; UpdateTime, field 0, carries the time instead.
            Mesg mesg = new Mesg("MaxMetData", 229);
            i = 0;
            mesg.SetField(new Field("UpdateTime", 0, 134, 1.0, 0.0, "", false, Profile.Type.DateTime));
            i++;
            // MaxMet has scale 65536, which makes it a 16.16 fixed-point value. A raw 3276800
            // reads as 50.0 with a resolution of 1/65536.
            mesg.SetField(new Field("MaxMet", 1, 133, 65536.0, 0.0, "", false, Profile.Type.Sint32));
            i++;
            // Vo2Max uses scale 10. A raw 523 reads as 52.3 mL/kg/min.
            mesg.SetField(new Field("Vo2Max", 2, 132, 10.0, 0.0, "mL/kg/min", false, Profile.Type.Uint16));
            i++;
            mesg.SetField(new Field("FitnessAge", 3, 1, 1.0, 0.0, "", false, Profile.Type.Sint8));
            i++;
            mesg.SetField(new Field("FitnessAgeDesc", 4, 1, 1.0, 0.0, "", false, Profile.Type.Sint8));
            i++;
            mesg.SetField(new Field("Sport", 5, 0, 1.0, 0.0, "", false, Profile.Type.Sport));
            i++;
            mesg.SetField(new Field("SubSport", 6, 0, 1.0, 0.0, "", false, Profile.Type.SubSport));
            i++;
            // AnalyzerMethod and MaxMetCategory are enum codes; CalibratedData is a Bool on the
            // same base code 0.
            mesg.SetField(new Field("AnalyzerMethod", 7, 0, 1.0, 0.0, "", false, Profile.Type.FirstbeatAnalyzerMethod));
            i++;
            mesg.SetField(new Field("MaxMetCategory", 8, 0, 1.0, 0.0, "", false, Profile.Type.MaxMetCategory));
            i++;
            mesg.SetField(new Field("CalibratedData", 9, 0, 1.0, 0.0, "", false, Profile.Type.Bool));
            i++;
            // Both alternate maximal MET values use the same 65536 scale as MaxMet, so one
            // conversion serves all three.
            mesg.SetField(new Field("MaximalMetHeatAlti", 10, 133, 65536.0, 0.0, "", false, Profile.Type.Sint32));
            i++;
            mesg.SetField(new Field("MaximalMetUncorrected", 11, 133, 65536.0, 0.0, "", false, Profile.Type.Sint32));
            i++;
            mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Profile.Type.Checksum));
            i++;
            mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Profile.Type.Byte));
            i++;
            return mesg;
        }

        /// Provides the estimated recovery time after an activity
        private static Mesg CreateRecoveryTimeMesg()
        { // Local Num = 284
            ushort i;
            // Has no common Timestamp field.
            Mesg mesg = new Mesg("RecoveryTime", 284);
            i = 0;
            // Minutes fit in Uint16, so up to 65534 minutes once 0xFFFF is reserved as invalid.
            mesg.SetField(new Field("RecoveryTimeMinutes", 0, 132, 1.0, 0.0, "", false, Profile.Type.Uint16));
            i++;
            // RecoveryTimeStart is typed Uint32 rather than DateTime, so any conversion keyed on
            // profile type will not treat it as a time.
            mesg.SetField(new Field("RecoveryTimeStart", 1, 134, 1.0, 0.0, "", false, Profile.Type.Uint32));
            i++;
            mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Profile.Type.Checksum));
            i++;
            mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Profile.Type.Byte));
            i++;
            return mesg;
        }

        private static Mesg CreateTrainingHistoryResultsMesg()
        { // Local Num = 232
            ushort i;
            // Status and trend fields are enum codes taken from their profile types; the load
            // figures are unscaled Uint16.
            Mesg mesg = new Mesg("TrainingHistoryResults", 232);
            i = 0;
            mesg.SetField(new Field("Timestamp", 253, 134, 1.0, 0.0, "", false, Profile.Type.DateTime));
            i++;
            mesg.SetField(new Field("Sport", 0, 0, 1.0, 0.0, "", false, Profile.Type.Sport));
            i++;
            mesg.SetField(new Field("SubSport", 1, 0, 1.0, 0.0, "", false, Profile.Type.SubSport));
            i++;
            mesg.SetField(new Field("TrainingStatus", 2, 0, 1.0, 0.0, "", false, Profile.Type.TrainingHistoryTrainingStatus));
            i++;
            mesg.SetField(new Field("FitnessLevelTrend", 3, 0, 1.0, 0.0, "", false, Profile.Type.TrainingHistoryVo2maxTrend));
            i++;
            mesg.SetField(new Field("LoadLevelTrend", 4, 0, 1.0, 0.0, "", false, Profile.Type.TrainingHistoryTrainingLoadTrend));
            i++;
            mesg.SetField(new Field("WeeklyTrainingLoadSum", 5, 132, 1.0, 0.0, "", false, Profile.Type.Uint16));
            i++;
            // LoadTunnelMin, LoadTunnelMax and LoadTunnelOverreaching share one unscaled Uint16
            // type, so they can be compared directly as raw values.
            mesg.SetField(new Field("LoadTunnelMin", 6, 132, 1.0, 0.0, "", false, Profile.Type.Uint16));
            i++;
            mesg.SetField(new Field("LoadTunnelMax", 7, 132, 1.0, 0.0, "", false, Profile.Type.Uint16));
            i++;
            mesg.SetField(new Field("LoadTunnelOverreaching", 8, 132, 1.0, 0.0, "", false, Profile.Type.Uint16));
            i++;
            mesg.SetField(new Field("FitnessTrendSport", 9, 0, 1.0, 0.0, "", false, Profile.Type.TrainingHistoryVo2maxTrendSport));
            i++;
            mesg.SetField(new Field("TrainingStatusFeedbackPhrase", 10, 0, 1.0, 0.0, "", false, Profile.Type.TrainingStatusFeedbackPhrase));
            i++;
            mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Profile.Type.Checksum));
            i++;
            mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Profile.Type.Byte));
            i++;
            return mesg;
        }

        private static Mesg CreateTrainingBalanceResultsMesg()
        { // Local Num = 294
            ushort i;
            // Monthly loads and their targets use different encodings, shown in the fields below.
            Mesg mesg = new Mesg("TrainingBalanceResults", 294);
            i = 0;
            mesg.SetField(new Field("Timestamp", 253, 134, 1.0, 0.0, "", false, Profile.Type.DateTime));
            i++;
            // The three monthly loads are Sint32 with scale 65536, while the targets at 3–8 are
            // unscaled Uint16. A load must be divided by 65536 before it is compared with a
            // target; a raw 19660800 becomes 300.0, which matches a target of 300.
            mesg.SetField(new Field("MonthlyLoadAerobicLow", 0, 133, 65536.0, 0.0, "", false, Profile.Type.Sint32));
            i++;
            mesg.SetField(new Field("MonthlyLoadAerobicHigh", 1, 133, 65536.0, 0.0, "", false, Profile.Type.Sint32));
            i++;
            mesg.SetField(new Field("MonthlyLoadAnaerobic", 2, 133, 65536.0, 0.0, "", false, Profile.Type.Sint32));
            i++;
            mesg.SetField(new Field("MonthlyLoadAerobicLowTargetMin", 3, 132, 1.0, 0.0, "", false, Profile.Type.Uint16));
            i++;
            mesg.SetField(new Field("MonthlyLoadAerobicLowTargetMax", 4, 132, 1.0, 0.0, "", false, Profile.Type.Uint16));
            i++;
            mesg.SetField(new Field("MonthlyLoadAerobicHighTargetMin", 5, 132, 1.0, 0.0, "", false, Profile.Type.Uint16));
            i++;
            mesg.SetField(new Field("MonthlyLoadAerobicHighTargetMax", 6, 132, 1.0, 0.0, "", false, Profile.Type.Uint16));
            i++;
            mesg.SetField(new Field("MonthlyLoadAnaerobicTargetMin", 7, 132, 1.0, 0.0, "", false, Profile.Type.Uint16));
            i++;
            mesg.SetField(new Field("MonthlyLoadAnaerobicTargetMax", 8, 132, 1.0, 0.0, "", false, Profile.Type.Uint16));
            i++;
            // The feedback phrase is an enum code, not text.
            mesg.SetField(new Field("TrainingBalanceFeedbackPhrase", 9, 0, 1.0, 0.0, "", false, Profile.Type.TrainingBalanceFeedbackPhrase));
            i++;
            mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Profile.Type.Checksum));
            i++;
            mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Profile.Type.Byte));
            i++;
            return mesg;
        }

        private static Mesg CreateMetricsInfoMesg()
        { // Local Num = 241
            ushort i;
            // Pairs the common Timestamp with LocalTimestamp. Here LocalTimestamp is field 0,
            // whereas RoundInfo numbers the same pairing 2.
            Mesg mesg = new Mesg("MetricsInfo", 241);
            i = 0;
            mesg.SetField(new Field("Timestamp", 253, 134, 1.0, 0.0, "s", false, Profile.Type.DateTime));
            i++;
            mesg.SetField(new Field("LocalTimestamp", 0, 134, 1.0, 0.0, "s", false, Profile.Type.LocalDateTime));
            i++;
            mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Profile.Type.Checksum));
            i++;
            mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Profile.Type.Byte));
            i++;
            return mesg;
        }

        private static Mesg CreateRosterHeaderMesg()
        { // Local Num = 234
            ushort i;
            // Has no common Timestamp field. The two profile counts are unscaled Uint16, and
            // LastSyncTime is a DateTime in seconds.
            Mesg mesg = new Mesg("RosterHeader", 234);
            i = 0;
            mesg.SetField(new Field("NumBatterProfiles", 0, 132, 1.0, 0.0, "", false, Profile.Type.Uint16));
            i++;
            mesg.SetField(new Field("NumBatProfiles", 1, 132, 1.0, 0.0, "", false, Profile.Type.Uint16));
            i++;
            mesg.SetField(new Field("LastSyncTime", 2, 134, 1.0, 0.0, "", false, Profile.Type.DateTime));
            i++;
            mesg.SetField(new Field("Checksum", 252, 2, 1.0, 0.0, "", false, Profile.Type.Checksum));
            i++;
            mesg.SetField(new Field("Pad", 251, 13, 1.0, 0.0, "", false, Profile.Type.Byte));
            i++;
            return mesg;
        }
    }
}
