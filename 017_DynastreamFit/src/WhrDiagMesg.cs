using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the WhrDiag profile message.
    /// </summary>
    public class WhrDiagMesg : Mesg
    {

        #region Fields
        /// <summary>
        /// Each constant is the field's number inside this message. The accessors below repeat
        /// these numbers as literals, so any change here must be made in them too.
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte Timestamp = 253;
            /// <summary>
            /// Field numbers are set per message, not shared. FractionalTimestamp is 1 here, 0 in
            /// WhrmActivityLevel and 2 in WhrmEvent.
            /// </summary>
            public const byte FractionalTimestamp = 1;
            public const byte PageData = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = 255;
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Builds the message from the profile definition for global message number 233, so the
        /// field layout comes from the profile.
        /// </summary>
        public WhrDiagMesg() : base(Profile.GetMesg(233))
        {
        }

        /// <summary>
        /// Wraps an existing Mesg, such as a decoded one, so its fields can be read and written
        /// through the typed accessors below.
        /// </summary>
        public WhrDiagMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Retrieves the Timestamp field
        ///
        /// </summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // The stored value goes through Convert.ToUInt32 before the date conversion. A
            // negative or too large stored number throws OverflowException instead of wrapping.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set Timestamp field
        /// </summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the FractionalTimestamp field
        ///
        /// Units: s</summary>
        /// <returns>Returns nullable float representing the FractionalTimestamp field</returns>
        public float? GetFractionalTimestamp()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set FractionalTimestamp field
        /// Units: s</summary>
        /// <param name="fractionalTimestamp_">Nullable field value to be set</param>
        public void SetFractionalTimestamp(float? fractionalTimestamp_)
        {
            SetFieldValue(1, 0, fractionalTimestamp_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the number of elements in the PageData field
        /// </summary>
        /// <returns>Returns number of elements in the PageData field array</returns>
        public int GetNumPageData()
        {
            // Valid indices for GetPageData and SetPageData run from 0 to this count minus one.
            // For example, a count of 4 allows 0 through 3.
            return GetNumFieldValues(2, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the PageData field
        /// This field is an array, returns null if array index is out of range
        /// </summary>
        /// <returns>Returns nullable byte representing the PageData field</returns>
        public byte? GetPageData(int index)
        {
            Object val = GetFieldValue(2, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Convert.ToByte throws OverflowException for a stored value below 0 or above 255; it
            // does not truncate.
            return Convert.ToByte(val);
        }


        /// <summary>
        /// Set PageData field
        /// </summary>
        /// <param name="index">0 based index of pageData element to set</param>
        /// <param name="pageData_">Nullable field value to be set</param>
        public void SetPageData(int index, byte? pageData_)
        {
            // The index selects one byte of the array field; scalar fields always use index 0.
            SetFieldValue(2, index, pageData_, Fit.SubfieldIndexMainField);
        }


        /// <summary>
        /// Retrieves the Checksum field
        ///
        /// </summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Checksum and Pad use the same numbers, 252 and 251, in all four of these message
            // types.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field
        /// </summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Pad field
        ///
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

        /// <summary>
        /// Set Pad field
        /// </summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
