using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the AccelTempCalOffset profile message.
    /// </summary>
    public class AccelTempCalOffsetMesg : Mesg
    {
        #region Fields
        #endregion

        #region Constructors
        /// <summary>
        /// 251 here is a message number passed to Profile. The 251 in GetPad and SetPad is a field
        /// number within this message, from a separate numbering.
        /// </summary>
        public AccelTempCalOffsetMesg() : base(Profile.GetMesg(251))
        {
        }

        public AccelTempCalOffsetMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        /// <summary>
        /// Offset is the only array field in this message, and BinFilled is single-valued at index
        /// 0.
        /// </summary>
        public int GetNumOffset()
        {
            return GetNumFieldValues(0, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Offset field
        /// </summary>
        /// <returns>Returns nullable short representing the Offset field</returns>
        public short? GetOffset(int index)
        {
            Object val = GetFieldValue(0, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Convert.ToInt16 throws OverflowException for stored values outside -32768 to 32767.
            return Convert.ToInt16(val);
        }

        /// <summary>
        /// Set Offset field
        /// <param name="offset_">Nullable field value to be set</param>
        /// </summary>
        public void SetOffset(int index, short? offset_)
        {
            SetFieldValue(0, index, offset_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the BinFilled field
        /// </summary>
        /// <returns>Returns nullable byte representing the BinFilled field</returns>
        public byte? GetBinFilled()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set BinFilled field
        /// <param name="binFilled_">Nullable field value to be set</param>
        /// </summary>
        public void SetBinFilled(byte? binFilled_)
        {
            SetFieldValue(1, 0, binFilled_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the Checksum field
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
        /// <param name="checksum_">Nullable field value to be set</param>
        /// </summary>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Pad field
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
        /// <param name="pad_">Nullable field value to be set</param>
        /// </summary>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// These must match the literal field numbers in the accessors. Offset here is field 0, not
        /// 2 as in AccelTempCalMesg.
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte Offset = 0;
            public const byte BinFilled = 1;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }
    }
}
