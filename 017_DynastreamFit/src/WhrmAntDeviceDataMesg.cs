using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the WhrmAntDeviceData profile message.
    /// </summary>
    public class WhrmAntDeviceDataMesg : Mesg
    {

        #region Fields
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Here Timestamp is field 0 and is handled as a plain uint with no date conversion.
            /// WhrDiag and WhrmEvent instead use field 253 and return a DateTime.
            /// </summary>
            public const byte Timestamp = 0;
            public const byte DataType = 1;
            public const byte Data = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = 255;
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Uses global message number 205 from the profile.
        /// </summary>
        public WhrmAntDeviceDataMesg() : base(Profile.GetMesg(205))
        {
        }

        public WhrmAntDeviceDataMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Retrieves the Timestamp field
        ///
        /// </summary>
        /// <returns>Returns nullable uint representing the Timestamp field</returns>
        public uint? GetTimestamp()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // The value comes back as the raw uint, so callers get the stored count, not a
            // DateTime.
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set Timestamp field
        /// </summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(uint? timestamp_)
        {
            SetFieldValue(0, 0, timestamp_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the DataType field
        ///
        /// </summary>
        /// <returns>Returns nullable WhrmAntDeviceDataType object representing the DataType field</returns>
        public WhrmAntDeviceDataType? GetDataType()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // This is a direct unboxing cast, not a Convert call. The stored object must already
            // be this enum or its exact underlying type; any other boxed numeric type throws
            // InvalidCastException.
            return (WhrmAntDeviceDataType)val;
        }

        /// <summary>
        /// Set DataType field
        /// </summary>
        /// <param name="dataType_">Nullable field value to be set</param>
        public void SetDataType(WhrmAntDeviceDataType? dataType_)
        {
            // The nullable enum is passed through unchanged to the main field.
            SetFieldValue(1, 0, dataType_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the number of elements in the Data field
        /// </summary>
        /// <returns>Returns number of elements in the Data field array</returns>
        public int GetNumData()
        {
            // Data is field 2 in this message. Valid indices for GetData and SetData run from 0 to
            // this count minus one.
            return GetNumFieldValues(2, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Data field
        /// This field is an array, returns null if array index is out of range
        /// </summary>
        /// <returns>Returns nullable byte representing the Data field</returns>
        public byte? GetData(int index)
        {
            Object val = GetFieldValue(2, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // A stored element outside 0 to 255 makes Convert.ToByte throw OverflowException.
            return Convert.ToByte(val);
        }


        /// <summary>
        /// Set Data field
        /// </summary>
        /// <param name="index">0 based index of data element to set</param>
        /// <param name="data_">Nullable field value to be set</param>
        public void SetData(int index, byte? data_)
        {
            SetFieldValue(2, index, data_, Fit.SubfieldIndexMainField);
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
