using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the UiActiveComment profile message.
    /// </summary>
    public class UiActiveCommentMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="UiActiveCommentMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// These numbers are repeated as literals in the accessors below, so keep both in step.
            /// </summary>
            public const byte CommentIndex = 0;
            public const byte CommentValue = 1;
            public const byte CommentDecimals = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition for message number 76.
        /// </summary>
        public UiActiveCommentMesg() : base(Profile.GetMesg(76))
        {
        }

        public UiActiveCommentMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the CommentIndex field</summary>
        /// <returns>Returns nullable ushort representing the CommentIndex field</returns>
        public ushort? GetCommentIndex()
        {
            // Null means the comment index is absent, not zero.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set CommentIndex field
        /// </summary>
        /// <param name="commentIndex_">Nullable field value to be set</param>
        public void SetCommentIndex(ushort? commentIndex_)
        {
            SetFieldValue(0, 0, commentIndex_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the CommentValue field</summary>
        /// <returns>Returns nullable uint representing the CommentValue field</returns>
        public uint? GetCommentValue()
        {
            // The comment value is held as an unsigned 32-bit integer. Fractional digits are
            // described separately by CommentDecimals.
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set CommentValue field
        /// </summary>
        /// <param name="commentValue_">Nullable field value to be set</param>
        public void SetCommentValue(uint? commentValue_)
        {
            SetFieldValue(1, 0, commentValue_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the CommentDecimals field</summary>
        /// <returns>Returns nullable byte representing the CommentDecimals field</returns>
        public byte? GetCommentDecimals()
        {
            // Number of decimal places for CommentValue, read as one byte. It is not applied to
            // CommentValue anywhere in this class.
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set CommentDecimals field
        /// </summary>
        /// <param name="commentDecimals_">Nullable field value to be set</param>
        public void SetCommentDecimals(byte? commentDecimals_)
        {
            SetFieldValue(2, 0, commentDecimals_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Checksum field
        /// Comment: Used for snapshot fidelity checking</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Same checksum field number, 252, as the other messages.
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
        /// Comment: Pads structure to 8 bytes</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            // Same pad field number, 251, as the other messages.
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Pad field
        /// Comment: Pads structure to 8 bytes
        /// </summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
