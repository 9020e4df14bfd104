using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the AccelTempCalTemp profile message.
    /// </summary>
    public class AccelTempCalTempMesg : Mesg
    {
        #region Fields
        #endregion

        #region Constructors
        /// <summary>
        /// Message number 117. The fields match AccelTempCalStartMesg field for field, which uses
        /// number 250, so this literal is the only difference between them.
        /// </summary>
        public AccelTempCalTempMesg() : base(Profile.GetMesg(117))
        {
        }

        /// <summary>
        /// The body adds no check that mesg carries message number 117.
        /// </summary>
        public AccelTempCalTempMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        /// <summary>
        /// Retrieves the TempStartOffset field
        /// </summary>
        /// <returns>Returns nullable ushort representing the TempStartOffset field</returns>
        public ushort? GetTempStartOffset()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Convert.ToUInt16 throws OverflowException for stored values outside 0 to 65535.
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set TempStartOffset field
        /// <param name="tempStartOffset_">Nullable field value to be set</param>
        /// </summary>
        public void SetTempStartOffset(ushort? tempStartOffset_)
        {
            SetFieldValue(0, 0, tempStartOffset_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the NumPoints field
        /// </summary>
        /// <returns>Returns nullable ushort representing the NumPoints field</returns>
        public ushort? GetNumPoints()
        {
            // This reads field 1 at index 0 as a single value. Despite the name, it is not a
            // GetNum count of array entries.
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set NumPoints field
        /// <param name="numPoints_">Nullable field value to be set</param>
        /// </summary>
        public void SetNumPoints(ushort? numPoints_)
        {
            SetFieldValue(1, 0, numPoints_, Fit.SubfieldIndexMainField);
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
        /// Keep these equal to the literal field numbers in the accessors above.
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte TempStartOffset = 0;
            public const byte NumPoints = 1;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }
    }
}
