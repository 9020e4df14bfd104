using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the UiQuestion profile message.
    /// </summary>
    public class UiQuestionMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="UiQuestionMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Field numbers are what the getters and setters below pass as literals, so changing a
            /// value here does not move any accessor; keep both in step.
            /// </summary>
            public const byte MessageIndex = 254;
            public const byte Text = 0;
            public const byte Type = 1;
            public const byte Min = 2;
            public const byte Max = 3;
            public const byte Units = 4;
            public const byte Decimals = 5;
            public const byte ResponseOptionGroup = 6;
            public const byte ResponseBarGraphGroup = 7;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            /// <summary>
            /// Fit.FieldNumInvalid marks "no field"; no accessor in this class reads or writes it.
            /// </summary>
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// The definition for message number 66 comes from Profile; a different number would give
        /// this class another message's field layout.
        /// </summary>
        public UiQuestionMesg() : base(Profile.GetMesg(66))
        {
        }

        /// <summary>
        /// Wraps an already decoded message, such as one read from a file, so the typed accessors
        /// below can be used on it.
        /// </summary>
        public UiQuestionMesg(Mesg mesg) : base(mesg)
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
            // Convert.ToUInt16 throws OverflowException rather than wrapping if the stored value
            // is outside 0 to 65535.
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set MessageIndex field</summary>
        /// <param name="messageIndex_">Nullable field value to be set</param>
        public void SetMessageIndex(ushort? messageIndex_)
        {
            SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Text field
        /// Units: </summary>
        /// <returns>Returns byte[] representing the Text field</returns>
        public byte[] GetText()
        {
            // Stored string fields are expected to end in one terminator byte; the last byte is
            // dropped whatever its value.
            byte[] data = (byte[])GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(data == null)
                return null;
            // Example: a stored {0x6B, 0x6D, 0x00} comes back as the two bytes {0x6B, 0x6D}.
            return data.Take(data.Length-1).ToArray();    //Exclude null terminator from array
        }

        /// <summary>
        /// Retrieves the Text field as a string
        /// Units: </summary>
        /// <returns>Returns string representing the Text field</returns>
        public string GetTextAsString()
        {
            byte[] data = (byte[])GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(data == null)
                return null;
            // Decodes all but the last byte, so a stored array must hold at least the terminator
            // byte.
            return Encoding.UTF8.GetString(data, 0, data.Length-1); //Exclude null terminator
        }

        /// <summary>
        /// Set Text field
        /// Units: </summary>
        public void SetText(string text_)
        {
            // Encoding.UTF8.GetBytes throws ArgumentNullException for a null string, so this
            // overload cannot clear the field.
            byte[] data = Encoding.UTF8.GetBytes(text_);
            // Example: "km" encodes to 2 bytes and is stored as 3, the new array's last byte left
            // at zero as the terminator.
            byte[] dataNull = new byte[data.Length+1]; //Add space for null terminator
            data.CopyTo(dataNull, 0);
            SetFieldValue(0, 0, dataNull, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Text field
        /// Units: </summary>
        public void SetText(byte[] text_)
        {
            // Stored exactly as given, with no terminator added; pass an array that already ends
            // in one, or GetText will drop its last real byte.
            SetFieldValue(0, 0, text_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Type field</summary>
        /// <returns>Returns nullable Question enum representing the Type field</returns>
        public Question? GetType()
        {
            object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            // A null value means the field is not set and is returned as a null Question rather
            // than a default member.
            Question? value = val != null ? (Question)val : (Question?)null;
            return value;
        }

        /// <summary>
        /// Set Type field</summary>
        /// <param name="type_">Nullable field value to be set</param>
        public void SetType(Question? type_)
        {
            SetFieldValue(1, 0, type_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Min field</summary>
        /// <returns>Returns nullable uint representing the Min field</returns>
        public uint? GetMin()
        {
            object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            // Convert.ToUInt32 throws OverflowException for values that do not fit in 0 to
            // 4294967295.
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set Min field</summary>
        /// <param name="min_">Nullable field value to be set</param>
        public void SetMin(uint? min_)
        {
            // Passing null clears the field value rather than storing zero.
            SetFieldValue(2, 0, min_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Max field</summary>
        /// <returns>Returns nullable uint representing the Max field</returns>
        public uint? GetMax()
        {
            object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set Max field</summary>
        /// <param name="max_">Nullable field value to be set</param>
        public void SetMax(uint? max_)
        {
            SetFieldValue(3, 0, max_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Units field
        /// Units: </summary>
        /// <returns>Returns byte[] representing the Units field</returns>
        public byte[] GetUnits()
        {
            byte[] data = (byte[])GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(data == null)
                return null;
            // Same rule as Text: the last stored byte is treated as the terminator and removed.
            return data.Take(data.Length-1).ToArray();    //Exclude null terminator from array
        }

        /// <summary>
        /// Retrieves the Units field as a string
        /// Units: </summary>
        /// <returns>Returns string representing the Units field</returns>
        public string GetUnitsAsString()
        {
            byte[] data = (byte[])GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(data == null)
                return null;
            return Encoding.UTF8.GetString(data, 0, data.Length-1); //Exclude null terminator
        }

        /// <summary>
        /// Set Units field
        /// Units: </summary>
        public void SetUnits(string units_)
        {
            // Null is rejected by UTF-8 encoding; an empty string still stores a single terminator
            // byte.
            byte[] data = Encoding.UTF8.GetBytes(units_);
            byte[] dataNull = new byte[data.Length+1]; //Add space for null terminator
            data.CopyTo(dataNull, 0);
            SetFieldValue(4, 0, dataNull, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Units field
        /// Units: </summary>
        public void SetUnits(byte[] units_)
        {
            // No terminator is appended here, so the caller's array must end with one.
            SetFieldValue(4, 0, units_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Decimals field</summary>
        /// <returns>Returns nullable byte representing the Decimals field</returns>
        public byte? GetDecimals()
        {
            object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            // Convert.ToByte throws OverflowException for values above 255.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Decimals field</summary>
        /// <param name="decimals_">Nullable field value to be set</param>
        public void SetDecimals(byte? decimals_)
        {
            SetFieldValue(5, 0, decimals_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the ResponseOptionGroup field</summary>
        /// <returns>Returns nullable ushort representing the ResponseOptionGroup field</returns>
        public ushort? GetResponseOptionGroup()
        {
            object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            // Convert.ToUInt16 throws OverflowException when the stored value is outside the
            // ushort range.
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set ResponseOptionGroup field</summary>
        /// <param name="responseOptionGroup_">Nullable field value to be set</param>
        public void SetResponseOptionGroup(ushort? responseOptionGroup_)
        {
            SetFieldValue(6, 0, responseOptionGroup_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the ResponseBarGraphGroup field</summary>
        /// <returns>Returns nullable ushort representing the ResponseBarGraphGroup field</returns>
        public ushort? GetResponseBarGraphGroup()
        {
            // Read with the same field and subfield indices used by SetResponseBarGraphGroup, so
            // the two stay paired.
            object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set ResponseBarGraphGroup field</summary>
        /// <param name="responseBarGraphGroup_">Nullable field value to be set</param>
        public void SetResponseBarGraphGroup(ushort? responseBarGraphGroup_)
        {
            SetFieldValue(7, 0, responseBarGraphGroup_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            // Convert.ToByte throws OverflowException for values outside 0 to 255.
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
            // Field 251 is read the same way as every other field; a missing pad returns null.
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
