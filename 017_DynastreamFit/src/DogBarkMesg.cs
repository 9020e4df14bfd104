using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// DogBarkMesg class
    /// </summary>
    public class DogBarkMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="DogBarkMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// The accessors below pass these numbers as literals and do not use the constants, so
            /// any change here must be made in both places.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte BarkQualityFactor = 0;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Starts from the profile definition for message number 223. That number, not the class
        /// name, decides which fields this message carries and how they are encoded.
        /// </summary>
        public DogBarkMesg() : base(Profile.GetMesg(223))
        {
        }

        /// <summary>
        /// For a generic message already built elsewhere, such as by a decoder. The accessors read
        /// fields by number only, so they are meaningful only when the wrapped message is number
        /// 223.
        /// </summary>
        public DogBarkMesg(Mesg mesg) : base(mesg)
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
            // Reads element 0 of the main field, not a subfield. The result is null when the
            // message has no timestamp field.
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
            // Stores whatever GetTimeStamp returns. GetTimestamp converts that back through
            // TimestampToDateTime, so a round trip keeps only what that stored value holds.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the BarkQualityFactor field</summary>
        /// <returns>Returns nullable BarkQualityFactor enum representing the BarkQualityFactor field</returns>
        public BarkQualityFactor? GetBarkQualityFactor()
        {
            object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // An unboxing cast works only when val is boxed as this enum or its exact underlying
            // type. Any other numeric type throws InvalidCastException, unlike the Convert calls
            // used by the byte fields.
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
            // Convert.ToByte throws OverflowException for a value outside 0 to 255 rather than
            // truncating it.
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
