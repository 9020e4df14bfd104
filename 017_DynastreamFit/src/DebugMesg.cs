/*
 * Wraps a generic FIT message built from the Debug profile entry and exposes typed get and set
 * pairs over its fields. Each field is addressed by a fixed field number, an element index and a
 * subfield index, all handed to the base Mesg storage. The numeric getters read a boxed value,
 * return null when it is absent, and otherwise pass it through a Convert call to the declared
 * type. Setters hand their value straight back to the base class. The String field is kept as a
 * byte array ending in one terminator byte, which SetString(string) appends and both string
 * getters drop. Data holds many values, read and written by index, with GetNumData giving the
 * count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the Debug profile message.
    /// </summary>
    public class DebugMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="DebugMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Timestamp, Checksum and Pad use the high field numbers 253, 252 and 251, the same
            /// numbers every debug message in this namespace uses, while fields specific to this
            /// message count up from 0.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte Id = 0;
            public const byte String = 1;
            public const byte Data = 2;
            public const byte Time256 = 3;
            public const byte FractionalTimestamp = 4;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            /// <summary>
            /// Invalid equals the library-wide Fit.FieldNumInvalid value, so it can be compared
            /// against field numbers from any message.
            /// </summary>
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Starts from the Debug definition looked up in Profile, so the field layout comes from
        /// the profile rather than from this class.
        /// </summary>
        public DebugMesg() : base(Profile.GetMesg(MesgNum.Debug))
        {
        }

        /// <summary>
        /// Wraps an already-built Mesg so that its fields can be read and written through the typed
        /// accessors below.
        /// </summary>
        public DebugMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field
        ///</summary>
        /// <returns>Timestamp</returns>
        public DateTime GetTimestamp()
        {
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToUInt32 accepts whatever numeric type the base stored before
                // TimestampToDateTime turns the count into a DateTime.
                return TimestampToDateTime(Convert.ToUInt32(val));
            }
        }

        /// <summary>
        /// Set Timestamp field
        /// </summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // GetTimeStamp turns the DateTime back into the numeric form that GetTimestamp later
            // reads through TimestampToDateTime.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }


        public byte? GetId()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }

        public void SetId(byte? id_)
        {
            SetFieldValue(0, 0, id_, Fit.SubfieldIndexMainField);
        }



        public byte[] GetString()
        {
            // The stored array ends with a terminator byte. For example, "hi" set through
            // SetString(string) is held as three bytes, the last of them 0.
            byte[] myString = (byte[])GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (myString == null)
            {
                return null;
            }
            // Take(Length - 1) drops that last byte, so the three-byte example yields two bytes.
            // An empty stored array gives a count of -1, and Take then returns an empty sequence.
            byte[] stringArray = myString.Take(myString.Length-1).ToArray<byte>();            
            return stringArray;
        }
        public string GetStringAsString()
        {
            byte[] data = (byte[])GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (data == null)
            {
                return null;
            }
            // Decodes every byte except the last as UTF-8. Unlike GetString, a zero-length stored
            // array makes the count -1, which Encoding.GetString rejects with
            // ArgumentOutOfRangeException.
            string utf8 = System.Text.Encoding.UTF8.GetString(data, 0, data.Length - 1);
            return utf8;
        }
        public void SetString(string string_)
        {
            // Encoding.UTF8.GetBytes throws ArgumentNullException on a null string.
            byte[] utf8 = System.Text.Encoding.UTF8.GetBytes(string_);
            // The one extra element stays 0 because new arrays are zero-filled, and that 0 is the
            // terminator the getters strip.
            byte[] data = new byte[utf8.Length + 1];
            utf8.CopyTo(data, 0);
            SetFieldValue(1, 0, data, Fit.SubfieldIndexMainField);
        }
        public void SetString(byte[] string_)
        { 
            // This overload stores the bytes as given and adds no terminator. Callers must include
            // one themselves, or the getters will cut off their last real byte.
            SetFieldValue(1, 0, string_, Fit.SubfieldIndexMainField);
        }

        public int GetNumData()
        {
            // Gives the number of elements in field 2, the bound to use when looping over GetData.
            return GetNumFieldValues(2, Fit.SubfieldIndexMainField);
        }

        public byte? GetData(int index)
        {
            // Each Data element is fetched on its own by index, and a missing element comes back
            // as null.
            Object val = GetFieldValue(2, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }

        public void SetData(int index, byte? data_)
        {
            SetFieldValue(2, index, data_, Fit.SubfieldIndexMainField);
        }



        public float? GetTime256()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToSingle(val);
            }
        }

        public void SetTime256(float? time256_)
        {
            SetFieldValue(3, 0, time256_, Fit.SubfieldIndexMainField);
        }


        /// <summary>
        /// FractionalTimestamp is field 4, separate from the Timestamp in field 253, and each is
        /// read and written on its own.
        /// </summary>
        public float? GetFractionalTimestamp()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToSingle(val);
            }
        }

        public void SetFractionalTimestamp(float? fractionalTimestamp_)
        {
            SetFieldValue(4, 0, fractionalTimestamp_, Fit.SubfieldIndexMainField);
        }


        public byte? GetChecksum()
        {
            // Checksum is read back as a plain stored byte; nothing in this class computes or
            // checks it.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }

        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }



        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }

        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }


        #endregion // Methods
    } // Class
} // namespace
