using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dynastream.Fit;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the CsvInfo profile message.
    /// </summary>
    public class CsvInfoMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="CsvInfoMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// These field numbers match CsvDataMesg, so ColIndex links a column name here to the
            /// values recorded for that column.
            /// </summary>
            public const byte ColIndex = 0;
            public const byte ColName = 1;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// The profile entry for message number 134 supplies the field definitions that this class
        /// indexes by number.
        /// </summary>
        public CsvInfoMesg() : base(Profile.GetMesg(134))
        {
        }

        /// <summary>
        /// Wraps a message that has already been decoded, so the same fields can be read through
        /// the typed accessors.
        /// </summary>
        public CsvInfoMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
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
        /// Retrieves the ColName field
        /// </summary>
        /// <returns>Returns byte[] representing the ColName field</returns>
        public byte[] GetColName()
        {
            byte[] data = (byte[])(GetFieldValue(1, 0, Fit.SubfieldIndexMainField));
            if(data == null)
            {
                return null;
            }
            // Drops the trailing terminator byte that SetColName(string) appends.
            return data.Take(data.Length-1).ToArray();
        }

        /// <summary>
        /// Decodes as UTF-8 everything except the final terminator byte. The stored array must hold
        /// at least that one byte.
        /// </summary>
        public string GetColNameAsString()
        {
            byte[] data = (byte[])(GetFieldValue(1, 0, Fit.SubfieldIndexMainField));
            return data == null ? null : (Encoding.UTF8.GetString(data, 0, data.Length-1));
        }

        /// <summary>
        /// Appends one zero byte after the UTF-8 bytes. For example, "ab" is stored as 3 bytes.
        /// </summary>
        public void SetColName(string colName_)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(colName_);
            // The new array starts zeroed, so the extra last byte is already the terminator.
            byte[] data  = new byte[bytes.Length + 1];
            bytes.CopyTo(data, 0);
            SetFieldValue(1, 0, data, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Set ColName field
        /// </summary>
        /// <param name="colName_">
        /// field value to be set
        /// </param>
        public void SetColName(byte[] colName_)
        {
            // The array is stored unchanged, so the caller must include the terminator byte for
            // the getters to trim correctly.
            SetFieldValue(1, 0, colName_, Fit.SubfieldIndexMainField);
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
