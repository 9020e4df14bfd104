using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the PersonalRecord profile message.
    /// </summary>
    public class PersonalRecordMesg : Mesg
    {
        #region Fields
            
        /// <summary>
        /// Subfield indexes for field 2: 0 reads it as a distance and 1 as a time, and both views
        /// share the same stored value.
        /// </summary>
        private static class DurationSubfield
        {
            public static ushort DurationDistance = 0;
            public static ushort DurationTime = 1;
            /// <summary>
            /// Count of subfields defined for the field; valid subfield indexes run from 0 to this
            /// value minus 1.
            /// </summary>
            public static ushort Subfields = 2;
            /// <summary>
            /// Special index meaning whichever subfield is active for the current message, as
            /// opposed to a fixed one.
            /// </summary>
            public static ushort Active = Fit.SubfieldIndexActiveSubfield;
            public static ushort MainField = Fit.SubfieldIndexMainField;
        }
        /// <summary>
        /// Field 3 has one subfield, a distance, at index 0.
        /// </summary>
        private static class ToleranceMinSubfield
        {
            public static ushort ToleranceMinDistance = 0;
            public static ushort Subfields = 1;
            public static ushort Active = Fit.SubfieldIndexActiveSubfield;
            public static ushort MainField = Fit.SubfieldIndexMainField;
        }
        /// <summary>
        /// Field 4 has one subfield, a distance, at index 0.
        /// </summary>
        private static class ToleranceMaxSubfield
        {
            public static ushort ToleranceMaxDistance = 0;
            public static ushort Subfields = 1;
            public static ushort Active = Fit.SubfieldIndexActiveSubfield;
            public static ushort MainField = Fit.SubfieldIndexMainField;
        }
        /// <summary>
        /// Field 5 is viewed as time, distance, ascent or power through indexes 0 to 3, all over
        /// one stored value.
        /// </summary>
        private static class ResultSubfield
        {
            public static ushort ResultTime = 0;
            public static ushort ResultDistance = 1;
            public static ushort ResultAscent = 2;
            public static ushort ResultPower = 3;
            public static ushort Subfields = 4;
            public static ushort Active = Fit.SubfieldIndexActiveSubfield;
            public static ushort MainField = Fit.SubfieldIndexMainField;
        }
        /// <summary>
        /// Field 7 mirrors the four views of field 5, with the same index order.
        /// </summary>
        private static class ResultMinSubfield
        {
            public static ushort ResultMinTime = 0;
            public static ushort ResultMinDistance = 1;
            public static ushort ResultMinAscent = 2;
            public static ushort ResultMinPower = 3;
            public static ushort Subfields = 4;
            public static ushort Active = Fit.SubfieldIndexActiveSubfield;
            public static ushort MainField = Fit.SubfieldIndexMainField;
        }
        /// <summary>
        /// Field Numbers for <see cref="PersonalRecordMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// The accessors below pass these same numbers directly, so a change here must be
            /// repeated in the matching methods.
            /// </summary>
            public const byte MessageIndex = 254;
            public const byte Timestamp = 253;
            public const byte Category = 0;
            public const byte Sport = 1;
            public const byte Duration = 2;
            public const byte ToleranceMin = 3;
            public const byte ToleranceMax = 4;
            public const byte Result = 5;
            public const byte Flags = 6;
            public const byte ResultMin = 7;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition for message number 114.
        /// </summary>
        public PersonalRecordMesg() : base(Profile.GetMesg(114))
        {
        }

        /// <summary>
        /// Wraps an already decoded generic message so its fields can be read through the typed
        /// accessors.
        /// </summary>
        public PersonalRecordMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
            
        ///<summary>
        /// Retrieves the MessageIndex field</summary>
        /// <returns>Returns nullable ushort representing the MessageIndex field</returns>
        public ushort? GetMessageIndex()
        {
            // Field 254 is read as an unsigned 16 bit index; Convert.ToUInt16 throws for a value
            // above 65535 or below 0.
            Object val = GetFieldValue(254, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (ushort)(Convert.ToUInt16(val));
        }

        /// <summary>
        /// Set MessageIndex field</summary>
        /// <param name="messageIndex_">Nullable field value to be set</param>
        public void SetMessageIndex(ushort? messageIndex_)
        {
            SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Timestamp field
        /// Units: s</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            // Returns null when the message has no timestamp field.
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            // Turns the stored seconds count into a DateTime.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set Timestamp field
        /// Units: s</summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the Category field</summary>
        /// <returns>Returns nullable ushort representing the Category field</returns>
        public ushort? GetCategory()
        {
            // Category is a plain number here; no enum is applied to it.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (ushort)(Convert.ToUInt16(val));
        }

        /// <summary>
        /// Set Category field</summary>
        /// <param name="category_">Nullable field value to be set</param>
        public void SetCategory(ushort? category_)
        {
            SetFieldValue(0, 0, category_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the Sport field</summary>
        /// <returns>Returns nullable Sport representing the Sport field</returns>
        public Sport? GetSport()
        {
            // The cast unboxes, so val must hold Sport or its exact underlying integral type.
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            return val != null ? (Sport)val : (Sport?)null;
        }

        /// <summary>
        /// Set Sport field</summary>
        /// <param name="sport_">Nullable field value to be set</param>
        public void SetSport(Sport? sport_)
        {
            SetFieldValue(1, 0, sport_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the Duration field</summary>
        /// <returns>Returns nullable uint representing the Duration field</returns>
        public uint? GetDuration()
        {
            // Reads field 2 through the main field view, as the raw number with no subfield
            // applied.
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (uint)(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set Duration field</summary>
        /// <param name="duration_">Nullable field value to be set</param>
        public void SetDuration(uint? duration_)
        {
            SetFieldValue(2, 0, duration_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the DurationDistance field
        /// Units: m</summary>
        /// <returns>Returns nullable float representing the DurationDistance field</returns>
        public float? GetDurationDistance()
        {
            // Same field 2 as GetDuration, read through subfield 0 so the value comes back as a
            // float in metres.
            Object val = GetFieldValue(2, 0, DurationSubfield.DurationDistance);
            if(val == null)
            {
                return (null);
            }

            // Convert.ToSingle gives a float, which keeps only about 7 significant digits, so a
            // value of 16777217 comes back as 16777216.
            return (float)(Convert.ToSingle(val));
        }

        /// <summary>
        /// Set DurationDistance field
        /// Units: m</summary>
        /// <param name="durationDistance">Nullable field value to be set</param>
        public void SetDurationDistance(float? durationDistance)
        {
            // Writes field 2 through the distance view; it replaces the value the time view and
            // GetDuration read, since all three share one field.
            SetFieldValue(2, 0, durationDistance, DurationSubfield.DurationDistance);
        }
        /// <summary>
        /// Retrieves the DurationTime field
        /// Units: s</summary>
        /// <returns>Returns nullable float representing the DurationTime field</returns>
        public float? GetDurationTime()
        {
            // Subfield 1 of field 2: the same stored value read as seconds.
            Object val = GetFieldValue(2, 0, DurationSubfield.DurationTime);
            if(val == null)
            {
                return (null);
            }

            return (float)(Convert.ToSingle(val));
        }

        /// <summary>
        /// Set DurationTime field
        /// Units: s</summary>
        /// <param name="durationTime">Nullable field value to be set</param>
        public void SetDurationTime(float? durationTime)
        {
            // Writing the time view overwrites a distance set earlier, because both go to field 2.
            SetFieldValue(2, 0, durationTime, DurationSubfield.DurationTime);
        }
        
        ///<summary>
        /// Retrieves the ToleranceMin field
        /// Comment: For fastest lap, this is the minimum distance tolerance for establishing a new fastest lap. For fastest mile, this is the minimum distance tolerance for establishing a fastest mile. For longest training session, this is the minimum distance tolerance for establishing the longest training session.</summary>
        /// <returns>Returns nullable uint representing the ToleranceMin field</returns>
        public uint? GetToleranceMin()
        {
            // Raw main field view of field 3, without a subfield applied.
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (uint)(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set ToleranceMin field
        /// Comment: For fastest lap, this is the minimum distance tolerance for establishing a new fastest lap. For fastest mile, this is the minimum distance tolerance for establishing a fastest mile. For longest training session, this is the minimum distance tolerance for establishing the longest training session.</summary>
        /// <param name="toleranceMin_">Nullable field value to be set</param>
        public void SetToleranceMin(uint? toleranceMin_)
        {
            SetFieldValue(3, 0, toleranceMin_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the ToleranceMinDistance field
        /// Comment: For fastest lap, this is the minimum distance tolerance for establishing a new fastest lap. For fastest mile, this is the minimum distance tolerance for establishing a fastest mile. For longest training session, this is the minimum distance tolerance for establishing the longest training session.
        /// Units: m</summary>
        /// <returns>Returns nullable float representing the ToleranceMinDistance field</returns>
        public float? GetToleranceMinDistance()
        {
            // Subfield 0 of field 3, read as a float in metres.
            Object val = GetFieldValue(3, 0, ToleranceMinSubfield.ToleranceMinDistance);
            if(val == null)
            {
                return (null);
            }

            return (float)(Convert.ToSingle(val));
        }

        /// <summary>
        /// Set ToleranceMinDistance field
        /// Comment: For fastest lap, this is the minimum distance tolerance for establishing a new fastest lap. For fastest mile, this is the minimum distance tolerance for establishing a fastest mile. For longest training session, this is the minimum distance tolerance for establishing the longest training session.
        /// Units: m</summary>
        /// <param name="toleranceMinDistance">Nullable field value to be set</param>
        public void SetToleranceMinDistance(float? toleranceMinDistance)
        {
            // Shares storage with SetToleranceMin: the last of the two calls decides the value.
            SetFieldValue(3, 0, toleranceMinDistance, ToleranceMinSubfield.ToleranceMinDistance);
        }
        
        ///<summary>
        /// Retrieves the ToleranceMax field
        /// Comment: For fastest lap, this is the maximum distance tolerance for establishing a new fastest lap. For fastest mile, this is the maximum distance tolerance for establishing a fastest mile. For longest training session, this is the maximum distance tolerance for establishing the longest training session.</summary>
        /// <returns>Returns nullable uint representing the ToleranceMax field</returns>
        public uint? GetToleranceMax()
        {
            // Raw main field view of field 4, without a subfield applied.
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (uint)(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set ToleranceMax field
        /// Comment: For fastest lap, this is the maximum distance tolerance for establishing a new fastest lap. For fastest mile, this is the maximum distance tolerance for establishing a fastest mile. For longest training session, this is the maximum distance tolerance for establishing the longest training session.</summary>
        /// <param name="toleranceMax_">Nullable field value to be set</param>
        public void SetToleranceMax(uint? toleranceMax_)
        {
            SetFieldValue(4, 0, toleranceMax_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the ToleranceMaxDistance field
        /// Comment: For fastest lap, this is the maximum distance tolerance for establishing a new fastest lap. For fastest mile, this is the maximum distance tolerance for establishing a fastest mile. For longest training session, this is the maximum distance tolerance for establishing the longest training session.
        /// Units: m</summary>
        /// <returns>Returns nullable float representing the ToleranceMaxDistance field</returns>
        public float? GetToleranceMaxDistance()
        {
            // Subfield 0 of field 4, read as a float in metres.
            Object val = GetFieldValue(4, 0, ToleranceMaxSubfield.ToleranceMaxDistance);
            if(val == null)
            {
                return (null);
            }

            return (float)(Convert.ToSingle(val));
        }

        /// <summary>
        /// Set ToleranceMaxDistance field
        /// Comment: For fastest lap, this is the maximum distance tolerance for establishing a new fastest lap. For fastest mile, this is the maximum distance tolerance for establishing a fastest mile. For longest training session, this is the maximum distance tolerance for establishing the longest training session.
        /// Units: m</summary>
        /// <param name="toleranceMaxDistance">Nullable field value to be set</param>
        public void SetToleranceMaxDistance(float? toleranceMaxDistance)
        {
            // Shares storage with SetToleranceMax: the last of the two calls decides the value.
            SetFieldValue(4, 0, toleranceMaxDistance, ToleranceMaxSubfield.ToleranceMaxDistance);
        }
        
        ///<summary>
        /// Retrieves the Result field</summary>
        /// <returns>Returns nullable uint representing the Result field</returns>
        public uint? GetResult()
        {
            // Raw main field view of field 5; the typed views below read the same value through a
            // subfield.
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (uint)(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set Result field</summary>
        /// <param name="result_">Nullable field value to be set</param>
        public void SetResult(uint? result_)
        {
            SetFieldValue(5, 0, result_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the ResultTime field
        /// Units: s</summary>
        /// <returns>Returns nullable float representing the ResultTime field</returns>
        public float? GetResultTime()
        {
            // Subfield 0 of field 5, returned in seconds as a float.
            Object val = GetFieldValue(5, 0, ResultSubfield.ResultTime);
            if(val == null)
            {
                return (null);
            }

            return (float)(Convert.ToSingle(val));
        }

        /// <summary>
        /// Set ResultTime field
        /// Units: s</summary>
        /// <param name="resultTime">Nullable field value to be set</param>
        public void SetResultTime(float? resultTime)
        {
            // Only one of the four result views can hold a value at a time, because they all write
            // field 5.
            SetFieldValue(5, 0, resultTime, ResultSubfield.ResultTime);
        }
        /// <summary>
        /// Retrieves the ResultDistance field
        /// Units: m</summary>
        /// <returns>Returns nullable float representing the ResultDistance field</returns>
        public float? GetResultDistance()
        {
            // Subfield 1 of field 5, returned in metres as a float.
            Object val = GetFieldValue(5, 0, ResultSubfield.ResultDistance);
            if(val == null)
            {
                return (null);
            }

            return (float)(Convert.ToSingle(val));
        }

        /// <summary>
        /// Set ResultDistance field
        /// Units: m</summary>
        /// <param name="resultDistance">Nullable field value to be set</param>
        public void SetResultDistance(float? resultDistance)
        {
            SetFieldValue(5, 0, resultDistance, ResultSubfield.ResultDistance);
        }
        /// <summary>
        /// Retrieves the ResultAscent field
        /// Units: m</summary>
        /// <returns>Returns nullable uint representing the ResultAscent field</returns>
        public uint? GetResultAscent()
        {
            // Subfield 2 of field 5, returned as a whole number of metres.
            Object val = GetFieldValue(5, 0, ResultSubfield.ResultAscent);
            if(val == null)
            {
                return (null);
            }

            // Convert.ToUInt32 throws if the decoded value is negative.
            return (uint)(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set ResultAscent field
        /// Units: m</summary>
        /// <param name="resultAscent">Nullable field value to be set</param>
        public void SetResultAscent(uint? resultAscent)
        {
            SetFieldValue(5, 0, resultAscent, ResultSubfield.ResultAscent);
        }
        /// <summary>
        /// Retrieves the ResultPower field
        /// Units: watts</summary>
        /// <returns>Returns nullable uint representing the ResultPower field</returns>
        public uint? GetResultPower()
        {
            // Subfield 3 of field 5, returned as a whole number of watts.
            Object val = GetFieldValue(5, 0, ResultSubfield.ResultPower);
            if(val == null)
            {
                return (null);
            }

            return (uint)(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set ResultPower field
        /// Units: watts</summary>
        /// <param name="resultPower">Nullable field value to be set</param>
        public void SetResultPower(uint? resultPower)
        {
            SetFieldValue(5, 0, resultPower, ResultSubfield.ResultPower);
        }
        
        ///<summary>
        /// Retrieves the Flags field</summary>
        /// <returns>Returns nullable uint representing the Flags field</returns>
        public uint? GetFlags()
        {
            // Flags is kept as a plain uint; this class gives no meaning to individual bits.
            Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (uint)(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set Flags field</summary>
        /// <param name="flags_">Nullable field value to be set</param>
        public void SetFlags(uint? flags_)
        {
            SetFieldValue(6, 0, flags_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the ResultMin field
        /// Comment: Only applied to pace.  0 if faster is better.</summary>
        /// <returns>Returns nullable uint representing the ResultMin field</returns>
        public uint? GetResultMin()
        {
            // Raw main field view of field 7, the counterpart of field 5 for the lower bound.
            Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (uint)(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set ResultMin field
        /// Comment: Only applied to pace.  0 if faster is better.</summary>
        /// <param name="resultMin_">Nullable field value to be set</param>
        public void SetResultMin(uint? resultMin_)
        {
            SetFieldValue(7, 0, resultMin_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the ResultMinTime field
        /// Comment: Only applied to pace.  0 if faster is better.
        /// Units: s</summary>
        /// <returns>Returns nullable float representing the ResultMinTime field</returns>
        public float? GetResultMinTime()
        {
            // Subfield 0 of field 7, returned in seconds as a float.
            Object val = GetFieldValue(7, 0, ResultMinSubfield.ResultMinTime);
            if(val == null)
            {
                return (null);
            }

            return (float)(Convert.ToSingle(val));
        }

        /// <summary>
        /// Set ResultMinTime field
        /// Comment: Only applied to pace.  0 if faster is better.
        /// Units: s</summary>
        /// <param name="resultMinTime">Nullable field value to be set</param>
        public void SetResultMinTime(float? resultMinTime)
        {
            // Writes field 7, so it replaces any other ResultMin view set before.
            SetFieldValue(7, 0, resultMinTime, ResultMinSubfield.ResultMinTime);
        }
        /// <summary>
        /// Retrieves the ResultMinDistance field
        /// Comment: Only applied to pace.  0 if faster is better.
        /// Units: m</summary>
        /// <returns>Returns nullable float representing the ResultMinDistance field</returns>
        public float? GetResultMinDistance()
        {
            // Subfield 1 of field 7, returned in metres as a float.
            Object val = GetFieldValue(7, 0, ResultMinSubfield.ResultMinDistance);
            if(val == null)
            {
                return (null);
            }

            return (float)(Convert.ToSingle(val));
        }

        /// <summary>
        /// Set ResultMinDistance field
        /// Comment: Only applied to pace.  0 if faster is better.
        /// Units: m</summary>
        /// <param name="resultMinDistance">Nullable field value to be set</param>
        public void SetResultMinDistance(float? resultMinDistance)
        {
            SetFieldValue(7, 0, resultMinDistance, ResultMinSubfield.ResultMinDistance);
        }
        /// <summary>
        /// Retrieves the ResultMinAscent field
        /// Comment: Only applied to pace.  0 if faster is better.
        /// Units: m</summary>
        /// <returns>Returns nullable uint representing the ResultMinAscent field</returns>
        public uint? GetResultMinAscent()
        {
            // Subfield 2 of field 7, returned as a whole number of metres.
            Object val = GetFieldValue(7, 0, ResultMinSubfield.ResultMinAscent);
            if(val == null)
            {
                return (null);
            }

            return (uint)(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set ResultMinAscent field
        /// Comment: Only applied to pace.  0 if faster is better.
        /// Units: m</summary>
        /// <param name="resultMinAscent">Nullable field value to be set</param>
        public void SetResultMinAscent(uint? resultMinAscent)
        {
            SetFieldValue(7, 0, resultMinAscent, ResultMinSubfield.ResultMinAscent);
        }
        /// <summary>
        /// Retrieves the ResultMinPower field
        /// Comment: Only applied to pace.  0 if faster is better.
        /// Units: watts</summary>
        /// <returns>Returns nullable uint representing the ResultMinPower field</returns>
        public uint? GetResultMinPower()
        {
            // Subfield 3 of field 7, returned as a whole number of watts.
            Object val = GetFieldValue(7, 0, ResultMinSubfield.ResultMinPower);
            if(val == null)
            {
                return (null);
            }

            return (uint)(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set ResultMinPower field
        /// Comment: Only applied to pace.  0 if faster is better.
        /// Units: watts</summary>
        /// <param name="resultMinPower">Nullable field value to be set</param>
        public void SetResultMinPower(uint? resultMinPower)
        {
            SetFieldValue(7, 0, resultMinPower, ResultMinSubfield.ResultMinPower);
        }
        
        ///<summary>
        /// Retrieves the Checksum field
        /// Comment: Checksum of Fit file by byte, excluding Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Reads field 252 only; nothing here computes or verifies the checksum.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (byte)(Convert.ToByte(val));
        }

        /// <summary>
        /// Set Checksum field
        /// Comment: Checksum of Fit file by byte, excluding Checksum field</summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the Pad field
        /// Comment: Padding for message byte alignment</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            // Field 251 is alignment padding with no data of its own.
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (byte)(Convert.ToByte(val));
        }

        /// <summary>
        /// Set Pad field
        /// Comment: Padding for message byte alignment</summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }

        #endregion // Methods
    } // Class
} // namespace
