using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the BatProfile profile message.
    /// </summary>
    public class BatProfileMesg : Mesg
    {
        #region Fields
        /// <summary>
        /// Field numbers of the BatProfile message.
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Each constant here is the wire field number, and the getters and setters below
            /// repeat the same numbers as literals, so a change here must be made there too.
            /// </summary>
            public const byte Index = 0;
            public const byte FriendlyName = 1;
            public const byte Length = 2;
            public const byte Weight = 3;
            public const byte Material = 4;
            public const byte Status = 5;
            public const byte LastModTime = 6;
            /// <summary>
            /// Checksum, Pad and Invalid use the numbers 252, 251 and 255, which are the same in
            /// every message in this set.
            /// </summary>
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = 255;
        }
        #endregion

        /// <summary>
        /// BatProfileMesg constructor
        /// </summary>
        public BatProfileMesg() : base(Profile.GetMesg(236))
        {
        }

        /// <summary>
        /// BatProfileMesg constructor
        /// </summary>
        /// <param name="mesg">Existing Mesg to base message off of</param>
        public BatProfileMesg(Mesg mesg) : base(mesg)
        {
        }

        #region Methods

        #region Getters

        /// <summary>
        /// Retrieves the Index field
        /// </summary>
        /// <returns>Returns nullable uint representing the Index field</returns>
        public uint? GetIndex()
        {
            // Field 0, sub-field 0, main field. A field missing from the message comes back as
            // null, and the getter then returns null.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Convert.ToUInt32 throws OverflowException rather than wrapping when the stored value
            // is negative or larger than a uint.
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Retrieves the FriendlyName field
        /// </summary>
        /// <returns>Returns byte[] representing the FriendlyName field</returns>
        public byte[] GetFriendlyName()
        {
            // The stored bytes end in one terminator byte written by the string setter. Only that
            // last byte is dropped; any earlier zero bytes stay in the result.
            byte[] data = (byte[])GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (data == null)
            {
                return null;
            }
            // For example, a stored array of 4 bytes (3 name bytes plus the terminator) returns
            // those 3 name bytes.
            return data.Take(data.Length - 1).ToArray();
        }

        /// <summary>
        /// Retrieves the FriendlyName field
        /// </summary>
        /// <returns>Returns String representing the FriendlyName field</returns>
        public string GetFriendlyNameAsString()
        {
            byte[] data = (byte[])GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            // Decodes every byte except the last, matching the trailing byte that
            // SetFriendlyName(string) appends.
            return (data == null) ? null : Encoding.UTF8.GetString(data, 0, data.Length - 1);
        }

        /// <summary>
        /// Retrieves the Length field
        /// </summary>
        /// <returns>Returns nullable float representing the Length field</returns>
        public float? GetLength()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Convert.ToSingle widens whatever numeric type the field holds, so this works
            // regardless of how the value was stored.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Retrieves the Weight field
        /// </summary>
        /// <returns>Returns nullable float representing the Weight field</returns>
        public float? GetWeight()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Retrieves the Material field
        /// </summary>
        /// <returns>Returns BatMaterial enum representing the Material field</returns>
        public BatMaterial? GetMaterial()
        {
            object obj = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            // A null field yields a null enum. Otherwise the stored object is cast straight to
            // BatMaterial, not passed through Convert.
            BatMaterial? value = (obj == null) ? (BatMaterial?)null : (BatMaterial)obj;
            return value;
        }

        /// <summary>
        /// Retrieves the Status field
        /// </summary>
        /// <returns>Returns nullable ushort representing the Status field</returns>
        public ushort? GetStatus()
        {
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Convert.ToUInt16 throws OverflowException for values outside 0..65535.
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Retrieves the LastModTime field
        /// </summary>
        /// <returns>Returns DateTime representing the LastModTime field</returns>
        public DateTime GetLastModTime()
        {
            Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            // Returns null when the field is absent. Otherwise the stored uint timestamp is turned
            // into a DateTime by the base class.
            return (val == null) ? (DateTime)null : TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Retrieves the Checksum field
        /// </summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Retrieves the Pad field
        /// </summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }
        #endregion

        #region Setters

        /// <summary>
        /// Set Index field
        /// </summary>
        /// <param name="index_">Nullable field value to be set</param>
        public void SetIndex(uint? index_)
        {
            // Passing null hands null to SetFieldValue, the same null the getter reports for a
            // missing field.
            SetFieldValue(0, 0, index_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set FriendlyName field
        /// </summary>
        /// <param name="friendlyName_">Field value to be set</param>
        public void SetFriendlyName(string friendlyName_)
        {
            // Encoding.UTF8.GetBytes throws ArgumentNullException on a null string, so this
            // overload cannot be used to clear the name.
            var friendlyName__ = Encoding.UTF8.GetBytes(friendlyName_);
            // One byte longer than the encoded name. The new array starts zeroed, so the extra
            // last byte is 0 and acts as the terminator that the getters strip. For example, "Ash"
            // becomes 4 bytes: three letters and then 0.
            var friendlyName___ = new byte[friendlyName__.Length + 1];
            friendlyName__.CopyTo(friendlyName___, 0);
            SetFieldValue(1, 0, friendlyName___, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set FriendlyName field
        /// </summary>
        /// <param name="friendlyName_">Field value to be set</param>
        public void SetFriendlyName(byte[] friendlyName_)
        {
            // The bytes are stored as given with no terminator added. Because both getters drop
            // the last byte, callers must include the terminator themselves.
            SetFieldValue(1, 0, friendlyName_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Length field
        /// </summary>
        /// <param name="length_">Nullable field value to be set</param>
        public void SetLength(float? length_)
        {
            SetFieldValue(2, 0, length_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Weight field
        /// </summary>
        /// <param name="weight_">Nullable field value to be set</param>
        public void SetWeight(float? weight_)
        {
            SetFieldValue(3, 0, weight_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Material field
        /// </summary>
        /// <param name="material_">Nullable field value to be set</param>
        public void SetMaterial(BatMaterial? material_)
        {
            SetFieldValue(4, 0, material_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Status field
        /// </summary>
        /// <param name="status_">Nullable field value to be set</param>
        public void SetStatus(ushort? status_)
        {
            SetFieldValue(5, 0, status_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set LastModTime field
        /// </summary>
        /// <param name="lastModTime_">Field value to be set</param>
        public void SetLastModTime(DateTime lastModTime_)
        {
            // Stores the timestamp value from GetTimeStamp() rather than the DateTime object,
            // which is the form the getter converts back.
            SetFieldValue(6, 0, lastModTime_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Checksum field
        /// </summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            // Checksum and Pad are plain byte fields here. Nothing in this class computes or
            // checks them.
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Pad field
        /// </summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion
        #endregion // Methods
    }
}
