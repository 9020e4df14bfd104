using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the RunningDynamics profile message.
    /// </summary>
    public class RunningDynamicsMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="RunningDynamicsMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Timestamp is 253, near the top of the byte range like Checksum and Pad. The fields
            /// specific to this message run from 0 to 11.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte FractionalTimestamp = 0;
            public const byte RealtimeTimestamp = 1;
            public const byte RealtimeFractionalTimestamp = 2;
            public const byte Cadence = 3;
            public const byte FractionalCadence = 4;
            public const byte StanceTimePercent = 5;
            public const byte StanceTime = 6;
            public const byte VerticalOscillation = 7;
            public const byte AntSpeed = 8;
            public const byte VerticalRatio = 9;
            public const byte StepLength = 10;
            public const byte StanceTimeBalance = 11;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = byte.MaxValue;
        }

        #region Constructors
        /// <summary>
        /// Starts from the RunningDynamics definition that Profile.GetMesg returns.
        /// </summary>
        public RunningDynamicsMesg() : base(Profile.GetMesg(MesgNum.RunningDynamics))
        {
        }

        /// <summary>
        /// Wraps a Mesg that is already built, so the typed accessors can read a message that was
        /// decoded generically.
        /// </summary>
        public RunningDynamicsMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field
        ///</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            
            // The stored value is a 32-bit count that TimestampToDateTime turns into a DateTime.
            // Convert.ToUInt32 throws OverflowException for a negative value or one above
            // 4294967295.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set Timestamp field
        /// </summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // DateTime is a non-nullable struct, so this setter always writes a value and cannot
            // clear the field. It stores the count from GetTimeStamp, not the DateTime itself, so
            // a read goes back through TimestampToDateTime.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the FractionalTimestamp field
        ///</summary>
        /// <returns>Returns nullable float representing the FractionalTimestamp field</returns>
        public float? GetFractionalTimestamp()
        {
            // Field 0 is FractionalTimestamp, not Timestamp (field 253). The two are read and
            // written independently, and nothing here combines them.
            object val = GetFieldValue(0, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            // Convert.ToSingle widens integers and narrows doubles. A double keeps only about
            // seven significant digits, so 1.23456789 comes back as about 1.234568.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set FractionalTimestamp field
        /// </summary>
        /// <param name="fractionalTimestamp_">Nullable field value to be set</param>
        public void SetFractionalTimestamp(float? fractionalTimestamp_)
        {
            // A null argument is passed through unchanged. Nothing in this method checks or rounds
            // the value.
            SetFieldValue(0, 0, fractionalTimestamp_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the RealtimeTimestamp field
        ///</summary>
        /// <returns>Returns DateTime representing the RealtimeTimestamp field</returns>
        public DateTime GetRealtimeTimestamp()
        {
            object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            
            // Uses the same conversion as GetTimestamp, so both timestamp fields share one
            // representation.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set RealtimeTimestamp field
        /// </summary>
        /// <param name="realtimeTimestamp_">Nullable field value to be set</param>
        public void SetRealtimeTimestamp(DateTime realtimeTimestamp_)
        {
            // Same as SetTimestamp: a non-nullable DateTime, stored as the count from
            // GetTimeStamp.
            SetFieldValue(1, 0, realtimeTimestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the RealtimeFractionalTimestamp field
        ///</summary>
        /// <returns>Returns nullable float representing the RealtimeFractionalTimestamp field</returns>
        public float? GetRealtimeFractionalTimestamp()
        {
            object val = GetFieldValue(2, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set RealtimeFractionalTimestamp field
        /// </summary>
        /// <param name="realtimeFractionalTimestamp_">Nullable field value to be set</param>
        public void SetRealtimeFractionalTimestamp(float? realtimeFractionalTimestamp_)
        {
            SetFieldValue(2, 0, realtimeFractionalTimestamp_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Cadence field
        ///</summary>
        /// <returns>Returns nullable byte representing the Cadence field</returns>
        public byte? GetCadence()
        {
            object val = GetFieldValue(3, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            // Returns only field 3 as a whole byte from 0 to 255. Field 4 is a separate float read
            // by GetFractionalCadence, and this method does not add them.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Cadence field
        /// </summary>
        /// <param name="cadence_">Nullable field value to be set</param>
        public void SetCadence(byte? cadence_)
        {
            SetFieldValue(3, 0, cadence_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the FractionalCadence field
        ///</summary>
        /// <returns>Returns nullable float representing the FractionalCadence field</returns>
        public float? GetFractionalCadence()
        {
            object val = GetFieldValue(4, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            // Independent of Cadence. Writing one of the two fields leaves the other as it was.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set FractionalCadence field
        /// </summary>
        /// <param name="fractionalCadence_">Nullable field value to be set</param>
        public void SetFractionalCadence(float? fractionalCadence_)
        {
            SetFieldValue(4, 0, fractionalCadence_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the StanceTimePercent field
        ///</summary>
        /// <returns>Returns nullable float representing the StanceTimePercent field</returns>
        public float? GetStanceTimePercent()
        {
            object val = GetFieldValue(5, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set StanceTimePercent field
        /// </summary>
        /// <param name="stanceTimePercent_">Nullable field value to be set</param>
        public void SetStanceTimePercent(float? stanceTimePercent_)
        {
            SetFieldValue(5, 0, stanceTimePercent_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the StanceTime field
        ///</summary>
        /// <returns>Returns nullable float representing the StanceTime field</returns>
        public float? GetStanceTime()
        {
            object val = GetFieldValue(6, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set StanceTime field
        /// </summary>
        /// <param name="stanceTime_">Nullable field value to be set</param>
        public void SetStanceTime(float? stanceTime_)
        {
            SetFieldValue(6, 0, stanceTime_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the VerticalOscillation field
        ///</summary>
        /// <returns>Returns nullable float representing the VerticalOscillation field</returns>
        public float? GetVerticalOscillation()
        {
            object val = GetFieldValue(7, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set VerticalOscillation field
        /// </summary>
        /// <param name="verticalOscillation_">Nullable field value to be set</param>
        public void SetVerticalOscillation(float? verticalOscillation_)
        {
            SetFieldValue(7, 0, verticalOscillation_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AntSpeed field
        ///</summary>
        /// <returns>Returns nullable float representing the AntSpeed field</returns>
        public float? GetAntSpeed()
        {
            object val = GetFieldValue(8, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set AntSpeed field
        /// </summary>
        /// <param name="antSpeed_">Nullable field value to be set</param>
        public void SetAntSpeed(float? antSpeed_)
        {
            SetFieldValue(8, 0, antSpeed_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the VerticalRatio field
        ///</summary>
        /// <returns>Returns nullable float representing the VerticalRatio field</returns>
        public float? GetVerticalRatio()
        {
            object val = GetFieldValue(9, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set VerticalRatio field
        /// </summary>
        /// <param name="verticalRatio_">Nullable field value to be set</param>
        public void SetVerticalRatio(float? verticalRatio_)
        {
            SetFieldValue(9, 0, verticalRatio_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the StepLength field
        ///</summary>
        /// <returns>Returns nullable float representing the StepLength field</returns>
        public float? GetStepLength()
        {
            object val = GetFieldValue(10, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set StepLength field
        /// </summary>
        /// <param name="stepLength_">Nullable field value to be set</param>
        public void SetStepLength(float? stepLength_)
        {
            SetFieldValue(10, 0, stepLength_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the StanceTimeBalance field
        ///</summary>
        /// <returns>Returns nullable float representing the StanceTimeBalance field</returns>
        public float? GetStanceTimeBalance()
        {
            object val = GetFieldValue(11, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set StanceTimeBalance field
        /// </summary>
        /// <param name="stanceTimeBalance_">Nullable field value to be set</param>
        public void SetStanceTimeBalance(float? stanceTimeBalance_)
        {
            SetFieldValue(11, 0, stanceTimeBalance_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Checksum field
        ///</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            object val = GetFieldValue(252, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            // Convert.ToByte throws OverflowException for a value outside 0 to 255.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field
        /// </summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Pad field
        ///</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            object val = GetFieldValue(251, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Pad field
        /// </summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }

        #endregion // Methods
    } // Class
} // namespace
