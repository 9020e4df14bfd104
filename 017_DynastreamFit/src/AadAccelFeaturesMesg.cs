using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the AadAccelFeatures profile message.
    /// </summary>
    public class AadAccelFeaturesMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="AadAccelFeaturesMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// 253 is the common field number for a timestamp, so this field uses it rather than
            /// the next free number after the message-specific fields 0 to 2.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte Time = 0;
            public const byte EnergyTotal = 1;
            public const byte ZeroCrossCnt = 2;
            /// <summary>
            /// Checksum and Pad take the high numbers 252 and 251. This keeps them clear of the low
            /// numbers used for message data, so the data fields can grow without a clash.
            /// </summary>
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// This builds an empty message from the profile definition, so every field lookup below
        /// runs against the AadAccelFeatures layout.
        /// </summary>
        public AadAccelFeaturesMesg() : base(Profile.GetMesg(MesgNum.AadAccelFeatures))
        {
        }

        /// <summary>
        /// This wraps a message that has already been decoded. The getters below return null for
        /// any field that the wrapped message does not carry.
        /// </summary>
        public AadAccelFeaturesMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field
        /// Units: s</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            // The timestamp is stored as a raw count of seconds and is turned into a date only on
            // read.
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            // A missing or invalid timestamp gives null rather than an epoch date. Callers must
            // check for that before using the value.
            if (val == null)
            {
                return (null);
            }

            // Convert.ToUInt32 accepts whatever boxed numeric type the field was decoded into. It
            // throws OverflowException if the stored value is negative or too large.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set Timestamp field
        /// Units: s</summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // The setter takes a date and stores its seconds count. Unlike the other setters, it
            // has no nullable form for clearing the field.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Time field
        /// Accumulated number of accel feature acquisitions</summary>
        /// <returns>Nullable ushort representing the Time field. May be null if value is invalid or not set.</returns>
        public ushort? GetTime()
        {
            // The Time field is a ushort counter of acquisitions. It can hold 0 to 65535, and the
            // code here does nothing when the count passes that limit.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set Time field
        /// Accumulated number of accel feature acquisitions</summary>
        /// <param name="time_">Nullable field value to be set</param>
        public void SetTime(ushort? time_)
        {
            // Passing null removes or invalidates the value rather than storing zero.
            SetFieldValue(0, 0, time_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the EnergyTotal field
        /// Units: counts</summary>
        /// <returns>Nullable uint representing the EnergyTotal field. May be null if value is invalid or not set.</returns>
        public uint? GetEnergyTotal()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            // EnergyTotal is read as uint. A stored value beyond the uint range makes Convert
            // throw rather than truncate.
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set EnergyTotal field
        /// Units: counts</summary>
        /// <param name="energyTotal_">Nullable field value to be set</param>
        public void SetEnergyTotal(uint? energyTotal_)
        {
            SetFieldValue(1, 0, energyTotal_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the ZeroCrossCnt field
        /// Units: counts</summary>
        /// <returns>Nullable ushort representing the ZeroCrossCnt field. May be null if value is invalid or not set.</returns>
        public ushort? GetZeroCrossCnt()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set ZeroCrossCnt field
        /// Units: counts</summary>
        /// <param name="zeroCrossCnt_">Nullable field value to be set</param>
        public void SetZeroCrossCnt(ushort? zeroCrossCnt_)
        {
            SetFieldValue(2, 0, zeroCrossCnt_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Checksum field
        /// Placeholder for checksum  - Required to allow progdev of the same size as VIRB app.</summary>
        /// <returns>Nullable byte representing the Checksum field. May be null if value is invalid or not set.</returns>
        public byte? GetChecksum()
        {
            // Checksum and Pad are single-byte fields (index 0). Convert.ToByte throws if the
            // stored value lies outside 0 to 255.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field
        /// Placeholder for checksum  - Required to allow progdev of the same size as VIRB app.</summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Pad field
        /// Placeholder for pad - Required to allow progdev of the same size as VIRB app.</summary>
        /// <returns>Nullable byte representing the Pad field. May be null if value is invalid or not set.</returns>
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
        /// Placeholder for pad - Required to allow progdev of the same size as VIRB app.</summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
