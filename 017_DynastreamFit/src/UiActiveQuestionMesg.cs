using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the UiActiveQuestion profile message.
    /// </summary>
    public class UiActiveQuestionMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="UiActiveQuestionMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// These numbers are repeated as literals in the accessors below, so keep both in step.
            /// </summary>
            public const byte QuestionIndex = 0;
            public const byte ResponseValueDefault = 1;
            public const byte ResponseStringDefault = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition for message number 68.
        /// </summary>
        public UiActiveQuestionMesg() : base(Profile.GetMesg(68))
        {
        }

        public UiActiveQuestionMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the QuestionIndex field</summary>
        /// <returns>Returns nullable ushort representing the QuestionIndex field</returns>
        public ushort? GetQuestionIndex()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set QuestionIndex field
        /// </summary>
        /// <param name="questionIndex_">Nullable field value to be set</param>
        public void SetQuestionIndex(ushort? questionIndex_)
        {
            SetFieldValue(0, 0, questionIndex_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the ResponseValueDefault field</summary>
        /// <returns>Returns nullable uint representing the ResponseValueDefault field</returns>
        public uint? GetResponseValueDefault()
        {
            // Default numeric response, as an unsigned 32-bit value. The string default is kept
            // separately in field 2.
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;

            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set ResponseValueDefault field
        /// </summary>
        /// <param name="responseValueDefault_">Nullable field value to be set</param>
        public void SetResponseValueDefault(uint? responseValueDefault_)
        {
            SetFieldValue(1, 0, responseValueDefault_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the ResponseStringDefault field</summary>
        /// <returns>Returns byte[] representing the ResponseStringDefault field</returns>
        public byte[] GetResponseStringDefault()
        {
            // The stored bytes end with a zero terminator, which is dropped here. For example,
            // "abc" is stored as 4 bytes and returned as 3.
            var data = (byte[])GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            return data == null ? null : data.Take(data.Length - 1).ToArray();
        }

        /// <summary>
        /// Retrieves the ResponseStringDefault field
        /// </summary>
        /// <returns>Returns String representing the ResponseStringDefault field</returns>
        public string GetResponseStringDefaultAsString()
        {
            var data = (byte[])GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            // Decodes every byte except the final terminator as UTF-8.
            return data == null ? null : Encoding.UTF8.GetString(data,0,data.Length - 1);
        }

        /// <summary>
        /// Set ResponseStringDefault field
        /// </summary>
        /// <param name="responseStringDefault_"> field value to be set</param>
        public void SetResponseStringDefault(string responseStringDefault_)
        {
            // Encodes the text as UTF-8 and adds one zero byte. For example, "yes" gives 3 bytes
            // plus the terminator, 4 in all.
            byte[] bytes = Encoding.UTF8.GetBytes(responseStringDefault_);
            // The new array starts zeroed, so its last byte is already the terminator.
            var terminatedBytes = new byte[bytes.Length + 1];
            bytes.CopyTo(terminatedBytes, 0);

            SetFieldValue(2, 0, terminatedBytes, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set ResponseStringDefault field
        /// </summary>
        /// <param name="responseStringDefault_">field value to be set</param>
        public void SetResponseStringDefault(byte[] responseStringDefault_)
        {
            // Stored as given. The caller must include the trailing zero byte, because the getters
            // always drop the last byte.
            SetFieldValue(2, 0, responseStringDefault_, Fit.SubfieldIndexMainField);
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
