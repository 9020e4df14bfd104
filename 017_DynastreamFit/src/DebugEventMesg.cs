using System;
using Dynastream.Fit;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the DebugEvent profile message.
    /// </summary>
    public class DebugEventMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="DebugEventMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Timestamp holds the whole seconds, while FractionalTimestamp (field 3) holds the
            /// part of a second.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte Time256 = 0;
            public const byte Type = 1;
            public const byte Data = 2;
            public const byte FractionalTimestamp = 3;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        /// <summary>
        /// These subfield indexes select how field 2 (Data) is interpreted when it is read or
        /// written.
        /// </summary>
        private static class DataSubfield
        {
            /// <summary>
            /// Index 0 reads field 2 as the PedalPositionTruth view instead of the main field.
            /// </summary>
            public static ushort PedalPositionTruth = 0;
            public static ushort Subfields = 1;
            /// <summary>
            /// Active and MainField are the top two ushort values, 65534 and 65535, and are kept
            /// apart from real subfield indexes.
            /// </summary>
            public static ushort Active = 65534;
            public static ushort MainField = 65535;
        }
        #region Constructors
        /// <summary>
        /// The profile entry for message number 42 supplies the field and subfield definitions that
        /// this class uses.
        /// </summary>
        public DebugEventMesg() : base(Profile.GetMesg(42))
        {
        }

        /// <summary>
        /// Wraps a message that has already been decoded, so the same fields can be read through
        /// the typed accessors.
        /// </summary>
        public DebugEventMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field
        ///</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // The stored value is a raw 32-bit second count, converted to a DateTime by the base
            // class.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set Timestamp field
        /// Units: s
        /// Comment: Whole second part of the timestamp.
        /// </summary>
        /// <param name="timestamp_">
        /// Nullable field value to be set
        /// </param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // Only whole seconds are stored here; any part of a second goes in
            // FractionalTimestamp.
            SetFieldValue(253, 0, (uint)timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the Time256 field
        /// Units: s
        /// Comment: Timer time since UTC midnight.
        /// </summary>
        /// <returns>Returns nullable float representing the Time256 field</returns>
        public float? GetTime256()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Returns the value in seconds as a float, using the scale that the profile defines.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Time256 field
        /// Units: s
        /// Comment: Timer time since UTC midnight.
        /// </summary>
        /// <param name="time256_">
        /// Nullable field value to be set
        /// </param>
        public void SetTime256(float? time256_)
        {
            SetFieldValue(0, 0, time256_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the Type field
        /// </summary>
        /// <returns>Returns nullable DebugEventType enum representing the Type field</returns>
        public DebugEventType? GetType()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);

            // The stored value is cast straight to the enum, and null stays null when the field is
            // absent.
            DebugEventType? value = val != null ? (DebugEventType)val : (DebugEventType?)null;
            return value;
        }

        /// <summary>
        /// Set Type field
        /// </summary>
        /// <param name="type_">
        /// Nullable field value to be set
        /// </param>
        public void SetType(DebugEventType? type_)
        {
            // The enum value is stored under field 1 and uses the main field index.
            SetFieldValue(1, 0, type_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the Data field
        /// </summary>
        /// <returns>Returns nullable byte representing the Data field</returns>
        public byte? GetData()
        {
            // Reads field 2 through the main field, with no subfield view applied.
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Data field
        /// </summary>
        /// <param name="data_">
        /// Nullable field value to be set
        /// </param>
        public void SetData(byte? data_)
        {
            SetFieldValue(2, 0, data_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the PedalPositionTruth subfield
        /// </summary>
        /// <returns>Returns nullable byte representing the PedalPositionTruth subfield</returns>
        public byte? GetPedalPositionTruth()
        {
            // Reads the same field 2 as GetData, but through subfield 0, so the profile's subfield
            // definition applies.
            Object val = GetFieldValue(2, 0, DebugEventMesg.DataSubfield.PedalPositionTruth);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        public void SetPedalPositionTruth(byte? pedalPositionTruth)
        {
            // Writes field 2 through subfield 0. This is the same storage that SetData uses, so
            // the later call takes effect.
            SetFieldValue(2, 0, pedalPositionTruth, DebugEventMesg.DataSubfield.PedalPositionTruth);
        }
        /// <summary>
        /// Retrieves the FractionalTimestamp field
        /// Units: s
        /// Comment: Fractional part of the timestamp - this field should be used when timestamp truncated at a non-whole second.
        /// </summary>
        /// <returns>Returns nullable float representing the FractionalTimestamp field</returns>
        public float? GetFractionalTimestamp()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // The value is a number of seconds below one, added to the whole-second Timestamp.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set FractionalTimestamp field
        /// Units: s
        /// Comment: Fractional part of the timestamp - this field should be used when timestamp truncated at a non-whole second.
        /// </summary>
        /// <param name="fractionalTimestamp_">
        /// Nullable field value to be set
        /// </param>
        public void SetFractionalTimestamp(float? fractionalTimestamp_)
        {
            SetFieldValue(3, 0, fractionalTimestamp_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the Checksum field
        /// Comment: Checksum of all previous byte within the file.
        /// </summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToByte throws OverflowException if the stored value does not fit in a byte.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field
        /// Comment: Checksum of all previous byte within the file.
        /// </summary>
        /// <param name="checksum_">
        /// Nullable field value to be set
        /// </param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the Pad field
        /// Comment: Pad for required data alignment.
        /// </summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Pad field
        /// Comment: Pad for required data alignment.
        /// </summary>
        /// <param name="pad_">
        /// Nullable field value to be set
        /// </param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
