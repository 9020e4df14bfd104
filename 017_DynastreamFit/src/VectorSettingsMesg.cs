using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the VectorSettings profile message.
    /// </summary>
    public class VectorSettingsMesg : Mesg
    {
        /// <summary>
        /// VectorSettingsMesg default constructor
        /// </summary>
        public VectorSettingsMesg() : base(Profile.GetMesg(230))
        {
        }

        /// <summary>
        /// VectorSettingsMesg copy constructor
        /// </summary>
        /// <param name="mesg">VectorSettingsMesg to be copied</param>
        public VectorSettingsMesg(Mesg mesg) : base(mesg)
        {
        }

        #region Methods
        
        /// <summary>
        /// Retrieves the LeftAntId field
        /// Units: ucid
        /// </summary>
        /// <returns>Returns nullable uint representing the LeftAntId field</returns>
        public uint? GetLeftAntId()
        {
            // A null value means field 0 is absent from this message, and the getter returns null
            // rather than 0. Every getter in this class follows this pattern with its own field
            // number.
            object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToUInt32 accepts any IConvertible numeric type. It throws
                // OverflowException for a negative or too large value.
                return Convert.ToUInt32(val);
            }
        }


        /// <summary>
        /// Set LeftAntId field
        /// Units: ucid
        /// </summary>
        /// <param name="left_ant_id_">Nullable field value to be set</param>
        public void SetLeftAntId(uint? leftAntId_)
        {
            // The field number 0 must match FieldDefNum.LeftAntId. Index 0 is used because this
            // field holds a single value.
            SetFieldValue(0, 0, leftAntId_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the RightAntId field
        /// Units: ucid
        /// </summary>
        /// <returns>Returns nullable uint representing the RightAntId field</returns>
        public uint? GetRightAntId()
        {
            object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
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
        /// Set RightAntId field
        /// Units: ucid
        /// </summary>
        /// <param name="right_ant_id_">Nullable field value to be set</param>
        public void SetRightAntId(uint? rightAntId_)
        {
            SetFieldValue(1, 0, rightAntId_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the LeftScaleFactor field
        /// Units: percent
        /// Comment: Force calibration factors are set by the device and used to adjust the left/right power split.
        /// </summary>
        /// <returns>Returns nullable float representing the LeftScaleFactor field</returns>
        public float? GetLeftScaleFactor()
        {
            object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToSingle narrows a stored double, so precision beyond float is lost on
                // read.
                return Convert.ToSingle(val);
            }
        }


        /// <summary>
        /// Set LeftScaleFactor field
        /// Units: percent
        /// Comment: Force calibration factors are set by the device and used to adjust the left/right power split.
        /// </summary>
        /// <param name="left_scale_factor_">Nullable field value to be set</param>
        public void SetLeftScaleFactor(float? leftScaleFactor_)
        {
            SetFieldValue(2, 0, leftScaleFactor_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the RightScaleFactor field
        /// Units: percent
        /// Comment: Force calibration factors are set by the device and used to adjust the left/right power split.
        /// </summary>
        /// <returns>Returns nullable float representing the RightScaleFactor field</returns>
        public float? GetRightScaleFactor()
        {
            object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToSingle(val);
            }
        }


        /// <summary>
        /// Set RightScaleFactor field
        /// Units: percent
        /// Comment: Force calibration factors are set by the device and used to adjust the left/right power split.
        /// </summary>
        /// <param name="right_scale_factor_">Nullable field value to be set</param>
        public void SetRightScaleFactor(float? rightScaleFactor_)
        {
            SetFieldValue(3, 0, rightScaleFactor_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the PowerPhaseThreshold field
        /// Units: percent
        /// Min: 50
        /// Max: 80
        /// Comment: To measure power phases, power must be above this threshold percent of the calibrated offset. Some crank-based power meters may require this to be increased slightly to prevent phase measurements during the pedals non-power stroke.
        /// </summary>
        /// <returns>Returns nullable byte representing the PowerPhaseThreshold field</returns>
        public byte? GetPowerPhaseThreshold()
        {
            object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToByte throws OverflowException for a stored number above 255 or below
                // 0, and it rounds a fractional one. Neither this getter nor the setter checks the
                // 50 to 80 range in the summary.
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set PowerPhaseThreshold field
        /// Units: percent
        /// Min: 50
        /// Max: 80
        /// Comment: To measure power phases, power must be above this threshold percent of the calibrated offset. Some crank-based power meters may require this to be increased slightly to prevent phase measurements during the pedals non-power stroke.
        /// </summary>
        /// <param name="power_phase_threshold_">Nullable field value to be set</param>
        public void SetPowerPhaseThreshold(byte? powerPhaseThreshold_)
        {
            // The value goes to SetFieldValue unchanged. Nothing here holds it to the 50 to 80
            // percent range.
            SetFieldValue(4, 0, powerPhaseThreshold_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the RiderPositionThresholdTime field
        /// Units: second
        /// Min: 1
        /// Max: 25
        /// Comment: To determine rider position, an activity must exceed the threshold consistently for this configured threshold time. This will also be used in recording rider position summary information.
        /// </summary>
        /// <returns>Returns nullable byte representing the RiderPositionThresholdTime field</returns>
        public byte? GetRiderPositionThresholdTime()
        {
            object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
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
        /// Set RiderPositionThresholdTime field
        /// Units: second
        /// Min: 1
        /// Max: 25
        /// Comment: To determine rider position, an activity must exceed the threshold consistently for this configured threshold time. This will also be used in recording rider position summary information.
        /// </summary>
        /// <param name="rider_position_threshold_time_">Nullable field value to be set</param>
        public void SetRiderPositionThresholdTime(byte? riderPositionThresholdTime_)
        {
            // Likewise, no check keeps the time within 1 to 25 seconds before it is stored.
            SetFieldValue(5, 0, riderPositionThresholdTime_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Cranklength field
        /// Units: m
        /// </summary>
        /// <returns>Returns nullable float representing the Cranklength field</returns>
        public float? GetCranklength()
        {
            object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToSingle(val);
            }
        }


        /// <summary>
        /// Set Cranklength field
        /// Units: m
        /// </summary>
        /// <param name="cranklength_">Nullable field value to be set</param>
        public void SetCranklength(float? cranklength_)
        {
            SetFieldValue(6, 0, cranklength_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Logging field
        /// Field is of type Bool.ToFIT()
        /// </summary>
        /// <returns>Returns nullable byte representing the Logging field</returns>
        public byte? GetLogging()
        {
            object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Logging is read as a raw byte through Convert, although the summary gives its
                // type as Bool. It is not unboxed to Bool like the Enabled fields below.
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set Logging field
        /// Field is of type Bool.ToFIT()
        /// </summary>
        /// <param name="logging_">Nullable field value to be set</param>
        public void SetLogging(byte? logging_)
        {
            SetFieldValue(7, 0, logging_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the LoggingConfig field
        /// Field is of type Bool.ToFIT()
        /// </summary>
        /// <returns>Returns nullable byte representing the LoggingConfig field</returns>
        public byte? GetLoggingConfig(int index)
        {
            // LoggingConfig is an array field, so index picks one element. Every single-valued
            // field uses 0 in this position. GetNumLoggingConfig gives how many elements are
            // present.
            object val = GetFieldValue(8, index, Fit.SubfieldIndexMainField);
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
        /// Set LoggingConfig field<para/>
        /// Accepts an Array of values<param name="logging_config_">Nullable field value to be set</param>
        /// Field is of type Bool.ToFIT()
        /// </summary>
        public void SetLoggingConfig(int index, byte? loggingConfig_)
        {
            SetFieldValue(8, index, loggingConfig_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Number of values currently held in field 8, the array read and written through
        /// GetLoggingConfig and SetLoggingConfig.
        /// </summary>
        public int GetNumLoggingConfig()
        {
            return GetNumFieldValues(8, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the TePsEnabled field
        /// </summary>
        /// <returns>Returns nullable Bool representing the TePsEnabled field</returns>
        public Bool? GetTePsEnabled()
        {
            object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // This cast unboxes the stored object instead of converting it, as the numeric
                // getters do. The value must already be held as something the runtime unboxes to
                // Bool. Any other boxed type throws InvalidCastException rather than being
                // narrowed.
                return (Bool?)(val);
            }
        }


        /// <summary>
        /// Set TePsEnabled field
        /// </summary>
        /// <param name="te_ps_enabled_">Nullable field value to be set</param>
        public void SetTePsEnabled(Bool? tePsEnabled_)
        {
            SetFieldValue(9, 0, tePsEnabled_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the CyclingDynamicsEnabled field
        /// </summary>
        /// <returns>Returns nullable Bool representing the CyclingDynamicsEnabled field</returns>
        public Bool? GetCyclingDynamicsEnabled()
        {
            object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Bool?)(val);
            }
        }


        /// <summary>
        /// Set CyclingDynamicsEnabled field
        /// </summary>
        /// <param name="cycling_dynamics_enabled_">Nullable field value to be set</param>
        public void SetCyclingDynamicsEnabled(Bool? cyclingDynamicsEnabled_)
        {
            SetFieldValue(10, 0, cyclingDynamicsEnabled_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AutoZeroOffsetEnabled field
        /// </summary>
        /// <returns>Returns nullable Bool representing the AutoZeroOffsetEnabled field</returns>
        public Bool? GetAutoZeroOffsetEnabled()
        {
            object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Bool?)(val);
            }
        }


        /// <summary>
        /// Set AutoZeroOffsetEnabled field
        /// </summary>
        /// <param name="auto_zero_offset_enabled_">Nullable field value to be set</param>
        public void SetAutoZeroOffsetEnabled(Bool? autoZeroOffsetEnabled_)
        {
            SetFieldValue(11, 0, autoZeroOffsetEnabled_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the BleCyclingPowerEnabled field
        /// </summary>
        /// <returns>Returns nullable Bool representing the BleCyclingPowerEnabled field</returns>
        public Bool? GetBleCyclingPowerEnabled()
        {
            object val = GetFieldValue(12, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Bool?)(val);
            }
        }


        /// <summary>
        /// Set BleCyclingPowerEnabled field
        /// </summary>
        /// <param name="ble_cycling_power_enabled_">Nullable field value to be set</param>
        public void SetBleCyclingPowerEnabled(Bool? bleCyclingPowerEnabled_)
        {
            SetFieldValue(12, 0, bleCyclingPowerEnabled_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Checksum field
        /// </summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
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
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Pad field
        /// </summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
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
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods

        /// <summary>
        /// These constants match the first argument of each GetFieldValue and SetFieldValue call
        /// above, so change both together. Checksum and Pad use 252 and 251, outside the run 0 to
        /// 12 used by the settings fields.
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte LeftAntId = 0;
            public const byte RightAntId = 1;
            public const byte LeftScaleFactor = 2;
            public const byte RightScaleFactor = 3;
            public const byte PowerPhaseThreshold = 4;
            public const byte RiderPositionThresholdTime = 5;
            public const byte Cranklength = 6;
            public const byte Logging = 7;
            public const byte LoggingConfig = 8;
            public const byte TePsEnabled = 9;
            public const byte CyclingDynamicsEnabled = 10;
            public const byte AutoZeroOffsetEnabled = 11;
            public const byte BleCyclingPowerEnabled = 12;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            /// <summary>
            /// Sentinel taken from Fit.FieldNumInvalid. It is not a field of this message.
            /// </summary>
            public const byte Invalid = Fit.FieldNumInvalid;
        }
    } // Class
} // namespace
