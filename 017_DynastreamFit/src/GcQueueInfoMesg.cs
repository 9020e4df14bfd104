namespace Dynastream.Fit
{
    using System;
    using System.Linq;
    using System.Text;

    ///<summary>
    /// Implements the GcQueueInfo profile message.
    /// </summary>
    public class GcQueueInfoMesg : Mesg
    {
        #region Fields
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the message from the profile definition registered under number 196.
        /// </summary>
        public GcQueueInfoMesg() : base(Profile.GetMesg(196))
        {
        }

        /// <summary>
        /// Wraps an existing generic message so its token, secret and queue flag can be read
        /// through the typed accessors.
        /// </summary>
        public GcQueueInfoMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods

        ///<summary>
        /// Retrieves the OauthToken field</summary>
        /// <returns>Returns byte[] representing the OauthToken field</returns>
        public byte[] GetOauthToken()
        {
            // The field is stored as a raw byte array that includes one trailing terminator byte.
            // A non-array value makes this cast throw.
            var bytes = (byte[])(GetFieldValue(0, 0, Fit.SubfieldIndexMainField));
            if (bytes == null)
            {
                return null;
            }
            // Take drops the final byte. For example, a stored 5-byte array gives 4 bytes back,
            // and an empty array yields an empty result.
            return bytes.Take(bytes.Length - 1).ToArray(); //need to remove the null character at the end
        }
        
        /// <summary>
        /// Retrieve a string representation of the OauthToken field</summary>
        /// <returns>Returns String representing the OauthToken field</returns>
        public string GetOauthTokenAsString()
        {
            var bytes = (byte[])(GetFieldValue(0, 0, Fit.SubfieldIndexMainField));
            if (bytes == null)
            {
                return null;
            }
            // This decodes all bytes except the last one. For example, 6 stored bytes decode as 5
            // bytes of UTF-8.
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length - 1); //need to remove the null character at the end
        }
        
        /// <summary>
        /// Set OauthToken field</summary>
        /// <param name="oauthToken">Field value expressed as a String to be set</param>
        public void SetOauthToken(string oauthToken)
        {
            // A null string throws ArgumentNullException from GetBytes before anything is written.
            var bytes = Encoding.UTF8.GetBytes(oauthToken);
            // This allocates one extra byte that stays zero. It becomes the terminator that the
            // getters strip off.
            var data = new byte[bytes.Length+1]; 
            bytes.CopyTo(data, 0);
            SetFieldValue(0, 0, data, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Set OauthToken field</summary>
        /// <param name="oauthToken">Field value expressed as a byte array to be set</param>
        public void SetOauthToken(byte[] oauthToken)
        {
            // The array is stored exactly as given, with no terminator added. Callers must include
            // the trailing byte themselves, or the getters will drop a real data byte.
            SetFieldValue(0, 0, oauthToken, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the OauthSecret field</summary>
        /// <returns>Returns byte[] representing the OauthSecret field</returns>
        public byte[] GetOauthSecret()
        {
            // Field 1 follows the same terminator layout as field 0.
            var bytes = (byte[])(GetFieldValue(1, 0, Fit.SubfieldIndexMainField));
            if (bytes == null)
            {
                return null;
            }
            // This removes the last byte, mirroring the extra zero byte added by the string
            // setter.
            return bytes.Take(bytes.Length - 1).ToArray(); //need to remove the null character at the end
        }
        
        /// <summary>
        /// Retrieve a string representation of the OauthSecret field</summary>
        /// <returns>Returns String representing the OauthSecret field</returns>
        public string GetOauthSecretAsString()
        {
            var bytes = (byte[])(GetFieldValue(1, 0, Fit.SubfieldIndexMainField));
            if (bytes == null)
            {
                return null;
            }
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length - 1); //need to remove the null character at the end
        }
        
        /// <summary>
        /// Set OauthSecret field</summary>
        /// <param name="oauthSecret">Field value expressed as a String to be set</param>
        public void SetOauthSecret(string oauthSecret)
        {
            // This encodes the string as UTF-8, the same encoding the string getter decodes with.
            var bytes = Encoding.UTF8.GetBytes(oauthSecret);
            // The extra zero byte at the end is what GetOauthSecretAsString expects to remove.
            var data = new byte[bytes.Length+1]; 
            bytes.CopyTo(data, 0);
            SetFieldValue(1, 0, data, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Set OauthSecret field</summary>
        /// <param name="oauthSecret">Field value expressed as a byte array to be set</param>
        public void SetOauthSecret(byte[] oauthSecret)
        {
            // This byte array overload does not append the terminator, unlike the string overload.
            SetFieldValue(1, 0, oauthSecret, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the QueueHasData field</summary>
        /// <returns>Returns nullable Bool enum representing the QueueHasData field</returns>
        public Bool? GetQueueHasData()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            // A null field value gives null. A value boxed as a type other than Bool or its
            // underlying type throws InvalidCastException.
            return (Dynastream.Fit.Bool?)(val);
        }
        
        /// <summary>
        /// Set QueueHasData field</summary>
        /// <param name="queueHasData">Nullable field value to be set</param>
        public void SetQueueHasData(Bool? queueHasData)
        {
            SetFieldValue(2, 0,queueHasData, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToByte(val);
        }        
        
        /// <summary>
        /// Set Checksum field</summary>
        /// <param name="checksum">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum)
        {
            SetFieldValue(252, 0,checksum, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Pad field</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToByte(val);
        }        
        
        /// <summary>
        /// Set Pad field</summary>
        /// <param name="pad">Nullable field value to be set</param>
        public void SetPad(byte? pad)
        {
            SetFieldValue(251, 0,pad, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
        #region Nested
        #region FieldDefNum
        /// <summary>
        /// Implements the GcQueueInfo FieldDefNum class
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// These are the wire identifiers for this message, and the accessors above hard-code
            /// the same numbers.
            /// </summary>
            public const byte OauthToken = 0;
            public const byte OauthSecret = 1;
            public const byte QueueHasData = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = 255;
        }
        #endregion
        #endregion
    } // Class
} // namespace
