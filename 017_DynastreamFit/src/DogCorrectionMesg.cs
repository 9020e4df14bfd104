using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// DogCorrectionMesg class
    /// </summary>
    public class DogCorrectionMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="DogCorrectionMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// The accessors repeat these numbers as literals instead of using the constants, so
            /// renumbering a field means editing both. Fields 0 to 4 are specific to this message,
            /// while 251 to 253 are shared with the other collar messages.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte Source = 0;
            public const byte Type = 1;
            public const byte Intensity = 2;
            public const byte Duration = 3;
            public const byte SerialNumber = 4;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Starts from the profile definition for message number 224, which fixes the field set
        /// listed above.
        /// </summary>
        public DogCorrectionMesg() : base(Profile.GetMesg(224))
        {
        }

        /// <summary>
        /// Wraps an existing generic message. Because accessors go purely by field number, the
        /// wrapped message should be number 224.
        /// </summary>
        public DogCorrectionMesg(Mesg mesg) : base(mesg)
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
            // Reads element 0 of the main field. The result is null when the message has no
            // timestamp.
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
            // Stores the value from GetTimeStamp as field 253. GetTimestamp reverses it with
            // TimestampToDateTime.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Source field</summary>
        /// <returns>Returns nullable DogCorrectionSource enum representing the Source field</returns>
        public DogCorrectionSource? GetSource()
        {
            object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // This only unboxes, so val must be boxed as DogCorrectionSource or its exact
            // underlying type. Any other numeric type throws InvalidCastException.
            DogCorrectionSource? value = (val != null) ? (DogCorrectionSource?)val : null;
            return value;
        }

        /// <summary>
        /// Set Source field
        /// <param name="source_">Nullable field value to be set</param>
        /// </summary>
        public void SetSource(DogCorrectionSource? source_)
        {
            SetFieldValue(0, 0, source_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Type field</summary>
        /// <returns>Returns nullable byte representing the Type field</returns>
        public byte? GetType()
        {
            // Field 1 is read as a plain byte with no enum mapping, so callers receive the raw
            // code.
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Type field
        /// <param name="type_">Nullable field value to be set</param>
        /// </summary>
        public void SetType(byte? type_)
        {
            SetFieldValue(1, 0, type_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Intensity field
        /// Units: percent</summary>
        /// <returns>Returns nullable byte representing the Intensity field</returns>
        public byte? GetIntensity()
        {
            // The value is held in a byte, so the field can carry 0 to 255 whatever its percent
            // unit suggests. Convert.ToByte throws OverflowException outside that range.
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Intensity field
        /// Units: percent
        /// <param name="intensity_">Nullable field value to be set</param>
        /// </summary>
        public void SetIntensity(byte? intensity_)
        {
            SetFieldValue(2, 0, intensity_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Duration field
        /// Units: s</summary>
        /// <returns>Returns nullable byte representing the Duration field</returns>
        public byte? GetDuration()
        {
            // Held in a byte of seconds, so the longest duration that fits is 255 s, or 4 min 15
            // s.
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Duration field
        /// Units: s
        /// <param name="duration_">Nullable field value to be set</param>
        /// </summary>
        public void SetDuration(byte? duration_)
        {
            SetFieldValue(3, 0, duration_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the SerialNumber field</summary>
        /// <returns>Returns nullable uint representing the SerialNumber field</returns>
        public uint? GetSerialNumber()
        {
            // Convert.ToUInt32 accepts 0 to 4294967295. It throws OverflowException for a negative
            // stored value or one above that limit.
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set SerialNumber field
        /// <param name="serialNumber_">Nullable field value to be set</param>
        /// </summary>
        public void SetSerialNumber(uint? serialNumber_)
        {
            SetFieldValue(4, 0, serialNumber_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Returns null when the message has no checksum field. Otherwise it throws
            // OverflowException for any value outside 0 to 255.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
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
            // Same pattern as the checksum: null when absent, and OverflowException when the value
            // does not fit in a byte.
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
