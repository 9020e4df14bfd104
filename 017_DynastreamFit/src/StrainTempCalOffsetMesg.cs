using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the StrainTempCalOffset profile message.
    /// </summary>
    public class StrainTempCalOffsetMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="StrainTempCalOffsetMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Field numbers here must match the literal numbers passed in the accessors below;
            /// change both together or reads and writes go to different fields.
            /// </summary>
            public const byte Offset = 0;
            public const byte BinFilled = 1;
            /// <summary>
            /// Checksum and Pad use the same numbers, 252 and 251, in every message class in this
            /// namespace.
            /// </summary>
            public const byte Checksum = 252;
            public const byte Pad = 251;
            /// <summary>
            /// Taken from Fit.FieldNumInvalid so the invalid marker stays the same across all
            /// message types.
            /// </summary>
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition that Profile.GetMesg returns for
        /// this global number.
        /// </summary>
        public StrainTempCalOffsetMesg() : base(Profile.GetMesg(248))
        {
        }

        /// <summary>
        /// Wraps an already decoded generic Mesg so its fields can be read through the typed
        /// accessors below.
        /// </summary>
        public StrainTempCalOffsetMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the Offset field
        /// Units: counts
        /// Comment: Each strain sample is preceeded by 1 temperature offset</summary>
        /// <returns>Returns nullable short representing the Offset field. 
        /// Note: Array field.</returns>
        public int GetNumOffset()
        {
            // Offset is an array field, so callers should take this count before indexing
            // GetOffset or SetOffset.
            return GetNumFieldValues(0, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Offset field
        /// Units: counts
        /// Comment: Each strain sample is preceeded by 1 temperature offset</summary>
        /// <returns>Returns nullable short representing the Offset field. 
        /// Note: Array field.</returns>
        public short? GetOffset(int index)
        {
            // The index picks one element of the Offset array. Passing Fit.SubfieldIndexMainField
            // reads the plain field, not a subfield.
            object val = GetFieldValue(0, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                // A missing field, or an index with no element, comes back as null rather than as
                // a default value.
                return null;
            }
            // Convert.ToInt16 throws OverflowException if the stored value lies outside
            // -32768..32767, so a wider value never wraps silently.
            return Convert.ToInt16(val);
        }

        ///<summary>
        /// Set Offset field
        /// Units: counts
        /// Comment: Each strain sample is preceeded by 1 temperature offset</summary>
        /// <param name="offset_">Nullable field value to be set</param>
        /// <param name="index">0 based index of Offset element to retrieve.</param>
        public void SetOffset(int index, short? offset_)
        {
            // Passing null is allowed by the signature. How null is stored is decided by
            // SetFieldValue.
            SetFieldValue(0, index, offset_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the BinFilled field</summary>
        /// <returns>Returns nullable byte representing the BinFilled field</returns>
        public byte? GetBinFilled()
        {
            // BinFilled is a single value, so it is always read at element 0.
            object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToByte throws OverflowException for values below 0 or above 255.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set BinFilled field</summary>
        /// <param name="binFilled_">Nullable field value to be set</param>
        public void SetBinFilled(byte? binFilled_)
        {
            SetFieldValue(1, 0, binFilled_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Reads field 252, the Checksum number from FieldDefNum.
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
            // Writes field 252. Keep this in step with FieldDefNum.Checksum.
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Pad field</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            // Reads field 251, the Pad number from FieldDefNum.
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
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
