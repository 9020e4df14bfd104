using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dynastream.Fit;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the CsvData profile message.
    /// </summary>
    public class CsvDataMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="CsvDataMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Field numbers 251 to 253 sit at the top of the byte range, apart from the message's
            /// own fields numbered from 0.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte ColIndex = 0;
            public const byte ColValue = 1;
            public const byte FractionalTimestamp = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// The profile entry for message number 133 supplies the field definitions that the field
        /// numbers below index into.
        /// </summary>
        public CsvDataMesg() : base(Profile.GetMesg(133))
        {
        }

        /// <summary>
        /// Wraps a message that has already been decoded, so the same fields can be read through
        /// the typed accessors.
        /// </summary>
        public CsvDataMesg(Mesg mesg) : base(mesg)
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
            // A null value means the field is not present in this message.
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // The stored value is a raw 32-bit second count, converted to a DateTime by the base
            // class.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set Timestamp field
        /// Units: s
        /// Comment: Whole second part of the timestamp.
        /// </summary>
        /// <param name="timestamp_">
        /// Nullable field value to be set
        /// </param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // Only whole seconds are stored here; any part of a second belongs in
            // FractionalTimestamp.
            SetFieldValue(253, 0, (uint)timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the ColIndex field
        /// Comment: Column number of this column.
        /// </summary>
        /// <returns>Returns nullable byte representing the ColIndex field</returns>
        public byte? GetColIndex()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToByte throws OverflowException if the stored value does not fit in 0 to
            // 255.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set ColIndex field
        /// Comment: Column number of this column.
        /// </summary>
        /// <param name="colIndex_">
        /// Nullable field value to be set
        /// </param>
        public void SetColIndex(byte? colIndex_)
        {
            SetFieldValue(0, 0, colIndex_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the ColValue field
        /// </summary>
        /// <returns>Returns byte[] representing the ColValue field</returns>
        public byte[] GetColValue()
        {
            // The stored array is expected to end with one terminator byte.
            byte[] data = (byte[])(GetFieldValue(1, 0, Fit.SubfieldIndexMainField));
            if(data == null)
            {
                return null;
            }
            // Drops the last byte, the terminator, so a stored "abc" of 4 bytes comes back as 3
            // bytes.
            return data.Take(data.Length-1).ToArray();
        }

        /// <summary>
        /// Decodes as UTF-8 everything except the final terminator byte. The stored array must hold
        /// at least that one byte.
        /// </summary>
        public string GetColValueAsString()
        {
            byte[] data = (byte[])(GetFieldValue(1, 0, Fit.SubfieldIndexMainField));
            return data == null ? null : (Encoding.UTF8.GetString(data, 0, data.Length-1));
        }

        /// <summary>
        /// Stores the UTF-8 bytes plus one trailing zero byte. For example, "abc" becomes 4 bytes
        /// with a zero at the end.
        /// </summary>
        public void SetColValue(string colValue_)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(colValue_);
            // The new array starts zeroed, so the extra last byte is already the terminator.
            byte[] data  = new byte[bytes.Length + 1];
            bytes.CopyTo(data, 0);
            SetFieldValue(1, 0, data, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Set ColValue field
        /// </summary>
        /// <param name="colValue_">
        /// field value to be set
        /// </param>
        public void SetColValue(byte[] colValue_)
        {
            // The array is stored as given, so the caller must include the terminator byte for the
            // getters to round-trip.
            SetFieldValue(1, 0, colValue_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the FractionalTimestamp field
        /// Units: s
        /// Comment: Fractional part of the timestamp - this field should be used when timestamp truncated at a non-whole second.
        /// </summary>
        /// <returns>Returns nullable float representing the FractionalTimestamp field</returns>
        public float? GetFractionalTimestamp()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // The value is a number of seconds, normally below one, that is added to the
            // whole-second Timestamp.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set FractionalTimestamp field
        /// Units: s
        /// Comment: Fractional part of the timestamp - this field should be used when timestamp truncated at a non-whole second.
        /// </summary>
        /// <param name="fractionalTimestamp_">
        /// Nullable field value to be set
        /// </param>
        public void SetFractionalTimestamp(float? fractionalTimestamp_)
        {
            SetFieldValue(2, 0, fractionalTimestamp_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the Checksum field
        /// Comment: Checksum of all previous byte within the file.
        /// </summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToByte throws OverflowException if the stored value does not fit in a byte.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field
        /// Comment: Checksum of all previous byte within the file.
        /// </summary>
        /// <param name="checksum_">
        /// Nullable field value to be set
        /// </param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the Pad field
        /// Comment: Pad for required data alignment.
        /// </summary>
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
        /// Comment: Pad for required data alignment.
        /// </summary>
        /// <param name="pad_">
        /// Nullable field value to be set
        /// </param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
