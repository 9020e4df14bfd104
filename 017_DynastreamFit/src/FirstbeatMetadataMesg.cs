using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the FirstbeatMetadata profile message.
    /// </summary>
    public class FirstbeatMetadataMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="FirstbeatMetadataMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// 251, 252 and 253 carry the same meaning in every message shown here. 0 to 2 belong
            /// to this message alone.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte Temperature = 0;
            public const byte Humidity = 1;
            public const byte WeatherReportAge = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Loads the layout of global message 288 from Profile. The accessors below assume that
        /// layout's field numbers.
        /// </summary>
        public FirstbeatMetadataMesg() : base(Profile.GetMesg(288))
        {
        }

        /// <summary>
        /// Wraps a generic message, such as one already decoded, so its weather fields can be read
        /// by name.
        /// </summary>
        public FirstbeatMetadataMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field
        /// Units: s
        /// BitsPerSample: 32
        ///</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            // An absent field yields null rather than a default value, so callers must check the
            // result before use. The stored form is an unsigned count of seconds.
            return val != null ? TimestampToDateTime(Convert.ToUInt32(val)) : null;
        }

        /// <summary>
        /// Set Timestamp field
        /// Units: s
        /// BitsPerSample: 32
        /// <param name="timestamp_"> field value</param>
        ///</summary>
        public void SetTimestamp(DateTime timestamp_)
        {
            // Writes the raw seconds from GetTimeStamp, not the DateTime object itself. The
            // parameter is not nullable, so unlike the other setters this one offers no way to
            // clear the field.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Temperature field
        /// Units: C
        /// BitsPerSample: 8
        ///
        /// Comment: CY Only
        ///</summary>
        /// <returns>Returns nullable sbyte representing the Temperature field</returns>
        public sbyte? GetTemperature()
        {
            object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // A signed byte covers -128 to 127 C. Convert.ToSByte throws OverflowException for a
            // stored value outside that range.
            return val != null ? Convert.ToSByte(val) : (sbyte?)null;
        }

        /// <summary>
        /// Set Temperature field
        /// Units: C
        /// BitsPerSample: 8
        /// <param name="temperature_"> nullable field value</param>
        ///</summary>
        public void SetTemperature(sbyte? temperature_)
        {
            SetFieldValue(0, 0, temperature_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Humidity field
        /// Units: %
        /// BitsPerSample: 8
        ///
        /// Comment: CY Only
        ///</summary>
        /// <returns>Returns nullable sbyte representing the Humidity field</returns>
        public sbyte? GetHumidity()
        {
            object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            // Signed although it is a percentage. 0 to 100 fits within the positive range, which
            // ends at 127.
            return val != null ? Convert.ToSByte(val) : (sbyte?)null;
        }

        /// <summary>
        /// Set Humidity field
        /// Units: %
        /// BitsPerSample: 8
        /// <param name="humidity_"> nullable field value</param>
        ///</summary>
        public void SetHumidity(sbyte? humidity_)
        {
            SetFieldValue(1, 0, humidity_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the WeatherReportAge field
        /// Units: s
        /// BitsPerSample: 16
        ///
        /// Comment: CY Only
        ///</summary>
        /// <returns>Returns nullable ushort representing the WeatherReportAge field</returns>
        public ushort? GetWeatherReportAge()
        {
            object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            // A ushort caps the age at 65535 s, which is 65535 / 3600, about 18.2 hours. A value
            // past that cannot be stored.
            return val != null ? Convert.ToUInt16(val) : (ushort?)null;
        }

        /// <summary>
        /// Set WeatherReportAge field
        /// Units: s
        /// BitsPerSample: 16
        /// <param name="weatherReportAge_"> nullable field value</param>
        ///</summary>
        public void SetWeatherReportAge(ushort? weatherReportAge_)
        {
            // Passing null stores no age rather than an age of zero, because a null nullable boxes
            // to a null reference.
            SetFieldValue(2, 0, weatherReportAge_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Checksum field
        /// Units: None
        ///
        /// Comment: Checksum of Entire Import fileSource Device Setup message not added to Checksum
        ///</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            return val != null ? Convert.ToByte(val) : (byte?)null;
        }

        /// <summary>
        /// Set Checksum field
        /// Units: None
        ///
        /// Comment: Checksum of Entire Import fileSource Device Setup message not added to Checksum
        /// <param name="checksum_"> nullable field value</param>
        ///</summary>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Pad field
        /// Units: None
        ///</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            return val != null ? Convert.ToByte(val) : (byte?)null;
        }

        /// <summary>
        /// Set Pad field
        /// Units: None
        ///
        /// <param name="pad_"> nullable field value</param>
        ///</summary>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
