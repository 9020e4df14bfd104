using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the StressLevel profile message.
    /// </summary>
    public class StressLevelMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="StressLevelMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Field numbers 0 to 4 must match the literals in the accessors below.
            /// </summary>
            public const byte StressLevelValue = 0;
            public const byte StressLevelTime = 1;
            public const byte AverageStressIntensity = 2;
            public const byte BodyBattery = 3;
            public const byte BodyBatteryStatus = 4;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition stored under this global number.
        /// </summary>
        public StressLevelMesg() : base(Profile.GetMesg(227))
        {
        }

        /// <summary>
        /// Typed view over an already decoded generic Mesg.
        /// </summary>
        public StressLevelMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the StressLevelValue field
        /// Comment: Stress Level over 24 hours rolling window.</summary>
        /// <returns>Returns nullable short representing the StressLevelValue field</returns>
        public short? GetStressLevelValue()
        {
            // StressLevelValue is a signed 16-bit value, so negative numbers can come back.
            object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToInt16 throws OverflowException when the stored value is outside the short
            // range.
            return Convert.ToInt16(val);
        }

        /// <summary>
        /// Set StressLevelValue field
        /// Comment: Stress Level over 24 hours rolling window.</summary>
        /// <param name="stressLevelValue_">Nullable field value to be set</param>
        public void SetStressLevelValue(short? stressLevelValue_)
        {
            SetFieldValue(0, 0, stressLevelValue_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the StressLevelTime field
        /// Comment: Time that instanteous stress level value is generated</summary>
        /// <returns>Returns DateTime representing the StressLevelTime field</returns>
        public DateTime GetStressLevelTime()
        {
            // The time is stored as a 32-bit unsigned count and only becomes a DateTime through
            // TimestampToDateTime.
            object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToUInt32 throws OverflowException for negative stored values.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set StressLevelTime field
        /// Comment: Time that instanteous stress level value is generated</summary>
        /// <param name="stressLevelTime_">Nullable field value to be set</param>
        public void SetStressLevelTime(DateTime stressLevelTime_)
        {
            // Stores the raw value from GetTimeStamp, not the DateTime object, so reading it back
            // goes through the same conversion.
            SetFieldValue(1, 0, stressLevelTime_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AverageStressIntensity field
        /// Comment: Average stress level of the 5 minutes before the stress level event timestamp.</summary>
        /// <returns>Returns nullable sbyte representing the AverageStressIntensity field</returns>
        public sbyte? GetAverageStressIntensity()
        {
            // This signed byte field can return values from -128 to 127.
            object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToSByte throws OverflowException for values outside -128..127.
            return Convert.ToSByte(val);
        }

        /// <summary>
        /// Set AverageStressIntensity field
        /// Comment: Average stress level of the 5 minutes before the stress level event timestamp.</summary>
        /// <param name="averageStressIntensity_">Nullable field value to be set</param>
        public void SetAverageStressIntensity(sbyte? averageStressIntensity_)
        {
            SetFieldValue(2, 0, averageStressIntensity_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the BodyBattery field
        /// Comment: Amount of Body Battery charged/drained from the beginning of the Body Battery window</summary>
        /// <returns>Returns nullable sbyte representing the BodyBattery field</returns>
        public sbyte? GetBodyBattery()
        {
            // BodyBattery is signed, so a negative value is allowed by the type. The file comment
            // calls it an amount charged or drained.
            object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToSByte(val);
        }

        /// <summary>
        /// Set BodyBattery field
        /// Comment: Amount of Body Battery charged/drained from the beginning of the Body Battery window</summary>
        /// <param name="bodyBattery_">Nullable field value to be set</param>
        public void SetBodyBattery(sbyte? bodyBattery_)
        {
            // Accepts any sbyte. The value is not checked against a range here.
            SetFieldValue(3, 0, bodyBattery_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the BodyBatteryStatus field
        /// Values: charged = 0,ceasing_to_charge = 1,ceasing_to_drain = 2,drained = 3,repurposing =4</summary>
        /// <returns>Returns nullable sbyte representing the BodyBatteryStatus field</returns>
        public sbyte? GetBodyBatteryStatus()
        {
            // Status is handled as a raw sbyte, not an enum. Codes 0 to 4 come from the doc
            // comment and are not checked.
            object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToSByte(val);
        }

        /// <summary>
        /// Set BodyBatteryStatus field
        /// Values: charged = 0,ceasing_to_charge = 1,ceasing_to_drain = 2,drained = 3,repurposing =4</summary>
        /// <param name="bodyBatteryStatus_">Nullable field value to be set</param>
        public void SetBodyBatteryStatus(sbyte? bodyBatteryStatus_)
        {
            // Any sbyte is stored as given, including codes not listed in the comment.
            SetFieldValue(4, 0, bodyBatteryStatus_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field</summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            // Field 252, shared Checksum number.
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Pad field</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Pad field</summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            // Field 251, shared Pad number.
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
