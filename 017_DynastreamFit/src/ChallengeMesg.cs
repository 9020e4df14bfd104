using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the Challenge profile message.
    /// </summary>
    public class ChallengeMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="ChallengeMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// These constants are duplicated as literals in the accessors below, so a change must
            /// be made in both places.
            /// </summary>
            public const byte MessageIndex = 254;
            public const byte Timestamp = 253;
            public const byte Type = 0;
            public const byte Duration = 1;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Starts from the profile definition for message 270.
        /// </summary>
        public ChallengeMesg() : base(Profile.GetMesg(270))
        {
        }

        /// <summary>
        /// Wraps an already decoded message so its fields can be read with typed getters.
        /// </summary>
        public ChallengeMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        /// <summary>
        /// Retrieves the MessageIndex field</summary>
        /// <returns>Returns nullable UInt to UInt16 representing the MessageIndex field</returns>
        public UInt16? GetMessageIndex()
        {
            // MessageIndex is field 254, a single UInt16. Convert.ToUInt16 throws
            // OverflowException if the value lies outside 0..65535.
            Object val = GetFieldValue(254, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (UInt16)System.Convert.ToUInt16(val);
        }
        
        /// <summary>
        /// Set MessageIndex field</summary>
        /// <param name="messageIndex_">Nullable field value to be set</param>
        public void SetMessageIndex(UInt16? messageIndex_)
        {
            SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Timestamp field</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            // The raw 32-bit value is converted through TimestampToDateTime.
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return TimestampToDateTime((uint)System.Convert.ToUInt32(val));
        }
        
        /// <summary>
        /// Set Timestamp field</summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // Stores the raw count from GetTimeStamp. GetTimestamp converts it back.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Type field</summary>
        /// <returns>Returns nullable Goal enum representing the Type field</returns>
        public Goal? GetType()
        {
            // This GetType takes no arguments, so it hides object.GetType on this class. A call
            // made through an object reference still reaches the base method.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // This is an unboxing cast, not a conversion. It succeeds only when the boxed value is
            // a Goal or exactly Goal's underlying type; otherwise it throws InvalidCastException.
            return (val == null) ? (Goal?)null : (Goal?)(Goal)val;
        }
        
        /// <summary>
        /// Set Type field</summary>
        /// <param name="type_">Nullable field value to be set</param>
        public void SetType(Goal? type_)
        {
            SetFieldValue(0, 0, type_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Duration field</summary>
        /// <returns>Returns nullable UInt to integer representing the Duration field</returns>
        public UInt16? GetDuration()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToUInt16 throws OverflowException if the stored Duration lies outside
            // 0..65535.
            return (UInt16)System.Convert.ToUInt16(val);
        }
        
        /// <summary>
        /// Set Duration field</summary>
        /// <param name="duration_">Nullable field value to be set</param>
        public void SetDuration(UInt16? duration_)
        {
            SetFieldValue(1, 0, duration_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (byte)System.Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set Checksum field</summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Pad field</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (byte)System.Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set Pad field</summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
