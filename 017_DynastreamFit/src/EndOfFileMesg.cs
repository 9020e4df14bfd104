using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the EndOfFile profile message.
    /// </summary>
    public class EndOfFileMesg : Mesg
    {
        #region Fields
        /// <summary>
        /// Field definition numbers of the EndOfFile message
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Timestamp uses 253; Checksum and Pad repeat the numbers used in DsiConfigMesg.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = 255;
        }
        #endregion

        /// <summary>
        /// EndOfFileMesg default constructor
        /// </summary>
        public EndOfFileMesg() : base(Profile.GetMesg(276))
        {
        }

        /// <summary>
        /// EndOfFileMesg copy constructor
        /// </summary>
        /// <param name="mesg">EndOfFileMesg to be copied</param>
        public EndOfFileMesg(Mesg mesg) : base(mesg)
        {
        }

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field
        /// Units: s
        /// </summary>
        /// <returns>Retrieves the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            // The stored unsigned 32-bit count of seconds is turned back into a DateTime by
            // TimestampToDateTime.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }
        
        /// <summary>
        /// Set Timestamp field
        /// Units: s
        /// </summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // GetTimeStamp turns the DateTime into the seconds count that GetTimestamp converts
            // back, so the two must use the same epoch.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Checksum field
        /// </summary>
        /// <returns>Retrieves the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            // Convert.ToByte throws OverflowException if the stored checksum is outside 0 to 255.
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set Checksum field
        /// </summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            // Stores the byte as given; nothing here checks it against the file contents.
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Pad field
        /// </summary>
        /// <returns>Retrieves the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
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
