using Dynastream.Fit;
using System.Linq;
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the DeltaZone profile message.
    /// </summary>
    public class DeltaZoneMesg : Mesg
    {
        /// <summary>
        /// Takes its field definitions from profile message 11.
        /// </summary>
        public DeltaZoneMesg()
            : base(Profile.GetMesg(11))
        {
        }

        /// <summary>
        /// Lets an existing Mesg be read and written through the typed accessors below.
        /// </summary>
        public DeltaZoneMesg(Mesg mesg) : base(mesg)
        {
        }

        #region Fields

        ///<summary>
        /// Retrieves the MessageIndex field
        ///</summary>
        /// <returns>Returns nullable ushort representing the MessageIndex field</returns>
        public ushort? GetMessageIndex()
        {
            // Reads element 0 of the main field. A null result means the field holds no value, so
            // callers must not treat null as zero.
            Object val = GetFieldValue((byte) DeltaZoneMesg.FieldDefNum.MessageIndex, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Convert accepts whichever numeric type the stored value has, but throws
                // OverflowException if the value lies outside 0 to 65535.
                return Convert.ToUInt16(val);
            }
        }
        
        /// <summary>
        /// Set MessageIndex field
        /// </summary>
        /// <param name="messageIndex_">nullable field value to be set</param>
        public void SetMessageIndex(ushort? messageIndex_)
        {
            // 254 must stay equal to FieldDefNum.MessageIndex, because the getter reads through
            // the constant and the setter writes through this literal.
            SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Type field
        ///</summary>
        /// <returns>Returns nullable DeltaTarget representing the Type field</returns>
        public DeltaTarget? GetType()
        {
            // Declaring GetType here hides Object.GetType only for calls made on a DeltaZoneMesg
            // reference. Through an object reference the runtime type is returned instead.
            Object val = GetFieldValue((byte) DeltaZoneMesg.FieldDefNum.Type, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // This is an unboxing cast, not a conversion. It succeeds only when the stored
                // object is a DeltaTarget or a boxed value of its exact underlying type.
                return (DeltaTarget)(val);
            }
        }
        
        /// <summary>
        /// Set Type field
        /// </summary>
        /// <param name="type_">nullable field value to be set</param>
        public void SetType(DeltaTarget? type_)
        {
            SetFieldValue(1, 0, type_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Value field
        ///</summary>
        /// <returns>Returns nullable uint representing the Value field</returns>
        public uint? GetValue()
        {
            Object val = GetFieldValue((byte) DeltaZoneMesg.FieldDefNum.Value, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt32(val);
            }
        }
        
        /// <summary>
        /// Set Value field
        /// </summary>
        /// <param name="value_">nullable field value to be set</param>
        public void SetValue(uint? value_)
        {
            SetFieldValue(2, 0, value_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Name field
        ///</summary>
        /// <returns>Returns byte[] representing the Name field</returns>
        public byte[] GetName()
        {
            // The stored bytes end with one terminator byte that callers of this method do not
            // receive.
            byte[] data = (byte[])(GetFieldValue(3, 0, Fit.SubfieldIndexMainField));
            if (data == null)
                return null;

            // Drops that last byte, so stored {65, 66, 0} returns {65, 66}. An empty array gives a
            // count of -1, which Take treats as zero, so an empty array comes back.
            return System.Linq.Enumerable.Take(data, System.Linq.Enumerable.Count(data) - 1).ToArray();
        }
        
        ///<summary>
        /// Retrieves the Name field
        ///</summary>
        /// <returns>Returns string representing the Name field</returns>
        public string GetNameAsString()
        {
            // Decodes all but the terminator byte as UTF-8. On an empty array the count of -1
            // makes GetString throw ArgumentOutOfRangeException.
            byte[] data = (byte[])(GetFieldValue(3, 0, Fit.SubfieldIndexMainField));
            if (data == null)
                return null;
            else 
                return System.Text.Encoding.UTF8.GetString(data, 0, System.Linq.Enumerable.Count(data) - 1);
        }
        /// <summary>
        /// Set Name field
        /// </summary>
        /// <param name="name_">field value to be set</param>
        public void SetName(string name_)
        {
            // UTF-8 length is counted in bytes, not characters: "Zé" gives 3 bytes and a 4-byte
            // field. A null name throws ArgumentNullException here.
            byte[] mapVal = System.Text.Encoding.UTF8.GetBytes(name_);
            // New arrays are zero-filled, so the extra last byte is the terminator that the
            // getters strip.
            byte[] nameVal = new byte[System.Linq.Enumerable.Count(mapVal) + 1];
            System.Array.Copy(mapVal, 0, nameVal, 0, System.Linq.Enumerable.Count(mapVal));
            SetFieldValue((byte) DeltaZoneMesg.FieldDefNum.Name, 0, nameVal, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Name field
        /// </summary>
        /// <param name="name_">field value to be set</param>
        public void SetName(byte[] name_)
        {
            // The array is stored as given with no terminator added. GetName and GetNameAsString
            // still drop its last byte, so callers must supply that byte themselves.
            SetFieldValue((byte) DeltaZoneMesg.FieldDefNum.Name, 0, name_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Delta field
        ///</summary>
        /// <returns>Returns nullable byte representing the Delta field</returns>
        public byte? GetDelta()
        {
            Object val = GetFieldValue((byte) DeltaZoneMesg.FieldDefNum.Delta, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }
        
        /// <summary>
        /// Set Delta field
        /// </summary>
        /// <param name="delta_">nullable field value to be set</param>
        public void SetDelta(byte? delta_)
        {
            SetFieldValue(4, 0, delta_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Checksum field
        ///</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue((byte) DeltaZoneMesg.FieldDefNum.Checksum, 0, Fit.SubfieldIndexMainField);
            if(val == null)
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
        /// <param name="checksum_">nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Pad field
        ///</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue((byte) DeltaZoneMesg.FieldDefNum.Pad, 0, Fit.SubfieldIndexMainField);
            if(val == null)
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
        /// <param name="pad_">nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }

        #endregion // Fields

        #region Columns Definitions
        /// <summary>
        /// Field Numbers for <see cref="DeltaZoneMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// These are the numbers written in the file. The setters pass literals, so changing a
            /// value here also needs the matching setter changed.
            /// </summary>
            public const byte MessageIndex = 254;
            public const byte Type = 1;
            public const byte Value = 2;
            public const byte Name = 3;
            public const byte Delta = 4;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = 255;
        }

        #endregion // Columns Definitions
    } // Class
} // namespace
