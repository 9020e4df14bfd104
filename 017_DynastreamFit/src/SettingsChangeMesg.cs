using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the SettingsChange profile message.
    /// </summary>
    public class SettingsChangeMesg : Mesg
    {
         #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="SettingsChangeMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Timestamp is field 253, checksum 252 and pad 251. The data fields run 0 through 11.
            /// The accessors below hard-code the same numbers.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte MessageNumber = 0;
            public const byte MessageIdx = 1;
            public const byte FieldNumber = 2;
            public const byte FieldIdx = 3;
            public const byte Data = 4;
            public const byte String = 5;
            public const byte Sport = 6;
            public const byte SubSport = 7;
            public const byte ProfileIndex = 8;
            public const byte ChangeType = 9;
            public const byte ChangeIdUpper = 10;
            public const byte ChangeIdLower = 11;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition for global message number 217.
        /// </summary>
        public SettingsChangeMesg() : base(Profile.GetMesg(217))
        {
        }

        /// <summary>
        /// Wraps an already decoded message so the typed accessors below can read it.
        /// </summary>
        public SettingsChangeMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field
        /// Units: s
        /// </summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // The stored value is a uint count of seconds, turned into a DateTime by
                // TimestampToDateTime.
                return TimestampToDateTime(Convert.ToUInt32(val));
            }
        }

        /// <summary>
        /// Set Timestamp field
        /// Units: s
        /// <param name="timestamp_">DateTime representing the timestamp field</param>
        /// </summary>
        public void SetTimestamp(DateTime timestamp_)
        {
            // Stores the seconds count from GetTimeStamp, not the DateTime object.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the MessageNumber field
        /// </summary>
        /// <returns>Returns ushort representing the MessageNumber field</returns>
        public ushort? GetMessageNumber()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt16(val);
            }
        }

        /// <summary>
        /// Set MessageNumber field
        /// </summary>
        /// <param name="messageNumber_">ushort representing the messageNumber field</param>
        public void SetMessageNumber(ushort? messageNumber_)
        {
            SetFieldValue(0, 0, messageNumber_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the MessageIdx field
        /// Index into the field defined inside op// field_name.
        /// </summary>
        /// <returns>Returns ushort representing the MessageIdx field</returns>
        public ushort? GetMessageIdx()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt16(val);
            }
        }

        /// <summary>
        /// Set MessageIdx field
        /// Index into the field defined inside op// field_name.
        /// <param name="messageIdx_">ushort representing the messageIdx field</param>
        /// </summary>
        public void SetMessageIdx(ushort? messageIdx_)
        {
            SetFieldValue(1, 0, messageIdx_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the FieldNumber field
        /// </summary>
        /// <returns>Returns byte representing the FieldNumber field</returns>
        public byte? GetFieldNumber()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToByte throws OverflowException if the stored value is outside 0..255.
                return Convert.ToByte(val);
            }
        }

        /// <summary>
        /// Set FieldNumber field
        /// </summary>
        /// <param name="fieldNumber_">byte representing the fieldNumber field</param>
        public void SetFieldNumber(byte? fieldNumber_)
        {
            SetFieldValue(2, 0, fieldNumber_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the FieldIdx field
        /// Index into the field defined inside op// field_name.
        /// </summary>
        /// <returns>Returns byte representing the FieldIdx field</returns>
        public byte? GetFieldIdx()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }

        /// <summary>
        /// Set FieldIdx field
        /// Index into the field defined inside op// field_name.
        /// <param name="fieldIdx_">byte representing the fieldIdx field</param>
        /// </summary>
        public void SetFieldIdx(byte? fieldIdx_)
        {
            SetFieldValue(3, 0, fieldIdx_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Data field
        /// </summary>
        /// <returns>Returns uint representing the Data field</returns>
        public uint? GetData()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Data is read as a uint. Convert.ToUInt32 throws OverflowException on a negative
                // or oversized stored value.
                return Convert.ToUInt32(val);
            }
        }

        /// <summary>
        /// Set Data field
        /// <param name="data_">uint representing the data field</param>
        /// </summary>
        public void SetData(uint? data_)
        {
            SetFieldValue(4, 0, data_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the String field
        /// Field value of field_name for the corresponding field_name op// field_number.
        /// </summary>
        /// <returns>Returns byte[] representing the String field</returns>
        public byte[] GetString()
        {
            // The cast throws InvalidCastException unless the stored value is a byte array. A
            // missing field returns null.
            byte[] stringArray = (byte[])GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if (stringArray == null)
                return null;
            // Take and ToArray build a new array, so the stored bytes are not altered. Example: a
            // stored array of 6 bytes returns its first 5.
            return stringArray.Take(stringArray.Length - 1).ToArray();     //Account for the trailing null terminator
        }

        /// <summary>
        /// Retrieves the string field as a string rather than a array of UTF8 encoded bytes
        /// Field value of field_name for the corresponding field_name op// field_number.
        /// </summary>
        /// <returns>Returns byte[] representing the String field</returns>
        public string GetStringAsString()
        {
            // Reads the same stored bytes as GetString, with the same null handling.
            byte[] stringArray = (byte[])GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if (stringArray == null)
                return null;
            // Decodes every byte but the last as UTF-8, matching how GetString drops the
            // terminator. Invalid byte sequences decode to replacement characters rather than
            // throwing.
            return System.Text.Encoding.UTF8.GetString(stringArray, 0, stringArray.Length - 1);     //Account for the trailing null terminator
        }

        /// <summary>
        /// Set String field
        /// Field value of field_name for the corresponding field_name op// field_number.
        /// take utf8 string
        /// <param name="string_">String representing the string field</param>
        /// </summary>
        public void SetString(string string_)
        {
            // Encoding.UTF8.GetBytes throws ArgumentNullException for a null string. Non-ASCII
            // characters take several bytes: "café" encodes to 5 bytes, then 6 with the
            // terminator.
            byte[] array = System.Text.Encoding.UTF8.GetBytes(string_);
            // The new array is one byte longer and its last byte stays zero from allocation. That
            // zero is the terminator the getters strip.
            byte[] arrayTerm = new byte[array.Length + 1];
            array.CopyTo(arrayTerm, 0);
            SetFieldValue(5, 0, arrayTerm, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set String field
        /// Field value of field_name for the corresponding field_name op// field_number.
        /// take raw bytes
        /// <param name="string_">bytearray representing the string field</param>
        /// </summary>
        public void SetString(byte[] string_)
        {
            // Stores the bytes exactly as given, with no terminator added. The getters still drop
            // the final byte, so the caller must supply the terminator or lose a character.
            SetFieldValue(5, 0, string_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Sport field
        /// Sport associated with file and settings change
        /// </summary>
        /// <returns>Returns Sport enum representing the Sport field</returns>
        public Sport? GetSport()
        {
            Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // This is a direct unboxing cast. The stored object must be a Sport or a boxed
                // value of its underlying integer type, or InvalidCastException is thrown.
                return (Sport)val;
            }
        }

        /// <summary>
        /// Set Sport field
        /// Sport associated with file and settings change
        /// <param name="sport_">nullable Sport enum value</param>
        /// </summary>
        public void SetSport(Sport? sport_)
        {
            SetFieldValue(6, 0, sport_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the SubSport field
        /// Sub sport associated with file and settings change
        /// </summary>
        /// <returns>Returns SubSport enum representing the SubSport field</returns>
        public SubSport? GetSubSport()
        {
            Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Same unboxing rule as Sport: any other boxed numeric type throws
                // InvalidCastException.
                return (SubSport)val;
            }
        }

        /// <summary>
        /// Set SubSport field
        /// Sub sport associated with file and settings change
        /// <param name="subSport_">nullable SubSport enum value</param>
        /// </summary>
        public void SetSubSport(SubSport? subSport_)
        {
            SetFieldValue(7, 0, subSport_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the ProfileIndex field
        /// Profile Index of band that field and settings change applies to
        /// </summary>
        /// <returns>Returns byte representing the ProfileIndex field</returns>
        public byte? GetProfileIndex()
        {
            Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToByte throws OverflowException if the stored value is outside 0..255.
                return Convert.ToByte(val);
            }
        }

        /// <summary>
        /// Set ProfileIndex field
        /// Profile Index of band that field and settings change applies to
        /// <param name="profileIndex_">byte representing the profileIndex field</param>
        /// </summary>
        public void SetProfileIndex(byte? profileIndex_)
        {
            SetFieldValue(8, 0, profileIndex_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the ChangeType field
        /// Change type
        /// </summary>
        /// <returns>Returns SettingsChangeType enum representing the ChangeType field</returns>
        public SettingsChangeType? GetChangeType()
        {
            Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Same unboxing rule as Sport, here for SettingsChangeType.
                return (SettingsChangeType)val;
            }
        }

        /// <summary>
        /// Set ChangeType field
        /// Change type
        /// <param name="changeType_">nullable SettingsChangeType enum value</param>
        /// </summary>
        public void SetChangeType(SettingsChangeType? changeType_)
        {
            SetFieldValue(9, 0, changeType_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the ChangeIdUpper field
        /// UID of objectId affected by change
        /// </summary>
        /// <returns>Returns uint representing the ChangeIdUpper field</returns>
        public uint? GetChangeIdUpper()
        {
            Object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // ChangeIdUpper and ChangeIdLower are separate uint fields, 10 and 11. Nothing
                // here combines them, so each is read and written on its own.
                return Convert.ToUInt32(val);
            }
        }

        /// <summary>
        /// Set ChangeIdUpper field
        /// UID of objectId affected by change
        /// <param name="changeIdUpper_">uint representing the changeIdUpper field</param>
        /// </summary>
        public void SetChangeIdUpper(uint? changeIdUpper_)
        {
            SetFieldValue(10, 0, changeIdUpper_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the ChangeIdLower field
        /// Lower value of optional array to define uniqueness of objectId affected by change
        /// </summary>
        /// <returns>Returns uint representing the ChangeIdLower field</returns>
        public uint? GetChangeIdLower()
        {
            Object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt32(val);
            }
        }

        /// <summary>
        /// Set ChangeIdLower field
        /// Lower value of optional array to define uniqueness of objectId affected by change
        /// <param name="changeIdLower_">uint representing the changeIdLower field</param>
        /// </summary>
        public void SetChangeIdLower(uint? changeIdLower_)
        {
            // Null is handed to SetFieldValue unchanged, as with every setter in this class.
            SetFieldValue(11, 0, changeIdLower_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Checksum field
        /// </summary>
        /// <returns>Returns byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }

        /// <summary>
        /// Set Checksum field
        /// </summary>
        /// <param name="checksum_">byte representing the checksum field</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Pad field
        /// </summary>
        /// <returns>Returns byte representing the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }

        /// <summary>
        /// Set Pad field
        /// </summary>
        /// <param name="pad_">byte representing the pad field</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
