using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the UiComment profile message.
    /// </summary>
    public class UiCommentMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="UiCommentMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// These numbers are repeated as literals in the accessors below, so keep both in step.
            /// </summary>
            public const byte MessageIndex = 254;
            public const byte Text = 0;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition for message number 75.
        /// </summary>
        public UiCommentMesg() : base(Profile.GetMesg(75))
        {
        }

        public UiCommentMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the MessageIndex field
        /// Comment: Used to uniquely identify the comment</summary>
        /// <returns>Returns nullable ushort representing the MessageIndex field</returns>
        public ushort? GetMessageIndex()
        {
            // Message index is field 254. It identifies this comment.
            Object val = GetFieldValue(254, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set MessageIndex field
        /// Comment: Used to uniquely identify the comment
        /// </summary>
        /// <param name="messageIndex_">Nullable field value to be set</param>
        public void SetMessageIndex(ushort? messageIndex_)
        {
            SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Text field</summary>
        /// <returns>Returns byte[] representing the Text field</returns>
        public byte[] GetText()
        {
            // The stored text ends with a zero terminator, which is dropped here.
            var data = (byte[])GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            return data == null ? null : data.Take(data.Length - 1).ToArray();
        }

        /// <summary>
        /// Retrieves the Text field
        /// </summary>
        /// <returns>Returns String representing the Text field</returns>
        public string GetTextAsString()
        {
            var data = (byte[])GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // Decodes every byte except the final terminator as UTF-8.
            return data == null ? null : Encoding.UTF8.GetString(data,0,data.Length - 1);
        }

        /// <summary>
        /// Set Text field
        /// </summary>
        /// <param name="text_"> field value to be set</param>
        public void SetText(string text_)
        {
            // Encodes as UTF-8 and adds one zero byte. For example, "Hi" is stored as 3 bytes.
            byte[] bytes = Encoding.UTF8.GetBytes(text_);
            // The new array starts zeroed, so its last byte is already the terminator.
            var terminatedBytes = new byte[bytes.Length + 1];
            bytes.CopyTo(terminatedBytes, 0);

            SetFieldValue(0, 0, terminatedBytes, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Text field
        /// </summary>
        /// <param name="text_">field value to be set</param>
        public void SetText(byte[] text_)
        {
            // Stored as given. The caller must include the trailing zero byte, or the getters will
            // drop a real character.
            SetFieldValue(0, 0, text_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Checksum field
        /// Comment: Used for snapshot fidelity checking</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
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
