using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the UiResponseOption profile message.
    /// </summary>
    public class UiResponseOptionMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="UiResponseOptionMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte MessageIndex = 254;
            public const byte Group = 0;
            public const byte Text = 1;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds an empty message from Profile's definition for message number 67.
        /// </summary>
        public UiResponseOptionMesg() : base(Profile.GetMesg(67))
        {
        }

        /// <summary>
        /// Wraps an already decoded message for typed access to its fields.
        /// </summary>
        public UiResponseOptionMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the MessageIndex field</summary>
        /// <returns>Returns nullable ushort representing the MessageIndex field</returns>
        public ushort? GetMessageIndex()
        {
            object val = GetFieldValue(254, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            // Convert.ToUInt16 throws OverflowException when the value is outside the ushort
            // range.
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set MessageIndex field</summary>
        /// <param name="messageIndex_">Nullable field value to be set</param>
        public void SetMessageIndex(ushort? messageIndex_)
        {
            SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Group field</summary>
        /// <returns>Returns nullable ushort representing the Group field</returns>
        public ushort? GetGroup()
        {
            object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            // Convert.ToUInt16 throws OverflowException when the value is outside the ushort
            // range.
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set Group field</summary>
        /// <param name="group_">Nullable field value to be set</param>
        public void SetGroup(ushort? group_)
        {
            // Passing null clears the group rather than storing zero.
            SetFieldValue(0, 0, group_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Text field
        /// Units: </summary>
        /// <returns>Returns byte[] representing the Text field</returns>
        public byte[] GetText()
        {
            // Field 1 holds this message's text here, whereas the question message keeps its text
            // in field 0.
            byte[] data = (byte[])GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(data == null)
                return null;
            // The final stored byte is removed as the terminator.
            return data.Take(data.Length-1).ToArray();    //Exclude null terminator from array
        }

        /// <summary>
        /// Retrieves the Text field as a string
        /// Units: </summary>
        /// <returns>Returns string representing the Text field</returns>
        public string GetTextAsString()
        {
            byte[] data = (byte[])GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(data == null)
                return null;
            // Decodes all but the final byte, so a stored array must hold at least the terminator.
            return Encoding.UTF8.GetString(data, 0, data.Length-1); //Exclude null terminator
        }

        /// <summary>
        /// Set Text field
        /// Units: </summary>
        public void SetText(string text_)
        {
            // A null string makes the encoder throw; an empty string stores just the one
            // terminator byte.
            byte[] data = Encoding.UTF8.GetBytes(text_);
            // Example: "Yes" gives 3 bytes, stored as a 4-byte array ending in zero.
            byte[] dataNull = new byte[data.Length+1]; //Add space for null terminator
            data.CopyTo(dataNull, 0);
            SetFieldValue(1, 0, dataNull, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Text field
        /// Units: </summary>
        public void SetText(byte[] text_)
        {
            // No terminator is added; the caller's array must already end with one.
            SetFieldValue(1, 0, text_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            // Convert.ToByte throws OverflowException for values above 255.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field</summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Pad field</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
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
