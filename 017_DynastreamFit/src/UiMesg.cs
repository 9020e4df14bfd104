using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the Ui profile message.
    /// </summary>
    public class UiMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="UiMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// The field names give the element width, not what the values mean. Fields 0, 1 and 2
            /// are arrays of 32-, 16- and 8-bit values.
            /// </summary>
            public const byte Uint32 = 0;
            public const byte Uint16 = 1;
            public const byte Uint8 = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition for message number 61.
        /// </summary>
        public UiMesg() : base(Profile.GetMesg(61))
        {
        }

        public UiMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the number of uint32 field values
        /// </summary>
        /// <returns>Returns number of field values</returns>
        public int GetNumUint32() 
        {
            // Returns how many elements field 0 holds. Valid indexes for GetUint32 run from 0 to
            // this count minus one.
            return GetNumFieldValues(0, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Uint32 field
        /// </summary>
        /// <returns>Returns nullable uint representing the Uint32 field</returns>
        public uint? GetUint32(int index)
        {
            // Unlike the other messages, the array index comes from the caller, so one field can
            // hold several values.
            Object val = GetFieldValue(0, index, Fit.SubfieldIndexMainField);
            // Null means the element is absent at this index.
            if(val == null)
                return null;

            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set Uint32 field
        /// </summary>
        /// <param name="index">field array index of value to be set (0 based)</param>
        /// <param name="uint32_">Nullable field value to be set</param>
        public void SetUint32(int index, uint? uint32_)
        {
            // Writes one element at the given zero-based index of field 0.
            SetFieldValue(0, index, uint32_, Fit.SubfieldIndexMainField);
        }
        ///<summary>
        /// Retrieves the number of uint16 field values
        /// </summary>
        /// <returns>Returns number of field values</returns>
        public int GetNumUint16() 
        {
            // Returns how many elements field 1 holds. Use this to bound the index passed to
            // GetUint16.
            return GetNumFieldValues(1, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Uint16 field
        /// </summary>
        /// <returns>Returns nullable ushort representing the Uint16 field</returns>
        public ushort? GetUint16(int index)
        {
            Object val = GetFieldValue(1, index, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            // Throws OverflowException if the stored element does not fit in 16 bits.
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set Uint16 field
        /// </summary>
        /// <param name="index">field array index of value to be set (0 based)</param>
        /// <param name="uint16_">Nullable field value to be set</param>
        public void SetUint16(int index, ushort? uint16_)
        {
            // Writes one element at the given zero-based index of field 1.
            SetFieldValue(1, index, uint16_, Fit.SubfieldIndexMainField);
        }
        ///<summary>
        /// Retrieves the number of uint8 field values
        /// </summary>
        /// <returns>Returns number of field values</returns>
        public int GetNumUint8() 
        {
            // Returns how many elements field 2 holds. Use this to bound the index passed to
            // GetUint8.
            return GetNumFieldValues(2, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Uint8 field
        /// </summary>
        /// <returns>Returns nullable byte representing the Uint8 field</returns>
        public byte? GetUint8(int index)
        {
            Object val = GetFieldValue(2, index, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            // Throws OverflowException if the stored element is above 255.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Uint8 field
        /// </summary>
        /// <param name="index">field array index of value to be set (0 based)</param>
        /// <param name="uint8_">Nullable field value to be set</param>
        public void SetUint8(int index, byte? uint8_)
        {
            // Writes one element at the given zero-based index of field 2.
            SetFieldValue(2, index, uint8_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Checksum field
        /// Comment: Used for snapshot fidelity checking</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Checksum and pad are read at index 0 only, unlike the array fields above.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field
        /// Comment: Used for snapshot fidelity checking
        /// </summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Pad field
        /// Comment: Pads structure to 128 bytes</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Pad field
        /// Comment: Pads structure to 128 bytes
        /// </summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
