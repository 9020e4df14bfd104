using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the ScheduleResult profile message.
    /// </summary>
    public class ScheduleResultMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="ScheduleResultMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// ActivityId is read and written as a DateTime through the timestamp conversion, not
            /// as a plain integer.
            /// </summary>
            public const byte ActivityId = 0;
            public const byte Grade = 1;
            public const byte TrainingPlanIndex = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = byte.MaxValue;
        }

        #region Constructors
        /// <summary>
        /// Starts from the ScheduleResult definition that Profile.GetMesg returns.
        /// </summary>
        public ScheduleResultMesg() : base(Profile.GetMesg(MesgNum.ScheduleResult))
        {
        }

        public ScheduleResultMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the ActivityId field
        ///</summary>
        /// <returns>Returns DateTime representing the ActivityId field</returns>
        public DateTime GetActivityId()
        {
            object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            
            // Convert.ToUInt32 throws OverflowException for a value outside 0 to 4294967295.
            // TimestampToDateTime then turns the count into a DateTime.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set ActivityId field
        /// </summary>
        /// <param name="activityId_">Nullable field value to be set</param>
        public void SetActivityId(DateTime activityId_)
        {
            // DateTime cannot be null, so this setter always writes an ActivityId. It stores the
            // count from GetTimeStamp, which GetActivityId converts back.
            SetFieldValue(0, 0, activityId_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Grade field
        ///</summary>
        /// <returns>Returns nullable sbyte representing the Grade field</returns>
        public sbyte? GetGrade()
        {
            object val = GetFieldValue(1, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            // Convert.ToSByte accepts any boxed numeric type but throws OverflowException outside
            // -128 to 127. A stored 200, for example, cannot be read back.
            return Convert.ToSByte(val);
        }

        /// <summary>
        /// Set Grade field
        /// </summary>
        /// <param name="grade_">Nullable field value to be set</param>
        public void SetGrade(sbyte? grade_)
        {
            // A null argument is passed to SetFieldValue unchanged.
            SetFieldValue(1, 0, grade_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TrainingPlanIndex field
        ///</summary>
        /// <returns>Returns nullable ushort representing the TrainingPlanIndex field</returns>
        public ushort? GetTrainingPlanIndex()
        {
            object val = GetFieldValue(2, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            // Convert.ToUInt16 throws OverflowException for a value outside 0 to 65535.
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TrainingPlanIndex field
        /// </summary>
        /// <param name="trainingPlanIndex_">Nullable field value to be set</param>
        public void SetTrainingPlanIndex(ushort? trainingPlanIndex_)
        {
            SetFieldValue(2, 0, trainingPlanIndex_, Fit.SubfieldIndexMainField);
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
