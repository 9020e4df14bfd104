using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// DogContainmentMesg class
    /// </summary>
    public class DogContainmentMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="DogContainmentMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Keep these in step with the literal numbers used in the accessors. Nothing ties the
            /// two together at compile time.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte DogContainmentEvent = 0;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Message number 253 is counted separately from field numbers, so it has no link to the
        /// timestamp field, which is also 253.
        /// </summary>
        public DogContainmentMesg() : base(Profile.GetMesg(253))
        {
        }

        /// <summary>
        /// Wraps an existing generic message. The accessors read fields by number, so they suit
        /// only a message that is number 253.
        /// </summary>
        public DogContainmentMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field
        /// Units: s
        /// Comment: Whole second part of UTC timestamp.</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            // Reads element 0 of the main field. The result is null when the timestamp is absent.
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set Timestamp field
        /// Units: s
        /// Comment: Whole second part of UTC timestamp.
        /// <param name="timestamp_">Nullable field value to be set</param>
        /// </summary>
        public void SetTimestamp(DateTime timestamp_)
        {
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the DogContainmentEvent field</summary>
        /// <returns>Returns nullable DogContainmentEvent enum representing the DogContainmentEvent field</returns>
        public DogContainmentEvent? GetDogContainmentEvent()
        {
            object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // An unboxing cast, not a conversion. val must be boxed as DogContainmentEvent or its
            // exact underlying type, or InvalidCastException is thrown.
            DogContainmentEvent? value = (val != null) ? (DogContainmentEvent?)val : null;
            return value;
        }

        /// <summary>
        /// Set DogContainmentEvent field
        /// <param name="dogContainmentEvent_">Nullable field value to be set</param>
        /// </summary>
        public void SetDogContainmentEvent(DogContainmentEvent? dogContainmentEvent_)
        {
            SetFieldValue(0, 0, dogContainmentEvent_, Fit.SubfieldIndexMainField);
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
            // Convert.ToByte throws OverflowException outside 0 to 255.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field
        /// <param name="checksum_">Nullable field value to be set</param>
        /// </summary>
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
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Pad field
        /// <param name="pad_">Nullable field value to be set</param>
        /// </summary>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
