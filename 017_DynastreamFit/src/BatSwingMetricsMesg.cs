using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the BatSwingMetrics profile message.
    /// </summary>
    public class BatSwingMetricsMesg : Mesg
    {
        #region Fields
        /// <summary>
        /// Field numbers of the BatSwingMetrics message.
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Timestamp is field 253, outside the 1..9 range used by the metric fields. Field
            /// number 0 is not used in this message.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte BatSpeed = 1;
            public const byte HandSpeed = 2;
            public const byte TimeToImpact = 3;
            public const byte AttackAngle = 4;
            public const byte ElevationAngle = 5;
            public const byte SamplingInterval = 6;
            public const byte CoachingTipIndex = 7;
            /// <summary>
            /// Holds a count of swing path records as a ushort, so it tops out at 65535. This class
            /// does not tie it to any actual BatSwingPathMesg instances.
            /// </summary>
            public const byte NumBatSwingPathRecords = 8;
            public const byte SwingStartTime = 9;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = 255;
        }
        #endregion

        /// <summary>
        /// BatSwingMetricsMesg constructor
        /// </summary>
        public BatSwingMetricsMesg() : base(Profile.GetMesg(237))
        {
        }

        /// <summary>
        /// BatSwingMetricsMesg constructor
        /// </summary>
        /// <param name="mesg">Existing Mesg to base message off of</param>
        public BatSwingMetricsMesg(Mesg mesg) : base(mesg)
        {
        }

        #region Methods

        #region Getters

        /// <summary>
        /// Retrieves the Timestamp field
        /// </summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            // Returns null when no timestamp is stored. Otherwise the uint value is converted to a
            // DateTime through the base class.
            return (val == null) ? (DateTime)null : TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Retrieves the BatSpeed field
        /// </summary>
        /// <returns>Returns nullable float representing the BatSpeed field</returns>
        public float? GetBatSpeed()
        {
            // BatSpeed is field 1, not 0, and the later fields follow it in order up to
            // SwingStartTime at 9.
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // The value comes back as whatever numeric type the profile stored. Convert.ToSingle
            // turns any of those into a float.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Retrieves the HandSpeed field
        /// </summary>
        /// <returns>Returns nullable float representing the HandSpeed field</returns>
        public float? GetHandSpeed()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Retrieves the TimeToImpact field
        /// </summary>
        /// <returns>Returns nullable float representing the TimeToImpact field</returns>
        public float? GetTimeToImpact()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Retrieves the AttackAngle field
        /// </summary>
        /// <returns>Returns nullable float representing the AttackAngle field</returns>
        public float? GetAttackAngle()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Retrieves the ElevationAngle field
        /// </summary>
        /// <returns>Returns nullable float representing the ElevationAngle field</returns>
        public float? GetElevationAngle()
        {
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Retrieves the SamplingInterval field
        /// </summary>
        /// <returns>Returns nullable float representing the SamplingInterval field</returns>
        public float? GetSamplingInterval()
        {
            // SamplingInterval is read as a float like the other timing fields. No units or
            // scaling are applied in this class.
            Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Retrieves the CoachingTipIndex field
        /// </summary>
        /// <returns>Returns nullable ushort representing the CoachingTipIndex field</returns>
        public ushort? GetCoachingTipIndex()
        {
            Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Convert.ToUInt16 throws OverflowException if the stored value is outside 0..65535.
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Retrieves the NumBatSwingPathRecords field
        /// </summary>
        /// <returns>Returns nullable ushort representing the NumBatSwingPathRecords field</returns>
        public ushort? GetNumBatSwingPathRecords()
        {
            Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Same ushort range rule as CoachingTipIndex: a value above 65535 makes Convert throw
            // rather than truncate.
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Retrieves the SwingStartTime field
        /// </summary>
        /// <returns>Returns nullable float representing the SwingStartTime field</returns>
        public float? GetSwingStartTime()
        {
            // SwingStartTime is a float, unlike Timestamp, so it is not converted to a DateTime.
            Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Retrieves the Checksum field
        /// </summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Retrieves the Pad field
        /// </summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }
        #endregion

        #region Setters

        /// <summary>
        /// Set Timestamp field
        /// </summary>
        /// <param name="timestamp_">Field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // The DateTime is reduced to its GetTimeStamp() value before storing, and GetTimestamp
            // reverses this. A null argument throws NullReferenceException here.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set BatSpeed field
        /// </summary>
        /// <param name="batSpeed_">Nullable field value to be set</param>
        public void SetBatSpeed(float? batSpeed_)
        {
            // A null argument is passed on to SetFieldValue unchanged, the same null the getter
            // reports for a missing field.
            SetFieldValue(1, 0, batSpeed_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set HandSpeed field
        /// </summary>
        /// <param name="handSpeed_">Nullable field value to be set</param>
        public void SetHandSpeed(float? handSpeed_)
        {
            SetFieldValue(2, 0, handSpeed_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set TimeToImpact field
        /// </summary>
        /// <param name="timeToImpact_">Nullable field value to be set</param>
        public void SetTimeToImpact(float? timeToImpact_)
        {
            SetFieldValue(3, 0, timeToImpact_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set AttackAngle field
        /// </summary>
        /// <param name="attackAngle_">Nullable field value to be set</param>
        public void SetAttackAngle(float? attackAngle_)
        {
            SetFieldValue(4, 0, attackAngle_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set ElevationAngle field
        /// </summary>
        /// <param name="elevationAngle_">Nullable field value to be set</param>
        public void SetElevationAngle(float? elevationAngle_)
        {
            SetFieldValue(5, 0, elevationAngle_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set SamplingInterval field
        /// </summary>
        /// <param name="samplingInterval_">Nullable field value to be set</param>
        public void SetSamplingInterval(float? samplingInterval_)
        {
            SetFieldValue(6, 0, samplingInterval_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set CoachingTipIndex field
        /// </summary>
        /// <param name="coachingTipIndex_">Nullable field value to be set</param>
        public void SetCoachingTipIndex(ushort? coachingTipIndex_)
        {
            SetFieldValue(7, 0, coachingTipIndex_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set NumBatSwingPathRecords field
        /// </summary>
        /// <param name="numBatSwingPathRecords_">Nullable field value to be set</param>
        public void SetNumBatSwingPathRecords(ushort? numBatSwingPathRecords_)
        {
            // Setting this does not create, remove or check any swing path messages. It only
            // records the number.
            SetFieldValue(8, 0, numBatSwingPathRecords_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set SwingStartTime field
        /// </summary>
        /// <param name="swingStartTime_">Nullable field value to be set</param>
        public void SetSwingStartTime(float? swingStartTime_)
        {
            SetFieldValue(9, 0, swingStartTime_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Checksum field
        /// </summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Pad field
        /// </summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion
        #endregion // Methods
    }
}
