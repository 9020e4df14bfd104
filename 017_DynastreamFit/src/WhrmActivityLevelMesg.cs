using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the WhrmActivityLevel profile message.
    /// </summary>
    public class WhrmActivityLevelMesg : Mesg
    {

        #region Fields
        /// <summary>
        /// FractionalTimestamp is field 0 in this message, so field numbers from the other
        /// diagnostic messages cannot be reused here.
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte FractionalTimestamp = 0;
            public const byte ActivityLevel = 1;
            public const byte Raw32 = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = 255;
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Uses global message number 199; the profile supplies the field definitions.
        /// </summary>
        public WhrmActivityLevelMesg() : base(Profile.GetMesg(199))
        {
        }

        public WhrmActivityLevelMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Retrieves the FractionalTimestamp field
        /// Units: s</summary>
        /// <returns>Returns nullable float representing the FractionalTimestamp field</returns>
        public float? GetFractionalTimestamp()
        {
            // Scalar fields are always read at array index 0 of the main field.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Convert.ToSingle accepts any stored numeric type, and the result is in seconds.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set FractionalTimestamp field
        /// Units: s</summary>
        /// <param name="fractionalTimestamp_">Nullable field value to be set</param>
        public void SetFractionalTimestamp(float? fractionalTimestamp_)
        {
            SetFieldValue(0, 0, fractionalTimestamp_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the ActivityLevel field
        ///
        /// </summary>
        /// <returns>Returns nullable byte representing the ActivityLevel field</returns>
        public byte? GetActivityLevel()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // A stored value outside 0 to 255 makes Convert.ToByte throw OverflowException, so
            // out-of-range data never comes back as a byte.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set ActivityLevel field
        /// </summary>
        /// <param name="activityLevel_">Nullable field value to be set</param>
        public void SetActivityLevel(byte? activityLevel_)
        {
            SetFieldValue(1, 0, activityLevel_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Raw32 field
        ///
        /// </summary>
        /// <returns>Returns nullable uint representing the Raw32 field</returns>
        public uint? GetRaw32()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Convert.ToUInt32 throws OverflowException for a negative stored value or one above
            // uint.MaxValue.
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set Raw32 field
        /// </summary>
        /// <param name="raw32_">Nullable field value to be set</param>
        public void SetRaw32(uint? raw32_)
        {
            SetFieldValue(2, 0, raw32_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Checksum field
        ///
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
