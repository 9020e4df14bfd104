using System;
namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the BikeData profile message.
    /// </summary>
    public class BikeDataMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="BikeDataMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Field numbers 253, 252 and 251 sit far above the message-specific numbers 0 to 2, so
            /// those fields never collide with numbers added for this message.
            /// </summary>
            public const byte Timestamp = 253;
            /// <summary>
            /// Each constant must match the number passed to GetFieldValue and SetFieldValue below;
            /// changing one without the other makes the named constant point at a different field.
            /// </summary>
            public const byte EventTimestamp = 0;
            public const byte EventCount = 1;
            public const byte Type = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Profile message 50 supplies the field definitions; the accessors below only work for
        /// field numbers that this profile entry defines.
        /// </summary>
        public BikeDataMesg() : base(Profile.GetMesg(50))
        {
        }

        /// <summary>
        /// Wraps an existing generic message, for example one produced while decoding a file, so
        /// its fields can be read through the typed accessors.
        /// </summary>
        public BikeDataMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field value
        ///</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            // Index 0 with the main-field subfield index reads the single, unqualified value of
            // field 253; an absent field comes back as null.
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // The stored value is an unsigned 32-bit count, so it is converted to UInt32 before
            // being turned into a DateTime by TimestampToDateTime.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        ///<summary>
        /// Set Timestamp field value
        ///</summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // Stores the numeric form from GetTimeStamp rather than the DateTime itself, which
            // keeps the field in the same unsigned count that GetTimestamp reads back.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the EventTimestamp field value
        ///</summary>
        /// <returns>Returns nullable float representing the EventTimestamp field</returns>
        public float? GetEventTimestamp()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // Convert.ToSingle accepts whatever numeric type the field holds, so callers always
            // get a float regardless of how the value was decoded.
            return (float?)(Convert.ToSingle(val));
        }

        ///<summary>
        /// Set EventTimestamp field value
        ///</summary>
        /// <param name="eventTimestamp_">Nullable field value to be set</param>
        public void SetEventTimestamp(float? eventTimestamp_)
        {
            // Passing null here stores a null value for field 0, which GetEventTimestamp then
            // reports as null.
            SetFieldValue(0, 0, eventTimestamp_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the EventCount field value
        ///</summary>
        /// <returns>Returns nullable ushort representing the EventCount field</returns>
        public ushort? GetEventCount()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // Convert.ToUInt16 throws OverflowException if the stored value is outside 0 to 65535,
            // for example a negative number.
            return (ushort?)(Convert.ToUInt16(val));
        }

        ///<summary>
        /// Set EventCount field value
        ///</summary>
        /// <param name="eventCount_">Nullable field value to be set</param>
        public void SetEventCount(ushort? eventCount_)
        {
            SetFieldValue(1, 0, eventCount_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the Type field value
        ///</summary>
        /// <returns>Returns nullable BikeDataType representing the Type field</returns>
        public BikeDataType? GetType()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            // A direct unboxing cast is used, so the stored object must already be a BikeDataType;
            // any other boxed type throws InvalidCastException.
            BikeDataType? value = (val != null) ? (BikeDataType?)val : null;
            return value;
        }

        ///<summary>
        /// Set Type field value
        ///</summary>
        /// <param name="type_">Nullable field value to be set</param>
        public void SetType(BikeDataType? type_)
        {
            SetFieldValue(2, 0, type_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the Checksum field value
        ///</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // Convert.ToByte throws OverflowException for stored values outside 0 to 255.
            return (byte?)(Convert.ToByte(val));
        }

        ///<summary>
        /// Set Checksum field value
        ///</summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the Pad field value
        ///</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            return (byte?)(Convert.ToByte(val));
        }

        ///<summary>
        /// Set Pad field value
        ///</summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
