using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the ChallengeParticipant profile message.
    /// </summary>
    public class ChallengeParticipantMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="ChallengeParticipantMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// The accessors use these numbers as literals, so keep both places in step.
            /// </summary>
            public const byte MessageIndex = 254;
            public const byte UnitId = 0;
            public const byte Name = 1;
            public const byte Data = 2;
            public const byte Position = 3;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Starts from the profile definition for message 271.
        /// </summary>
        public ChallengeParticipantMesg() : base(Profile.GetMesg(271))
        {
        }

        /// <summary>
        /// Gives typed access to the fields of a message that was decoded generically.
        /// </summary>
        public ChallengeParticipantMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        /// <summary>
        /// Retrieves the MessageIndex field</summary>
        /// <returns>Returns nullable UInt to UInt16 representing the MessageIndex field</returns>
        public UInt16? GetMessageIndex()
        {
            Object val = GetFieldValue(254, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (UInt16)System.Convert.ToUInt16(val);
        }
        
        /// <summary>
        /// Set MessageIndex field</summary>
        /// <param name="messageIndex_">Nullable field value to be set</param>
        public void SetMessageIndex(UInt16? messageIndex_)
        {
            SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the UnitId field</summary>
        /// <returns>Returns nullable UInt to integer representing the UnitId field</returns>
        public UInt32? GetUnitId()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToUInt32 throws OverflowException for negative values or values above
            // 4294967295.
            return (UInt32)System.Convert.ToUInt32(val);
        }
        
        /// <summary>
        /// Set UnitId field</summary>
        /// <param name="unitId_">Nullable field value to be set</param>
        public void SetUnitId(UInt32? unitId_)
        {
            SetFieldValue(0, 0, unitId_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Name field</summary>
        /// <returns>Returns byte[] representing the Name field</returns>
        public byte[] GetName()
        {
            // Remove the trailing \0 when returning ByteArray
            byte[] data = (byte[])GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            // A null value means no Name was stored, and it is returned as null rather than as an
            // empty array.
            if (data == null)
            {
                return null;
            }
            // Drops the last byte whatever its value, on the assumption that it is the terminator.
            // For example, a stored 4 bytes "bob\0" comes back as 3 bytes.
            return data.Take(data.Length - 1).ToArray();
        }

        /// <summary>
        /// Retrieves the Name field</summary>
        /// <returns>Returns String representing the Name field</returns>
        public String GetNameAsString()
        {
            byte[] data = (byte[])GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            // Decodes every byte except the last as UTF-8. A stored "bob\0" therefore gives "bob".
            return (data == null) ? null : System.Text.Encoding.UTF8.GetString(data, 0, (int)data.Length - 1);
        }

        /// <summary>
        /// Set Name field</summary>
        /// <param name="name_">Field value to be set</param>
        public void SetName(String name_)
        {
            // EncodedStrings are expected to contain the trailing \0 after using GetBytes
            byte[] encodedString = System.Text.Encoding.UTF8.GetBytes(name_);
            // One extra byte is allocated and left as 0 to act as the terminator. For example,
            // "bob" encodes to 3 bytes and is stored as 4. An empty string is stored as a single 0
            // byte.
            byte[] array = new byte[encodedString.Length + 1];
            encodedString.CopyTo(array, 0);
            
            SetFieldValue(1, 0, array, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Stores the array exactly as given, with no terminator added. Because the getters drop
        /// the last byte, the caller must include the terminator.
        /// </summary>
        public void SetName(byte[] name_)
        {
            SetFieldValue(1, 0, name_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the Data field</summary>
        /// <returns>Returns nullable UInt to integer representing the Data field</returns>
        public UInt32? GetData()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToUInt32 throws OverflowException if Data lies outside the UInt32 range.
            return (UInt32)System.Convert.ToUInt32(val);
        }
        
        /// <summary>
        /// Set Data field</summary>
        /// <param name="data_">Nullable field value to be set</param>
        public void SetData(UInt32? data_)
        {
            SetFieldValue(2, 0, data_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Position field</summary>
        /// <returns>Returns nullable UInt to UInt16 representing the Position field</returns>
        public UInt16? GetPosition()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Position is a single UInt16 at field 3. Values outside 0..65535 throw
            // OverflowException.
            return (UInt16)System.Convert.ToUInt16(val);
        }
        
        /// <summary>
        /// Set Position field</summary>
        /// <param name="position_">Nullable field value to be set</param>
        public void SetPosition(UInt16? position_)
        {
            SetFieldValue(3, 0, position_, Fit.SubfieldIndexMainField);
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
            return (byte)System.Convert.ToByte(val);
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
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (byte)System.Convert.ToByte(val);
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
