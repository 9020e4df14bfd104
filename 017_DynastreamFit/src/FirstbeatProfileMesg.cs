using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the FirstbeatProfile profile message.
    /// </summary>
    public class FirstbeatProfileMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="FirstbeatProfileMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Each constant must match the literal used by the accessor of the same name. Changing
            /// one without the other splits the constant from the field actually read.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte MaxMet = 0;
            public const byte Age = 1;
            public const byte Height = 2;
            public const byte Weight = 3;
            public const byte Gender = 4;
            public const byte ActivityClass = 5;
            public const byte MaxHr = 6;
            public const byte FbStatus = 7;
            public const byte ResourceRecovery = 8;
            public const byte MonthlyLoad = 9;
            public const byte MinimalHr = 10;
            public const byte AnaerobicThresholdBpm = 11;
            public const byte AnaerobicThresholdWatts = 12;
            public const byte AnaerobicThresholdKmh = 13;
            public const byte MaxBodyStatus = 14;
            public const byte StressBalance = 15;
            public const byte DateId = 16;
            public const byte MaximalMetHeat = 17;
            public const byte MaximalMetHeatAlti = 18;
            public const byte MaximalMetUncorrected = 19;
            public const byte ErrorCode = 20;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Loads the layout of global message number 79 from Profile. The numbers 0 to 20 used
        /// below are only meaningful within that layout.
        /// </summary>
        public FirstbeatProfileMesg() : base(Profile.GetMesg(79))
        {
        }

        /// <summary>
        /// Gives typed access to a generic message, such as one produced while reading a file.
        /// </summary>
        public FirstbeatProfileMesg(Mesg mesg) : base(mesg)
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
            // Null means the field is absent, so callers must test for it. The raw value is
            // seconds held in 32 bits.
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
            // The DateTime is converted to raw seconds before storing. Because the argument is not
            // nullable, this setter cannot be used to clear the field.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the MaxMet field
        /// Units: ml/kg/min
        /// BitsPerSample: 32
        ///
        /// Comment: Last measured max met
        ///</summary>
        /// <returns>Returns nullable float representing the MaxMet field</returns>
        public float? GetMaxMet()
        {
            object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // Convert.ToSingle narrows a boxed double, keeping only about 7 significant digits. A
            // value such as 52.123456789 reads back as roughly 52.12346.
            return val != null ? Convert.ToSingle(val) : (float?)null;
        }

        /// <summary>
        /// Set MaxMet field
        /// Units: ml/kg/min
        /// BitsPerSample: 32
        ///
        /// Comment: Last measured max met
        /// <param name="maxMet_"> nullable field value</param>
        ///</summary>
        public void SetMaxMet(float? maxMet_)
        {
            SetFieldValue(0, 0, maxMet_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Age field
        /// Units: years
        /// BitsPerSample: 8
        ///</summary>
        /// <returns>Returns nullable byte representing the Age field</returns>
        public byte? GetAge()
        {
            object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            // A byte holds ages 0 to 255. Convert.ToByte throws OverflowException if the stored
            // value lies outside that range.
            return val != null ? Convert.ToByte(val) : (byte?)null;
        }

        /// <summary>
        /// Set Age field
        /// Units: years
        /// BitsPerSample: 8
        /// <param name="age_"> nullable field value</param>
        ///</summary>
        public void SetAge(byte? age_)
        {
            SetFieldValue(1, 0, age_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Height field
        /// Units: m
        /// BitsPerSample: 32
        ///</summary>
        /// <returns>Returns nullable float representing the Height field</returns>
        public float? GetHeight()
        {
            object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            // The unit is metres, so a height of 180 cm is stored as 1.8, not 180.
            return val != null ? Convert.ToSingle(val) : (float?)null;
        }

        /// <summary>
        /// Set Height field
        /// Units: m
        /// BitsPerSample: 32
        /// <param name="height_"> nullable field value</param>
        ///</summary>
        public void SetHeight(float? height_)
        {
            SetFieldValue(2, 0, height_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Weight field
        /// Units: Kg
        /// BitsPerSample: 32
        ///</summary>
        /// <returns>Returns nullable float representing the Weight field</returns>
        public float? GetWeight()
        {
            object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            // The unit is kilograms as a float, so fractional weights such as 72.5 are kept
            // without scaling.
            return val != null ? Convert.ToSingle(val) : (float?)null;
        }

        /// <summary>
        /// Set Weight field
        /// Units: Kg
        /// BitsPerSample: 32
        /// <param name="weight_"> nullable field value</param>
        ///</summary>
        public void SetWeight(float? weight_)
        {
            SetFieldValue(3, 0, weight_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Gender field
        /// Units: enum
        /// BitsPerSample: 8
        ///
        /// Comment: MALE:0 FEMALE:1
        ///</summary>
        /// <returns>Returns nullable Gender enum representing the Gender field</returns>
        public Gender? GetGender()
        {
            object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            // This is an unboxing cast: the boxed value must be Gender's exact underlying type, or
            // InvalidCastException is thrown. No check is made that the number is a named member.
            Gender? value = val != null ? (Gender)val : (Gender?)null;
            return value;
        }

        /// <summary>
        /// Set Gender field
        /// Units: enum
        /// BitsPerSample: 8
        ///
        /// Comment: MALE:0 FEMALE:1
        /// <param name="gender_"> nullable field value</param>
        ///</summary>
        public void SetGender(Gender? gender_)
        {
            SetFieldValue(4, 0, gender_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the ActivityClass field
        /// Units: enum
        /// BitsPerSample: 8
        ///
        /// Comment: ACTIVITYCLASS_LOWEST:0 CLASS_1:15 CLASS_2:28 CLASS_3:45 CLASS_4:60 CLASS_5:75 ACTIVITYCLASS_HIGHEST:100
        ///</summary>
        /// <returns>Returns nullable ActivityClass enum representing the ActivityClass field</returns>
        public ActivityClass? GetActivityClass()
        {
            object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            // The cast does not validate the value. A stored number between the listed steps, such
            // as 50, still yields an ActivityClass that has no named member.
            ActivityClass? value = val != null ? (ActivityClass)val : (ActivityClass?)null;
            return value;
        }

        /// <summary>
        /// Set ActivityClass field
        /// Units: enum
        /// BitsPerSample: 8
        ///
        /// Comment: ACTIVITYCLASS_LOWEST:0 CLASS_1:15 CLASS_2:28 CLASS_3:45 CLASS_4:60 CLASS_5:75 ACTIVITYCLASS_HIGHEST:100
        /// <param name="activityClass_"> nullable field value</param>
        ///</summary>
        public void SetActivityClass(ActivityClass? activityClass_)
        {
            // The value is stored as its enum, and a null argument reaches SetFieldValue as a null
            // reference.
            SetFieldValue(5, 0, activityClass_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the MaxHr field
        /// Units: bpm
        /// BitsPerSample: 8
        ///</summary>
        /// <returns>Returns nullable byte representing the MaxHr field</returns>
        public byte? GetMaxHr()
        {
            object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            // A byte caps the rate at 255 bpm. A stored value outside 0 to 255 makes
            // Convert.ToByte throw OverflowException.
            return val != null ? Convert.ToByte(val) : (byte?)null;
        }

        /// <summary>
        /// Set MaxHr field
        /// Units: bpm
        /// BitsPerSample: 8
        /// <param name="maxHr_"> nullable field value</param>
        ///</summary>
        public void SetMaxHr(byte? maxHr_)
        {
            SetFieldValue(6, 0, maxHr_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the FbStatus field
        /// Units: ?
        /// BitsPerSample: 8
        ///
        /// Comment: Internal state variable
        ///</summary>
        /// <returns>Returns nullable sbyte representing the FbStatus field</returns>
        public sbyte? GetFbStatus()
        {
            object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            // This is a signed byte from -128 to 127, so negative status values can be
            // represented.
            return val != null ? Convert.ToSByte(val) : (sbyte?)null;
        }

        /// <summary>
        /// Set FbStatus field
        /// Units: ?
        /// BitsPerSample: 8
        ///
        /// Comment: Internal state variable
        /// <param name="fbStatus_"> nullable field value</param>
        ///</summary>
        public void SetFbStatus(sbyte? fbStatus_)
        {
            SetFieldValue(7, 0, fbStatus_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the ResourceRecovery field
        /// Units: min
        /// BitsPerSample: 16
        ///
        /// Comment: Internal state variable
        ///</summary>
        /// <returns>Returns nullable ushort representing the ResourceRecovery field</returns>
        public ushort? GetResourceRecovery()
        {
            object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            // A ushort in minutes reaches at most 65535 min, which is 65535 / 1440, about 45.5
            // days.
            return val != null ? Convert.ToUInt16(val) : (ushort?)null;
        }

        /// <summary>
        /// Set ResourceRecovery field
        /// Units: min
        /// BitsPerSample: 16
        ///
        /// Comment: Internal state variable
        /// <param name="resourceRecovery_"> nullable field value</param>
        ///</summary>
        public void SetResourceRecovery(ushort? resourceRecovery_)
        {
            SetFieldValue(8, 0, resourceRecovery_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the MonthlyLoad field
        /// Units: ?
        /// BitsPerSample: 16
        ///
        /// Comment: Internal state variable
        ///</summary>
        /// <returns>Returns nullable ushort representing the MonthlyLoad field</returns>
        public ushort? GetMonthlyLoad()
        {
            object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            // Unsigned 16 bits, so the range is 0 to 65535 and negative loads cannot be held.
            return val != null ? Convert.ToUInt16(val) : (ushort?)null;
        }

        /// <summary>
        /// Set MonthlyLoad field
        /// Units: ?
        /// BitsPerSample: 16
        ///
        /// Comment: Internal state variable
        /// <param name="monthlyLoad_"> nullable field value</param>
        ///</summary>
        public void SetMonthlyLoad(ushort? monthlyLoad_)
        {
            SetFieldValue(9, 0, monthlyLoad_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the MinimalHr field
        /// Units: bpm
        /// BitsPerSample: 8
        ///</summary>
        /// <returns>Returns nullable byte representing the MinimalHr field</returns>
        public byte? GetMinimalHr()
        {
            object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
            // This has the same 0 to 255 byte range as MaxHr.
            return val != null ? Convert.ToByte(val) : (byte?)null;
        }

        /// <summary>
        /// Set MinimalHr field
        /// Units: bpm
        /// BitsPerSample: 8
        /// <param name="minimalHr_"> nullable field value</param>
        ///</summary>
        public void SetMinimalHr(byte? minimalHr_)
        {
            SetFieldValue(10, 0, minimalHr_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the AnaerobicThresholdBpm field
        /// Units: bpm
        /// BitsPerSample: 16
        ///</summary>
        /// <returns>Returns nullable ushort representing the AnaerobicThresholdBpm field</returns>
        public ushort? GetAnaerobicThresholdBpm()
        {
            object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
            // This field is 16 bits, while MaxHr and MinimalHr are 8. Moving a value from here
            // into those setters needs an explicit narrowing, and any value above 255 does not
            // fit.
            return val != null ? Convert.ToUInt16(val) : (ushort?)null;
        }

        /// <summary>
        /// Set AnaerobicThresholdBpm field
        /// Units: bpm
        /// BitsPerSample: 16
        /// <param name="anaerobicThresholdBpm_"> nullable field value</param>
        ///</summary>
        public void SetAnaerobicThresholdBpm(ushort? anaerobicThresholdBpm_)
        {
            SetFieldValue(11, 0, anaerobicThresholdBpm_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the AnaerobicThresholdWatts field
        /// Units: W
        /// BitsPerSample: 16
        ///</summary>
        /// <returns>Returns nullable ushort representing the AnaerobicThresholdWatts field</returns>
        public ushort? GetAnaerobicThresholdWatts()
        {
            object val = GetFieldValue(12, 0, Fit.SubfieldIndexMainField);
            // The range is 0 to 65535 W in whole watts. A fractional power would have to be
            // rounded before it is set.
            return val != null ? Convert.ToUInt16(val) : (ushort?)null;
        }

        /// <summary>
        /// Set AnaerobicThresholdWatts field
        /// Units: W
        /// BitsPerSample: 16
        /// <param name="anaerobicThresholdWatts_"> nullable field value</param>
        ///</summary>
        public void SetAnaerobicThresholdWatts(ushort? anaerobicThresholdWatts_)
        {
            SetFieldValue(12, 0, anaerobicThresholdWatts_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the AnaerobicThresholdKmh field
        /// Units: km/h
        /// BitsPerSample: 32
        ///</summary>
        /// <returns>Returns nullable float representing the AnaerobicThresholdKmh field</returns>
        public float? GetAnaerobicThresholdKmh()
        {
            object val = GetFieldValue(13, 0, Fit.SubfieldIndexMainField);
            // A float in km/h, so 12.5 km/h is stored as is, without scaling.
            return val != null ? Convert.ToSingle(val) : (float?)null;
        }

        /// <summary>
        /// Set AnaerobicThresholdKmh field
        /// Units: km/h
        /// BitsPerSample: 32
        /// <param name="anaerobicThresholdKmh_"> nullable field value</param>
        ///</summary>
        public void SetAnaerobicThresholdKmh(float? anaerobicThresholdKmh_)
        {
            SetFieldValue(13, 0, anaerobicThresholdKmh_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the MaxBodyStatus field
        /// Units: n/a
        /// BitsPerSample: 8
        ///
        /// Comment: Internal state variable
        ///</summary>
        /// <returns>Returns nullable byte representing the MaxBodyStatus field</returns>
        public byte? GetMaxBodyStatus()
        {
            object val = GetFieldValue(14, 0, Fit.SubfieldIndexMainField);
            // A byte from 0 to 255. A value outside that range makes Convert.ToByte throw
            // OverflowException.
            return val != null ? Convert.ToByte(val) : (byte?)null;
        }

        /// <summary>
        /// Set MaxBodyStatus field
        /// Units: n/a
        /// BitsPerSample: 8
        ///
        /// Comment: Internal state variable
        /// <param name="maxBodyStatus_"> nullable field value</param>
        ///</summary>
        public void SetMaxBodyStatus(byte? maxBodyStatus_)
        {
            SetFieldValue(14, 0, maxBodyStatus_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the StressBalance field
        /// Units: %
        /// BitsPerSample: 8
        ///</summary>
        /// <returns>Returns nullable byte representing the StressBalance field</returns>
        public byte? GetStressBalance()
        {
            object val = GetFieldValue(15, 0, Fit.SubfieldIndexMainField);
            // Unsigned, unlike Humidity in the metadata message, so the range is 0 to 255.
            return val != null ? Convert.ToByte(val) : (byte?)null;
        }

        /// <summary>
        /// Set StressBalance field
        /// Units: %
        /// BitsPerSample: 8
        /// <param name="stressBalance_"> nullable field value</param>
        ///</summary>
        public void SetStressBalance(byte? stressBalance_)
        {
            SetFieldValue(15, 0, stressBalance_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the DateId field
        /// Units: n/a
        /// BitsPerSample: 32
        ///
        /// Comment: YYYYMMDD
        ///</summary>
        /// <returns>Returns nullable uint representing the DateId field</returns>
        public uint? GetDateId()
        {
            object val = GetFieldValue(16, 0, Fit.SubfieldIndexMainField);
            // The date is packed in decimal as year * 10000 + month * 100 + day. Split it with v /
            // 10000, v / 100 % 100 and v % 100. The largest such value, 99991231, fits easily
            // below the uint limit of 4294967295.
            return val != null ? Convert.ToUInt32(val) : (uint?)null;
        }

        /// <summary>
        /// Set DateId field
        /// Units: n/a
        /// BitsPerSample: 32
        ///
        /// Comment: YYYYMMDD
        /// <param name="dateId_"> nullable field value</param>
        ///</summary>
        public void SetDateId(uint? dateId_)
        {
            SetFieldValue(16, 0, dateId_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the MaximalMetHeat field
        /// Units: ml/kg/min
        /// BitsPerSample: 32
        ///
        /// Comment: Measured max met in heat and altitude adjusted
        ///</summary>
        /// <returns>Returns nullable float representing the MaximalMetHeat field</returns>
        public float? GetMaximalMetHeat()
        {
            object val = GetFieldValue(17, 0, Fit.SubfieldIndexMainField);
            // This is one of four float max met fields, alongside numbers 0, 18 and 19, all in
            // ml/kg/min. Each is read separately, and none is derived from another here.
            return val != null ? Convert.ToSingle(val) : (float?)null;
        }

        /// <summary>
        /// Set MaximalMetHeat field
        /// Units: ml/kg/min
        /// BitsPerSample: 32
        ///
        /// Comment: Measured max met in heat and altitude adjusted
        /// <param name="maximalMetHeat_"> nullable field value</param>
        ///</summary>
        public void SetMaximalMetHeat(float? maximalMetHeat_)
        {
            SetFieldValue(17, 0, maximalMetHeat_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the MaximalMetHeatAlti field
        /// Units: ml/kg/min
        /// BitsPerSample: 32
        ///
        /// Comment: Measured max met  in heat and altitude adjusted
        ///</summary>
        /// <returns>Returns nullable float representing the MaximalMetHeatAlti field</returns>
        public float? GetMaximalMetHeatAlti()
        {
            object val = GetFieldValue(18, 0, Fit.SubfieldIndexMainField);
            // This field is number 18, separate from 17 above, even though both carry the same
            // descriptive comment. Read each one by its own number.
            return val != null ? Convert.ToSingle(val) : (float?)null;
        }

        /// <summary>
        /// Set MaximalMetHeatAlti field
        /// Units: ml/kg/min
        /// BitsPerSample: 32
        ///
        /// Comment: Measured max met  in heat and altitude adjusted
        /// <param name="maximalMetHeatAlti_"> nullable field value</param>
        ///</summary>
        public void SetMaximalMetHeatAlti(float? maximalMetHeatAlti_)
        {
            SetFieldValue(18, 0, maximalMetHeatAlti_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the MaximalMetUncorrected field
        /// Units: ml/kg/min
        /// BitsPerSample: 32
        ///
        /// Comment: Measured max met
        ///</summary>
        /// <returns>Returns nullable float representing the MaximalMetUncorrected field</returns>
        public float? GetMaximalMetUncorrected()
        {
            object val = GetFieldValue(19, 0, Fit.SubfieldIndexMainField);
            // This field is number 19. It shares its unit and float narrowing with MaxMet at
            // number 0.
            return val != null ? Convert.ToSingle(val) : (float?)null;
        }

        /// <summary>
        /// Set MaximalMetUncorrected field
        /// Units: ml/kg/min
        /// BitsPerSample: 32
        ///
        /// Comment: Measured max met
        /// <param name="maximalMetUncorrected_"> nullable field value</param>
        ///</summary>
        public void SetMaximalMetUncorrected(float? maximalMetUncorrected_)
        {
            SetFieldValue(19, 0, maximalMetUncorrected_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the ErrorCode field
        /// Units: n/a
        /// BitsPerSample: 16
        ///
        /// Comment: DANALYZER error code 0=noerror
        ///</summary>
        /// <returns>Returns nullable ushort representing the ErrorCode field</returns>
        public ushort? GetErrorCode()
        {
            object val = GetFieldValue(20, 0, Fit.SubfieldIndexMainField);
            // The range is 0 to 65535. Null means the field is absent, which differs from a stored
            // 0.
            return val != null ? Convert.ToUInt16(val) : (ushort?)null;
        }

        /// <summary>
        /// Set ErrorCode field
        /// Units: n/a
        /// BitsPerSample: 16
        ///
        /// Comment: DANALYZER error code 0=noerror
        /// <param name="errorCode_"> nullable field value</param>
        ///</summary>
        public void SetErrorCode(ushort? errorCode_)
        {
            SetFieldValue(20, 0, errorCode_, Fit.SubfieldIndexMainField);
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
            // Field 252 is defined in all three messages shown. Here it is read as a single byte
            // in the range 0 to 255.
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
            // Field 251 is handled like Checksum: a byte, with null when the field is absent.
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
            // Null reaches SetFieldValue as a null reference, not as a zero pad byte.
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
