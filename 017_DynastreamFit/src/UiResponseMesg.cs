using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the UiResponse profile message.
    /// </summary>
    public class UiResponseMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="UiResponseMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte QuestionIndex = 0;
            public const byte ResponseValue = 1;
            public const byte ResponseString = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds an empty message from Profile's definition for message number 69.
        /// </summary>
        public UiResponseMesg() : base(Profile.GetMesg(69))
        {
        }

        /// <summary>
        /// Wraps an existing decoded message so the typed accessors below can read it.
        /// </summary>
        public UiResponseMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the QuestionIndex field</summary>
        /// <returns>Returns nullable ushort representing the QuestionIndex field</returns>
        public ushort? GetQuestionIndex()
        {
            object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            // Convert.ToUInt16 throws OverflowException if the stored value is out of ushort
            // range.
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set QuestionIndex field</summary>
        /// <param name="questionIndex_">Nullable field value to be set</param>
        public void SetQuestionIndex(ushort? questionIndex_)
        {
            SetFieldValue(0, 0, questionIndex_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the ResponseValue field</summary>
        /// <returns>Returns nullable uint representing the ResponseValue field</returns>
        public uint? GetResponseValue()
        {
            object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            // Convert.ToUInt32 throws OverflowException for values outside the uint range.
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set ResponseValue field</summary>
        /// <param name="responseValue_">Nullable field value to be set</param>
        public void SetResponseValue(uint? responseValue_)
        {
            // Passing null clears the field rather than storing zero.
            SetFieldValue(1, 0, responseValue_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the ResponseString field
        /// Units: </summary>
        /// <returns>Returns byte[] representing the ResponseString field</returns>
        public byte[] GetResponseString()
        {
            // The last stored byte is taken as the terminator and dropped, whatever its value.
            byte[] data = (byte[])GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(data == null)
                return null;
            // Example: a stored {0x41, 0x00} returns the one byte {0x41}.
            return data.Take(data.Length-1).ToArray();    //Exclude null terminator from array
        }

        /// <summary>
        /// Retrieves the ResponseString field as a string
        /// Units: </summary>
        /// <returns>Returns string representing the ResponseString field</returns>
        public string GetResponseStringAsString()
        {
            byte[] data = (byte[])GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(data == null)
                return null;
            // Decodes all but the final byte, so the stored array must contain at least the
            // terminator.
            return Encoding.UTF8.GetString(data, 0, data.Length-1); //Exclude null terminator
        }

        /// <summary>
        /// Set ResponseString field
        /// Units: </summary>
        public void SetResponseString(string responseString_)
        {
            // A null string makes UTF-8 encoding throw ArgumentNullException, so this overload
            // cannot clear the field.
            byte[] data = Encoding.UTF8.GetBytes(responseString_);
            // Example: "ok" gives 2 bytes, stored as 3 with a trailing zero byte.
            byte[] dataNull = new byte[data.Length+1]; //Add space for null terminator
            data.CopyTo(dataNull, 0);
            SetFieldValue(2, 0, dataNull, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set ResponseString field
        /// Units: </summary>
        public void SetResponseString(byte[] responseString_)
        {
            // The array is stored unchanged; it must already end in a terminator, or the getters
            // lose its final byte.
            SetFieldValue(2, 0, responseString_, Fit.SubfieldIndexMainField);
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
            // A pad field that is not set comes back as null.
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
