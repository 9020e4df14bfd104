using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the TrueUp profile message.
    /// </summary>
    public class TrueUpMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="TrueUpMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// These numbers are repeated as literals in every accessor below. Changing one here
            /// does not change the matching Get or Set call, so both must be edited together.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte SnapshotTime = 0;
            public const byte Calories = 1;
            public const byte Distance = 2;
            public const byte Steps = 3;
            public const byte ActiveCalories = 4;
            public const byte CaloriesIn = 5;
            public const byte Ascent = 6;
            public const byte Descent = 7;
            public const byte ModerateActivityMinutes = 8;
            public const byte VigorousActivityMinutes = 9;
            public const byte BmrCalories = 10;
            public const byte LocalSnapshotTime = 11;
            public const byte ModerateWeeklyActivityMinutes = 12;
            public const byte VigorousWeeklyActivityMinutes = 13;
            public const byte CurrentDayRestingHeartRateTimestamp = 14;
            public const byte RestingHeartRate = 15;
            public const byte CurrentDayRestingHeartRate = 16;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition for message number 198. Field
        /// numbers used below must match that definition, or the accessors read and write nothing
        /// useful.
        /// </summary>
        public TrueUpMesg() : base(Profile.GetMesg(198))
        {
        }

        /// <summary>
        /// Wraps an already decoded generic message so its fields can be read through the typed
        /// accessors below.
        /// </summary>
        public TrueUpMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field
        /// Units: s</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            // Field 253, array index 0. Every scalar field here uses index 0 because it holds a
            // single value.
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            // Null means the field is absent from this message, and the caller sees that as no
            // value.
            if(val == null)
                return null;

            // The field holds a count of seconds as a 32-bit unsigned value, which is turned into
            // a DateTime here.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set Timestamp field
        /// Units: s
        /// </summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // Writes the timestamp back as seconds in the same 32-bit form the getter reads.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the SnapshotTime field
        /// Units: s</summary>
        /// <returns>Returns DateTime representing the SnapshotTime field</returns>
        public DateTime GetSnapshotTime()
        {
            // Snapshot time is field 0. It has no link to field 0 in any other message type.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            // Uses the same seconds-to-DateTime conversion as Timestamp, so both fields share one
            // time base.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set SnapshotTime field
        /// Units: s
        /// </summary>
        /// <param name="snapshotTime_">Nullable field value to be set</param>
        public void SetSnapshotTime(DateTime snapshotTime_)
        {
            // The DateTime is turned back into seconds before storing, mirroring GetSnapshotTime.
            SetFieldValue(0, 0, snapshotTime_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Calories field
        /// Units: kcal</summary>
        /// <returns>Returns nullable ushort representing the Calories field</returns>
        public ushort? GetCalories()
        {
            // Convert.ToUInt16 accepts whatever numeric type the base stored. If the stored value
            // does not fit in a ushort, it throws OverflowException rather than wrapping.
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set Calories field
        /// Units: kcal
        /// </summary>
        /// <param name="calories_">Nullable field value to be set</param>
        public void SetCalories(ushort? calories_)
        {
            // Passing null hands the base a null value instead of a number.
            SetFieldValue(1, 0, calories_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Distance field
        /// Units: m</summary>
        /// <returns>Returns nullable float representing the Distance field</returns>
        public float? GetDistance()
        {
            // Distance is returned as a float in metres. Any scaling of the raw value is left to
            // the base message.
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            // Converts to float even if the stored value is an integer, so callers always get a
            // single-precision number.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Distance field
        /// Units: m
        /// </summary>
        /// <param name="distance_">Nullable field value to be set</param>
        public void SetDistance(float? distance_)
        {
            SetFieldValue(2, 0, distance_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Steps field
        /// Units: steps</summary>
        /// <returns>Returns nullable uint representing the Steps field</returns>
        public uint? GetSteps()
        {
            // Steps is read as a 32-bit value, so daily totals above 65535 fit, unlike the 16-bit
            // calorie fields.
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set Steps field
        /// Units: steps
        /// </summary>
        /// <param name="steps_">Nullable field value to be set</param>
        public void SetSteps(uint? steps_)
        {
            SetFieldValue(3, 0, steps_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the ActiveCalories field
        /// Units: kcal</summary>
        /// <returns>Returns nullable ushort representing the ActiveCalories field</returns>
        public ushort? GetActiveCalories()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set ActiveCalories field
        /// Units: kcal
        /// </summary>
        /// <param name="activeCalories_">Nullable field value to be set</param>
        public void SetActiveCalories(ushort? activeCalories_)
        {
            SetFieldValue(4, 0, activeCalories_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the CaloriesIn field
        /// Units: kcal</summary>
        /// <returns>Returns nullable ushort representing the CaloriesIn field</returns>
        public ushort? GetCaloriesIn()
        {
            // Calories in (field 5) is stored separately from calories burned (field 1). The two
            // are never combined here.
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set CaloriesIn field
        /// Units: kcal
        /// </summary>
        /// <param name="caloriesIn_">Nullable field value to be set</param>
        public void SetCaloriesIn(ushort? caloriesIn_)
        {
            SetFieldValue(5, 0, caloriesIn_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Ascent field
        /// Units: m</summary>
        /// <returns>Returns nullable float representing the Ascent field</returns>
        public float? GetAscent()
        {
            // Ascent and descent (fields 6 and 7) are both floats in metres and are read the same
            // way as Distance.
            Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Ascent field
        /// Units: m
        /// </summary>
        /// <param name="ascent_">Nullable field value to be set</param>
        public void SetAscent(float? ascent_)
        {
            SetFieldValue(6, 0, ascent_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Descent field
        /// Units: m</summary>
        /// <returns>Returns nullable float representing the Descent field</returns>
        public float? GetDescent()
        {
            Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Descent field
        /// Units: m
        /// </summary>
        /// <param name="descent_">Nullable field value to be set</param>
        public void SetDescent(float? descent_)
        {
            SetFieldValue(7, 0, descent_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the ModerateActivityMinutes field
        /// Units: minutes</summary>
        /// <returns>Returns nullable ushort representing the ModerateActivityMinutes field</returns>
        public ushort? GetModerateActivityMinutes()
        {
            // Moderate and vigorous minutes are separate fields, 8 and 9, for the day. The weekly
            // totals are fields 12 and 13.
            Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set ModerateActivityMinutes field
        /// Units: minutes
        /// </summary>
        /// <param name="moderateActivityMinutes_">Nullable field value to be set</param>
        public void SetModerateActivityMinutes(ushort? moderateActivityMinutes_)
        {
            SetFieldValue(8, 0, moderateActivityMinutes_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the VigorousActivityMinutes field
        /// Units: minutes</summary>
        /// <returns>Returns nullable ushort representing the VigorousActivityMinutes field</returns>
        public ushort? GetVigorousActivityMinutes()
        {
            Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set VigorousActivityMinutes field
        /// Units: minutes
        /// </summary>
        /// <param name="vigorousActivityMinutes_">Nullable field value to be set</param>
        public void SetVigorousActivityMinutes(ushort? vigorousActivityMinutes_)
        {
            SetFieldValue(9, 0, vigorousActivityMinutes_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the BmrCalories field
        /// Units: kcal / min</summary>
        /// <returns>Returns nullable ushort representing the BmrCalories field</returns>
        public ushort? GetBmrCalories()
        {
            // Units are kcal per minute, a rate, unlike the kcal totals in the other calorie
            // fields.
            Object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set BmrCalories field
        /// Units: kcal / min
        /// </summary>
        /// <param name="bmrCalories_">Nullable field value to be set</param>
        public void SetBmrCalories(ushort? bmrCalories_)
        {
            SetFieldValue(10, 0, bmrCalories_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the LocalSnapshotTime field
        /// Units: s</summary>
        /// <returns>Returns DateTime representing the LocalSnapshotTime field</returns>
        public DateTime GetLocalSnapshotTime()
        {
            // Local snapshot time (field 11) uses the same seconds conversion as SnapshotTime. Any
            // offset between the two lies only in the stored values.
            Object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set LocalSnapshotTime field
        /// Units: s
        /// </summary>
        /// <param name="localSnapshotTime_">Nullable field value to be set</param>
        public void SetLocalSnapshotTime(DateTime localSnapshotTime_)
        {
            SetFieldValue(11, 0, localSnapshotTime_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the ModerateWeeklyActivityMinutes field
        /// Units: minutes</summary>
        /// <returns>Returns nullable ushort representing the ModerateWeeklyActivityMinutes field</returns>
        public ushort? GetModerateWeeklyActivityMinutes()
        {
            Object val = GetFieldValue(12, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set ModerateWeeklyActivityMinutes field
        /// Units: minutes
        /// </summary>
        /// <param name="moderateWeeklyActivityMinutes_">Nullable field value to be set</param>
        public void SetModerateWeeklyActivityMinutes(ushort? moderateWeeklyActivityMinutes_)
        {
            SetFieldValue(12, 0, moderateWeeklyActivityMinutes_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the VigorousWeeklyActivityMinutes field
        /// Units: minutes</summary>
        /// <returns>Returns nullable ushort representing the VigorousWeeklyActivityMinutes field</returns>
        public ushort? GetVigorousWeeklyActivityMinutes()
        {
            Object val = GetFieldValue(13, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set VigorousWeeklyActivityMinutes field
        /// Units: minutes
        /// </summary>
        /// <param name="vigorousWeeklyActivityMinutes_">Nullable field value to be set</param>
        public void SetVigorousWeeklyActivityMinutes(ushort? vigorousWeeklyActivityMinutes_)
        {
            SetFieldValue(13, 0, vigorousWeeklyActivityMinutes_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the CurrentDayRestingHeartRateTimestamp field
        /// Units: s</summary>
        /// <returns>Returns DateTime representing the CurrentDayRestingHeartRateTimestamp field</returns>
        public DateTime GetCurrentDayRestingHeartRateTimestamp()
        {
            // Records when the current-day resting heart rate was taken. It pairs with field 16.
            Object val = GetFieldValue(14, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set CurrentDayRestingHeartRateTimestamp field
        /// Units: s
        /// </summary>
        /// <param name="currentDayRestingHeartRateTimestamp_">Nullable field value to be set</param>
        public void SetCurrentDayRestingHeartRateTimestamp(DateTime currentDayRestingHeartRateTimestamp_)
        {
            SetFieldValue(14, 0, currentDayRestingHeartRateTimestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the RestingHeartRate field
        /// Units: bpm</summary>
        /// <returns>Returns nullable byte representing the RestingHeartRate field</returns>
        public byte? GetRestingHeartRate()
        {
            // Heart rate fits in one byte, so values run from 0 to 255 bpm. Convert.ToByte throws
            // if the stored value is larger.
            Object val = GetFieldValue(15, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set RestingHeartRate field
        /// Units: bpm
        /// </summary>
        /// <param name="restingHeartRate_">Nullable field value to be set</param>
        public void SetRestingHeartRate(byte? restingHeartRate_)
        {
            SetFieldValue(15, 0, restingHeartRate_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the CurrentDayRestingHeartRate field
        /// Units: bpm</summary>
        /// <returns>Returns nullable byte representing the CurrentDayRestingHeartRate field</returns>
        public byte? GetCurrentDayRestingHeartRate()
        {
            // Current-day resting heart rate is field 16. It is separate from the general
            // RestingHeartRate in field 15.
            Object val = GetFieldValue(16, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set CurrentDayRestingHeartRate field
        /// Units: bpm
        /// </summary>
        /// <param name="currentDayRestingHeartRate_">Nullable field value to be set</param>
        public void SetCurrentDayRestingHeartRate(byte? currentDayRestingHeartRate_)
        {
            SetFieldValue(16, 0, currentDayRestingHeartRate_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Checksum field
        /// Comment: Used for snapshot fidelity checking</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Field 252 is the checksum number shared by every message in this set. It is read as
            // a single byte.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field
        /// Comment: Used for snapshot fidelity checking
        /// </summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Pad field
        /// Comment: Pads structure to 128 bytes</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            // Field 251 is the pad number shared by every message in this set. Its value carries
            // no data.
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Pad field
        /// Comment: Pads structure to 128 bytes
        /// </summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
