using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// DogBarkQualityFactorMesg class
    /// </summary>
    public class DogBarkQualityFactorMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="DogBarkQualityFactorMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// These must match the literal field numbers in the accessors below, which do not
            /// refer to these constants.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte BarkQualityFactor = 0;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// This has the same field layout as DogBarkMesg. Only the profile message number, 283 here
        /// and 223 there, tells the two apart, so which class fits decoded data depends on that
        /// number alone.
        /// </summary>
        public DogBarkQualityFactorMesg() : base(Profile.GetMesg(283))
        {
        }

        /// <summary>
        /// Wraps an existing generic message. Fields are looked up by number only, so the wrapped
        /// message should be number 283 for the accessors to mean anything.
        /// </summary>
        public DogBarkQualityFactorMesg(Mesg mesg) : base(mesg)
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
            // Reads element 0 of the main field. The result is null when no timestamp is present.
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
            // Writes the value from GetTimeStamp as field 253. The getter turns it back into a
            // DateTime with TimestampToDateTime.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the BarkQualityFactor field</summary>
        /// <returns>Returns nullable BarkQualityFactor enum representing the BarkQualityFactor field</returns>
        public BarkQualityFactor? GetBarkQualityFactor()
        {
            object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // The unboxing cast needs val boxed as the enum or its exact underlying type. A
            // differently typed number throws InvalidCastException.
            BarkQualityFactor? value = (val != null) ? (BarkQualityFactor?)val : null;
            return value;
        }

        /// <summary>
        /// Set BarkQualityFactor field
        /// <param name="barkQualityFactor_">Nullable field value to be set</param>
        /// </summary>
        public void SetBarkQualityFactor(BarkQualityFactor? barkQualityFactor_)
        {
            SetFieldValue(0, 0, barkQualityFactor_, Fit.SubfieldIndexMainField);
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
            // Throws OverflowException if the stored value does not fit in 0 to 255.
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
