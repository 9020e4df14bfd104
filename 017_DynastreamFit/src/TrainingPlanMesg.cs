using System;
using System.Linq;
using System.Text;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the TrainingPlan profile message.
    /// </summary>
    public class TrainingPlanMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// TrainingPlan field numbers
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// These are the on-file field identifiers. The accessors repeat them as literals, so
            /// the two must be kept in step by hand.
            /// </summary>
            public const byte MessageIndex = 254;
            public const byte Name = 0;
            public const byte StartDate = 1;
            public const byte EndDate = 2;
            public const byte LastWorkoutDate = 3;
            public const byte TrainingPlanType = 4;
            public const byte TrainingPlanDifficulty = 5;
            public const byte TrainingPlanMethod = 6;
            public const byte Weeks = 7;
            public const byte WorkoutCount = 8;
            public const byte GoalDescription = 9;
            public const byte GoalCapability = 10;
            public const byte TimeCreated = 11;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = 255;
        }

        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition registered under message number 137.
        /// The field numbers below must agree with it.
        /// </summary>
        public TrainingPlanMesg() : base(Profile.GetMesg(137))
        {
        }

        /// <summary>
        /// Wraps a generic decoded message so its fields can be read through the typed accessors.
        /// </summary>
        public TrainingPlanMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the MessageIndex field value
        ///<summary>
        /// <returns>Returns nullable ushort representing the MessageIndex field value</returns>
        public ushort? GetMessageIndex()
        {
            Object val = GetFieldValue(254, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set MessageIndex field value.<para/>
        /// <summary>
        /// <param name="messageIndex_">Nullable field value to be set</param>
        public void SetMessageIndex(ushort? messageIndex_)
        {
            SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Name field value
        ///<summary>
        /// <returns>Returns byte[] representing the Name field value</returns>
        public byte[] GetName()
        {
            byte[] field = (byte[])GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (field == null)
                return null;
            // The last byte is dropped because SetName(string) always appends a terminator. A
            // stored array of n bytes returns n minus 1 bytes.
            return field.Take(field.Length - 1).ToArray();
        }

        /// <summary>
        /// Retrieves the Name field value as a string
        /// <summary>
        /// <returns>Returns string representing the Name field value</returns>
        public String GetNameAsString()
        {
            byte[] field = (byte[])GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (field == null)
                return null;
            // Decodes all bytes except the final terminator. Stored bytes for "Base" plus the
            // terminator (5 bytes) decode to "Base".
            return Encoding.UTF8.GetString(field, 0, field.Length - 1);
        }

        /// <summary>
        /// Set Name field value<para/>
        /// <summary>
        /// <param name="name_">Field value to be set</param>
        public void SetName(string name_)
        {
            byte[] name_Bytes = Encoding.UTF8.GetBytes(name_);
            // The extra byte stays zero because new arrays are zero-initialized, which gives the
            // stored name its terminator. "Plan" takes 4 bytes and is stored as 5.
            byte[] buffered_name_Bytes = new byte[name_Bytes.Length + 1];
            name_Bytes.CopyTo(buffered_name_Bytes, 0);
            SetFieldValue(0, 0, buffered_name_Bytes, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Name field value<para/>
        /// <summary>
        /// <param name="name_">Field value to be set expressed using any object that can be automatically converted into byte[]</param>
        public void SetName(byte[] name_)
        {
            // The bytes are stored unchanged and no terminator is appended. The getters still
            // remove the final byte, so a caller that omits the terminator loses its last
            // character on read.
            SetFieldValue(0, 0, name_, Fit.SubfieldIndexMainField);
        }
        ///<summary>
        /// Retrieves the StartDate field value
        ///<summary>
        /// <returns>Returns nullable uint representing the StartDate field value</returns>
        public uint? GetStartDate()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // The date is returned as the raw 32-bit number as stored. Unlike TimeCreated, it is
            // not turned into a DateTime.
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set StartDate field value.<para/>
        /// <summary>
        /// <param name="startDate_">Nullable field value to be set</param>
        public void SetStartDate(uint? startDate_)
        {
            SetFieldValue(1, 0, startDate_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the EndDate field value
        ///<summary>
        /// <returns>Returns nullable uint representing the EndDate field value</returns>
        public uint? GetEndDate()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // This is also returned as the raw stored number with no date conversion.
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set EndDate field value.<para/>
        /// <summary>
        /// <param name="endDate_">Nullable field value to be set</param>
        public void SetEndDate(uint? endDate_)
        {
            SetFieldValue(2, 0, endDate_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the LastWorkoutDate field value
        ///<summary>
        /// <returns>Returns nullable uint representing the LastWorkoutDate field value</returns>
        public uint? GetLastWorkoutDate()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // This is returned as the raw stored number, the same as StartDate and EndDate.
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set LastWorkoutDate field value.<para/>
        /// <summary>
        /// <param name="lastWorkoutDate_">Nullable field value to be set</param>
        public void SetLastWorkoutDate(uint? lastWorkoutDate_)
        {
            SetFieldValue(3, 0, lastWorkoutDate_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TrainingPlanType field value
        ///<summary>
        /// <returns>Returns nullable TrainingPlanType enum representing the TrainingPlanType field value</returns>
        public TrainingPlanType? GetTrainingPlanType()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            // This is an unboxing cast, so the stored object must already be a TrainingPlanType.
            TrainingPlanType? value = (val != null ? (TrainingPlanType?)val : null);
            return value;
        }

        /// <summary>
        /// Set TrainingPlanType field value.<para/>
        /// <summary>
        /// <param name="trainingPlanType_">Nullable field value to be set</param>
        public void SetTrainingPlanType(TrainingPlanType? trainingPlanType_)
        {
            SetFieldValue(4, 0, trainingPlanType_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TrainingPlanDifficulty field value
        ///<summary>
        /// <returns>Returns nullable TrainingPlanDifficulty enum representing the TrainingPlanDifficulty field value</returns>
        public TrainingPlanDifficulty? GetTrainingPlanDifficulty()
        {
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            // This is an unboxing cast, so the stored object must already be a
            // TrainingPlanDifficulty.
            TrainingPlanDifficulty? value = (val != null ? (TrainingPlanDifficulty?)val : null);
            return value;
        }

        /// <summary>
        /// Set TrainingPlanDifficulty field value.<para/>
        /// <summary>
        /// <param name="trainingPlanDifficulty_">Nullable field value to be set</param>
        public void SetTrainingPlanDifficulty(TrainingPlanDifficulty? trainingPlanDifficulty_)
        {
            SetFieldValue(5, 0, trainingPlanDifficulty_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TrainingPlanMethod field value
        ///<summary>
        /// <returns>Returns nullable TrainingPlanMethod enum representing the TrainingPlanMethod field value</returns>
        public TrainingPlanMethod? GetTrainingPlanMethod()
        {
            Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            // This is an unboxing cast, so the stored object must already be a TrainingPlanMethod.
            TrainingPlanMethod? value = (val != null ? (TrainingPlanMethod?)val : null);
            return value;
        }

        /// <summary>
        /// Set TrainingPlanMethod field value.<para/>
        /// <summary>
        /// <param name="trainingPlanMethod_">Nullable field value to be set</param>
        public void SetTrainingPlanMethod(TrainingPlanMethod? trainingPlanMethod_)
        {
            SetFieldValue(6, 0, trainingPlanMethod_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Weeks field value
        ///<summary>
        /// <returns>Returns nullable byte representing the Weeks field value</returns>
        public byte? GetWeeks()
        {
            Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // A stored value above 255 makes Convert.ToByte throw OverflowException.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Weeks field value.<para/>
        /// <summary>
        /// <param name="weeks_">Nullable field value to be set</param>
        public void SetWeeks(byte? weeks_)
        {
            SetFieldValue(7, 0, weeks_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the WorkoutCount field value
        ///<summary>
        /// <returns>Returns nullable byte representing the WorkoutCount field value</returns>
        public byte? GetWorkoutCount()
        {
            Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // This is the same byte narrowing as Weeks. An out-of-range stored value throws.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set WorkoutCount field value.<para/>
        /// <summary>
        /// <param name="workoutCount_">Nullable field value to be set</param>
        public void SetWorkoutCount(byte? workoutCount_)
        {
            SetFieldValue(8, 0, workoutCount_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the GoalDescription field value
        ///<summary>
        /// <returns>Returns byte[] representing the GoalDescription field value</returns>
        public byte[] GetGoalDescription()
        {
            byte[] field = (byte[])GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if (field == null)
                return null;
            // The final byte is removed as a terminator, matching the extra byte that
            // SetGoalDescription(string) adds.
            return field.Take(field.Length - 1).ToArray();
        }

        /// <summary>
        /// Retrieves the GoalDescription field value as a string
        /// <summary>
        /// <returns>Returns string representing the GoalDescription field value</returns>
        public String GetGoalDescriptionAsString()
        {
            byte[] field = (byte[])GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if (field == null)
                return null;
            // Decodes all bytes but the last, which reverses the terminator added on write.
            return Encoding.UTF8.GetString(field, 0, field.Length - 1);
        }

        /// <summary>
        /// Set GoalDescription field value<para/>
        /// <summary>
        /// <param name="goalDescription_">Field value to be set</param>
        public void SetGoalDescription(string goalDescription_)
        {
            byte[] goalDescription_Bytes = Encoding.UTF8.GetBytes(goalDescription_);
            // The array gets one extra zero byte as a terminator. A description that encodes to 10
            // UTF-8 bytes is stored as 11.
            byte[] buffered_goalDescription_Bytes = new byte[goalDescription_Bytes.Length + 1];
            goalDescription_Bytes.CopyTo(buffered_goalDescription_Bytes, 0);
            SetFieldValue(9, 0, buffered_goalDescription_Bytes, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set GoalDescription field value<para/>
        /// <summary>
        /// <param name="goalDescription_">Field value to be set expressed using any object that can be automatically converted into byte[]</param>
        public void SetGoalDescription(byte[] goalDescription_)
        {
            // The raw bytes are stored as given, with no terminator appended. The getters still
            // drop the final byte.
            SetFieldValue(9, 0, goalDescription_, Fit.SubfieldIndexMainField);
        }
        ///<summary>
        /// Retrieves the GoalCapability field value
        ///<summary>
        /// <returns>Returns nullable byte representing the GoalCapability field value</returns>
        public byte? GetGoalCapability()
        {
            Object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // This is narrowed through Convert.ToByte, which throws on values outside 0 to 255.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set GoalCapability field value.<para/>
        /// <summary>
        /// <param name="goalCapability_">Nullable field value to be set</param>
        public void SetGoalCapability(byte? goalCapability_)
        {
            SetFieldValue(10, 0, goalCapability_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TimeCreated field value
        ///<summary>
        /// <returns>Returns DateTime representing the TimeCreated field value</returns>
        public DateTime GetTimeCreated()
        {
            Object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // The stored 32-bit count is converted into a DateTime by TimestampToDateTime.
            // SetTimeCreated does the reverse through GetTimeStamp.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set TimeCreated field value.<para/>
        /// <summary>
        /// <param name="timeCreated_">Nullable field value to be set</param>
        public void SetTimeCreated(DateTime timeCreated_)
        {
            // The value is stored as a timestamp number, not as a DateTime object, which is why
            // the getter converts it back.
            SetFieldValue(11, 0, timeCreated_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Checksum field value
        ///<summary>
        /// <returns>Returns nullable byte representing the Checksum field value</returns>
        public byte? GetChecksum()
        {
            // Field 252 is read as a plain byte. Nothing in this class computes or checks it.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field value.<para/>
        /// <summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Pad field value
        ///<summary>
        /// <returns>Returns nullable byte representing the Pad field value</returns>
        public byte? GetPad()
        {
            // Field 251 is read as a plain byte with no padding handling here.
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Pad field value.<para/>
        /// <summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        
        #endregion
    }
}
