using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the AccelTempCalConvergence profile message.
    /// </summary>
    public class AccelTempCalConvergenceMesg : Mesg
    {
        #region Fields
        #endregion

        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition for message number 252. Every field
        /// number used below is looked up within that definition.
        /// </summary>
        public AccelTempCalConvergenceMesg() : base(Profile.GetMesg(252))
        {
        }

        public AccelTempCalConvergenceMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        /// <summary>
        /// Temperature is an array field. Indexes passed to GetTemperature and SetTemperature
        /// should stay below this count.
        /// </summary>
        public int GetNumTemperature()
        {
            return GetNumFieldValues(0, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Temperature field
        /// </summary>
        /// <returns>Returns nullable ushort representing the Temperature field</returns>
        public ushort? GetTemperature(int index)
        {
            Object val = GetFieldValue(0, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Convert.ToUInt16 throws OverflowException if the stored value lies outside 0 to
            // 65535. It does not wrap.
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set Temperature field
        /// <param name="temperature_">Nullable field value to be set</param>
        /// </summary>
        public void SetTemperature(int index, ushort? temperature_)
        {
            SetFieldValue(0, index, temperature_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Offset is an array field like Temperature, so this count bounds the index passed to
        /// GetOffset and SetOffset.
        /// </summary>
        public int GetNumOffset()
        {
            return GetNumFieldValues(1, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Offset field
        /// </summary>
        /// <returns>Returns nullable short representing the Offset field</returns>
        public short? GetOffset(int index)
        {
            Object val = GetFieldValue(1, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // A stored value outside -32768 to 32767 makes Convert.ToInt16 throw
            // OverflowException.
            return Convert.ToInt16(val);
        }

        /// <summary>
        /// Set Offset field
        /// <param name="offset_">Nullable field value to be set</param>
        /// </summary>
        public void SetOffset(int index, short? offset_)
        {
            SetFieldValue(1, index, offset_, Fit.SubfieldIndexMainField);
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
        /// These constants must match the literal field numbers passed in the accessors above.
        /// Changing one without the other makes them disagree.
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte Temperature = 0;
            public const byte Offset = 1;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }
    }
}
