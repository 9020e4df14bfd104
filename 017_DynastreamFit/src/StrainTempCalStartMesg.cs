using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the StrainTempCalStart profile message.
    /// </summary>
    public class StrainTempCalStartMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="StrainTempCalStartMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// The numbers here must match the literals used in the accessors. VexStartOffset and
            /// NumPoints are both array fields.
            /// </summary>
            public const byte VexStartOffset = 0;
            public const byte NumPoints = 1;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition stored under this global number.
        /// </summary>
        public StrainTempCalStartMesg() : base(Profile.GetMesg(247))
        {
        }

        /// <summary>
        /// Reinterprets an already decoded generic Mesg through this typed view.
        /// </summary>
        public StrainTempCalStartMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the VexStartOffset field
        /// Units: counts
        /// Comment: Number of strain samples until the vex pulse goes low at the start of the cal. Then 1 temperature offset preceeds each strain sample.</summary>
        /// <returns>Returns nullable ushort representing the VexStartOffset field. 
        /// Note: Array field.</returns>
        public int GetNumVexStartOffset()
        {
            // Gives the element count of the VexStartOffset array. Valid indexes run from 0 to
            // this count minus 1.
            return GetNumFieldValues(0, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the VexStartOffset field
        /// Units: counts
        /// Comment: Number of strain samples until the vex pulse goes low at the start of the cal. Then 1 temperature offset preceeds each strain sample.</summary>
        /// <returns>Returns nullable ushort representing the VexStartOffset field. 
        /// Note: Array field.</returns>
        public ushort? GetVexStartOffset(int index)
        {
            // Returns null when the field or the indexed element is absent.
            object val = GetFieldValue(0, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToUInt16 throws OverflowException for negative values or values above 65535.
            return Convert.ToUInt16(val);
        }

        ///<summary>
        /// Set VexStartOffset field
        /// Units: counts
        /// Comment: Number of strain samples until the vex pulse goes low at the start of the cal. Then 1 temperature offset preceeds each strain sample.</summary>
        /// <param name="vexStartOffset_">Nullable field value to be set</param>
        /// <param name="index">0 based index of VexStartOffset element to retrieve.</param>
        public void SetVexStartOffset(int index, ushort? vexStartOffset_)
        {
            SetFieldValue(0, index, vexStartOffset_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the NumPoints field
        /// Units: counts
        /// Comment: Number of calibration data points</summary>
        /// <returns>Returns nullable ushort representing the NumPoints field. 
        /// Note: Array field.</returns>
        public int GetNumNumPoints()
        {
            // NumPoints is an array field as well, so its count comes from GetNumFieldValues and
            // not from the value itself.
            return GetNumFieldValues(1, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the NumPoints field
        /// Units: counts
        /// Comment: Number of calibration data points</summary>
        /// <returns>Returns nullable ushort representing the NumPoints field. 
        /// Note: Array field.</returns>
        public ushort? GetNumPoints(int index)
        {
            // Reads element number index of field 1. GetNumNumPoints gives how many elements
            // exist.
            object val = GetFieldValue(1, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // As with VexStartOffset, the value must fit 0..65535 or Convert throws.
            return Convert.ToUInt16(val);
        }

        ///<summary>
        /// Set NumPoints field
        /// Units: counts
        /// Comment: Number of calibration data points</summary>
        /// <param name="numPoints_">Nullable field value to be set</param>
        /// <param name="index">0 based index of NumPoints element to retrieve.</param>
        public void SetNumPoints(int index, ushort? numPoints_)
        {
            // Writes a single element of the NumPoints array. Other elements are left as they are.
            SetFieldValue(1, index, numPoints_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field</summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            // Checksum is field 252, the same number as in the other message classes.
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Pad field</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Pad field</summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            // Pad is field 251, the same number as in the other message classes.
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
