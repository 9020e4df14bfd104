using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the WhrmEvent profile message.
    /// </summary>
    public class WhrmEventMesg : Mesg
    {

        #region Fields
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Timestamp uses 253 as in WhrDiag, but Type, Data and FractionalTimestamp take
            /// numbers 0 to 2 in this message's own order.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte Type = 0;
            public const byte Data = 1;
            public const byte FractionalTimestamp = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = 255;
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Uses global message number 204 from the profile.
        /// </summary>
        public WhrmEventMesg() : base(Profile.GetMesg(204))
        {
        }

        public WhrmEventMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Retrieves the Timestamp field
        ///
        /// </summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // The stored value must fit a uint before the date conversion, or Convert.ToUInt32
            // throws OverflowException.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set Timestamp field
        /// </summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Type field
        ///
        /// </summary>
        /// <returns>Returns nullable uint representing the Type field</returns>
        public uint? GetType()
        {
            // Type is read as a plain uint with no enum mapping, so each stored number is returned
            // exactly as it is.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Negative or too large stored values make Convert.ToUInt32 throw OverflowException.
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set Type field
        /// </summary>
        /// <param name="type_">Nullable field value to be set</param>
        public void SetType(uint? type_)
        {
            SetFieldValue(0, 0, type_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the number of elements in the Data field
        /// </summary>
        /// <returns>Returns number of elements in the Data field array</returns>
        public int GetNumData()
        {
            // Data is field 1 here but field 2 in WhrmAntDeviceData. For example, a count of 3
            // allows indices 0, 1 and 2.
            return GetNumFieldValues(1, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Data field
        /// This field is an array, returns null if array index is out of range
        /// </summary>
        /// <returns>Returns nullable byte representing the Data field</returns>
        public byte? GetData(int index)
        {
            Object val = GetFieldValue(1, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Each element must be within 0 to 255, or Convert.ToByte throws OverflowException.
            return Convert.ToByte(val);
        }


        /// <summary>
        /// Set Data field
        /// </summary>
        /// <param name="index">0 based index of data element to set</param>
        /// <param name="data_">Nullable field value to be set</param>
        public void SetData(int index, byte? data_)
        {
            SetFieldValue(1, index, data_, Fit.SubfieldIndexMainField);
        }


        /// <summary>
        /// Retrieves the FractionalTimestamp field
        /// Units: s</summary>
        /// <returns>Returns nullable float representing the FractionalTimestamp field</returns>
        public float? GetFractionalTimestamp()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // The result is in seconds. Convert.ToSingle accepts whatever numeric type the field
            // holds.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set FractionalTimestamp field
        /// Units: s</summary>
        /// <param name="fractionalTimestamp_">Nullable field value to be set</param>
        public void SetFractionalTimestamp(float? fractionalTimestamp_)
        {
            SetFieldValue(2, 0, fractionalTimestamp_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Checksum field
        ///
        /// </summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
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

        /// <summary>
        /// Retrieves the Pad field
        ///
        /// </summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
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
