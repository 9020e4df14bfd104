using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the AccelTempCalStartMesg profile message.
    /// </summary>
    public class AccelTempCalStartMesg : Mesg
    {
        #region Fields
        #endregion

        #region Constructors
        /// <summary>
        /// Message number 250. AccelTempCalTempMesg has the same fields under number 117, so only
        /// this number tells the two apart.
        /// </summary>
        public AccelTempCalStartMesg() : base(Profile.GetMesg(250))
        {
        }

        /// <summary>
        /// The body adds no check that mesg carries message number 250.
        /// </summary>
        public AccelTempCalStartMesg(Mesg mesg) : base(mesg)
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
            // NumPoints is an ordinary ushort field read at index 0. GetNumPoints is not a count
            // of array values like the GetNum methods in the other classes.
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
