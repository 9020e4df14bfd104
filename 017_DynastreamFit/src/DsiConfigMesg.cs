using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the DsiConfig profile message.
    /// </summary>
    public class DsiConfigMesg : Mesg
    {
        #region Fields
        /// <summary>
        /// Field definition numbers of the DsiConfig message
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Field numbers are also written as literals in every getter and setter below, so a
            /// change here has to be repeated in the matching methods or reads and writes will
            /// address different fields.
            /// </summary>
            public const byte Version = 0;
            /// <summary>
            /// Data5, Data6 and Data15 have no units or comment; their accessors take an index, so
            /// each may hold several values.
            /// </summary>
            public const byte Data5 = 5;
            public const byte Data6 = 6;
            public const byte Data15 = 15;
            /// <summary>
            /// Numbers 101 to 136 form one contiguous block of calibration and configuration
            /// fields; 0, 5, 6 and 15 sit apart from it.
            /// </summary>
            public const byte ControlBits = 101;
            public const byte HardwareMajorVersion = 102;
            public const byte HardwareMinorVersion = 103;
            public const byte SerialNumber = 104;
            public const byte AccelOffset = 105;
            public const byte AccelSens = 106;
            public const byte AccelTempSlope = 107;
            public const byte AccelVariance = 108;
            public const byte AccelDelta = 109;
            public const byte CalTemperature = 110;
            public const byte SpeedSlopeAdjust = 111;
            public const byte SpeedOffsetAdjust = 112;
            public const byte DcoCal = 113;
            public const byte Bc1Cal = 114;
            public const byte FuseKey = 115;
            public const byte ConfigCrc = 116;
            public const byte SerialNumberCrc = 117;
            public const byte MfgTestBits = 118;
            public const byte TempCalTemperature = 119;
            public const byte TemperatureVariance = 120;
            public const byte TemperatureDelta = 121;
            public const byte AccelOffsetShift = 122;
            public const byte TemperatureOffset = 123;
            public const byte TempCalMaxTemperature = 124;
            public const byte TempCalMinTemperature = 125;
            public const byte TempCalLowTime = 126;
            public const byte TempCalRiseTime = 127;
            public const byte TempCalHighTime = 128;
            public const byte TempCalTotalTime = 129;
            public const byte AccelCfg = 130;
            public const byte AccelCfgVersion = 131;
            public const byte AccelSensShiftBits = 132;
            public const byte AccelOffsetShiftBits = 133;
            public const byte AccelVarianceShiftBits = 134;
            public const byte TemperatureShiftBits = 135;
            public const byte TemperatureVarianceShiftBits = 136;
            /// <summary>
            /// Checksum and Pad use the same numbers, 252 and 251, in EndOfFileMesg, so code that
            /// matches on these constants cannot tell the two message types apart by field number
            /// alone.
            /// </summary>
            public const byte Checksum = 252;
            public const byte Pad = 251;
            /// <summary>
            /// 255 is not used by any accessor here, so Invalid never collides with a real field of
            /// this message.
            /// </summary>
            public const byte Invalid = 255;
        }
        #endregion

        /// <summary>
        /// DsiConfigMesg default constructor
        /// </summary>
        public DsiConfigMesg() : base(Profile.GetMesg(40))
        {
        }

        /// <summary>
        /// DsiConfigMesg copy constructor
        /// </summary>
        /// <param name="mesg">DsiConfigMesg to be copied</param>
        public DsiConfigMesg(Mesg mesg) : base(mesg)
        {
        }

        #region Methods
        ///<summary>
        /// Retrieves the Version field
        /// Units: version
        /// Comment: Configuration data structure version
        /// </summary>
        /// <returns>Retrieves the Version field</returns>
        public ushort? GetVersion()
        {
            // Index 0 reads the first and only value of a single-valued field.
            // SubfieldIndexMainField reads the field under its own definition rather than any
            // alternative subfield interpretation.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // A null from the lookup means the field is not present in this message. It is passed
            // on as a null result rather than a zero, so callers can tell "unset" from a stored 0.
            if(val == null)
                return null;
            // Convert.ToUInt16 throws OverflowException if the stored value is negative or above
            // 65535, and it does not clamp. A value read under a mismatched type therefore fails
            // here instead of wrapping.
            return Convert.ToUInt16(val);
        }
        
        /// <summary>
        /// Set Version field
        /// Units: version
        /// Comment: Configuration data structure version
        /// </summary>
        /// <param name="version_">Nullable field value to be set</param>
        public void SetVersion(ushort? version_)
        {
            // The same field number and index 0 as GetVersion, so a value set here is read back by
            // that getter. A null argument is passed through unchanged to SetFieldValue.
            SetFieldValue(0, 0, version_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of Data5 values
        /// </summary>
        /// <returns>Returns number of Data5 values</returns>
        public int GetNumData5()
        {
            // Returns how many values field 5 holds. Valid indexes for GetData5 and SetData5 run
            // from 0 to this count minus one; an absent field gives no usable index.
            return GetNumFieldValues(5, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Data5 field
        /// </summary>
        /// <returns>Returns byte representing the Data5 field</returns>
        public byte? GetData5(int index)
        {
            // The caller's index selects one element of the array field; no range check is made in
            // this method.
            Object val = GetFieldValue(5, index, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            // Convert.ToByte throws OverflowException for anything outside 0 to 255, so each
            // element must fit in one unsigned byte.
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set Data5 field
        /// </summary>
        /// <param name="data5_"> field value to be set</param>
        public void SetData5(int index, byte? data5_)
        {
            // The index picks which element is written. This method applies no bound to it and
            // passes it straight to SetFieldValue.
            SetFieldValue(5, index, data5_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of Data6 values
        /// </summary>
        /// <returns>Returns number of Data6 values</returns>
        public int GetNumData6()
        {
            // Count of Data6 values; use it as the exclusive upper bound when iterating with
            // GetData6.
            return GetNumFieldValues(6, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Data6 field
        /// </summary>
        /// <returns>Returns byte representing the Data6 field</returns>
        public byte? GetData6(int index)
        {
            // Reads one element of the Data6 array by position; a null result marks that element
            // as absent.
            Object val = GetFieldValue(6, index, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set Data6 field
        /// </summary>
        /// <param name="data6_"> field value to be set</param>
        public void SetData6(int index, byte? data6_)
        {
            // Writes one Data6 element at the given position, unchecked here.
            SetFieldValue(6, index, data6_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of Data15 values
        /// </summary>
        /// <returns>Returns number of Data15 values</returns>
        public int GetNumData15()
        {
            // Count of Data15 values; use it as the exclusive upper bound when iterating with
            // GetData15.
            return GetNumFieldValues(15, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Data15 field
        /// </summary>
        /// <returns>Returns byte representing the Data15 field</returns>
        public byte? GetData15(int index)
        {
            // Reads one element of the Data15 array by position; a null result marks that element
            // as absent.
            Object val = GetFieldValue(15, index, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set Data15 field
        /// </summary>
        /// <param name="data15_"> field value to be set</param>
        public void SetData15(int index, byte? data15_)
        {
            SetFieldValue(15, index, data15_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the ControlBits field
        /// Units: bits
        /// Comment: Control logic bits that are used to turn on diferent features of the algorithm or product.  Such
        /// as debug printing, demo mode, odometer algorithms, GPS triggers, etc
        /// </summary>
        /// <returns>Retrieves the ControlBits field</returns>
        public ushort? GetControlBits()
        {
            // ControlBits is a single 16-bit value treated as a set of flags. The getter returns
            // the raw bits and interprets none of them.
            Object val = GetFieldValue(101, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToUInt16(val);
        }
        
        /// <summary>
        /// Set ControlBits field
        /// Units: bits
        /// Comment: Control logic bits that are used to turn on diferent features of the algorithm or product.  Such
        /// as debug printing, demo mode, odometer algorithms, GPS triggers, etc
        /// </summary>
        /// <param name="controlBits_">Nullable field value to be set</param>
        public void SetControlBits(ushort? controlBits_)
        {
            // The whole 16-bit word is replaced, so changing one flag means reading the value,
            // changing the bit, and writing the full value back.
            SetFieldValue(101, 0, controlBits_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the HardwareMajorVersion field
        /// Units: pcb revision
        /// Comment: Hardware verison
        /// </summary>
        /// <returns>Retrieves the HardwareMajorVersion field</returns>
        public byte? GetHardwareMajorVersion()
        {
            // The hardware major and minor versions are separate one-byte fields, 102 and 103. A
            // complete revision needs both reads, and either one may be null on its own.
            Object val = GetFieldValue(102, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set HardwareMajorVersion field
        /// Units: pcb revision
        /// Comment: Hardware verison
        /// </summary>
        /// <param name="hardwareMajorVersion_">Nullable field value to be set</param>
        public void SetHardwareMajorVersion(byte? hardwareMajorVersion_)
        {
            SetFieldValue(102, 0, hardwareMajorVersion_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the HardwareMinorVersion field
        /// Units: revision
        /// Comment: modification level or dash number
        /// </summary>
        /// <returns>Retrieves the HardwareMinorVersion field</returns>
        public byte? GetHardwareMinorVersion()
        {
            Object val = GetFieldValue(103, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set HardwareMinorVersion field
        /// Units: revision
        /// Comment: modification level or dash number
        /// </summary>
        /// <param name="hardwareMinorVersion_">Nullable field value to be set</param>
        public void SetHardwareMinorVersion(byte? hardwareMinorVersion_)
        {
            SetFieldValue(103, 0, hardwareMinorVersion_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the SerialNumber field
        /// Comment: Dynastream unit serial number
        /// </summary>
        /// <returns>Retrieves the SerialNumber field</returns>
        public uint? GetSerialNumber()
        {
            // The serial number is an unsigned 32-bit value. Convert.ToUInt32 rejects negative
            // stored values with OverflowException.
            Object val = GetFieldValue(104, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToUInt32(val);
        }
        
        /// <summary>
        /// Set SerialNumber field
        /// Comment: Dynastream unit serial number
        /// </summary>
        /// <param name="serialNumber_">Nullable field value to be set</param>
        public void SetSerialNumber(uint? serialNumber_)
        {
            // SerialNumberCrc, field 117, is stored separately and is not recomputed here, so
            // changing the serial number leaves that CRC as it was.
            SetFieldValue(104, 0, serialNumber_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of AccelOffset values
        /// Units: counts
        /// Comment: 3D accelerometer offths in +/- axis order, x,y then z
        /// </summary>
        /// <returns>Returns number of AccelOffset values</returns>
        public int GetNumAccelOffset()
        {
            // AccelOffset is an array ordered by axis as the comment describes, so element
            // positions are significant. The count tells how many axis entries are present.
            return GetNumFieldValues(105, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AccelOffset field
        /// Units: counts
        /// Comment: 3D accelerometer offths in +/- axis order, x,y then z
        /// </summary>
        /// <returns>Returns int representing the AccelOffset field</returns>
        public int? GetAccelOffset(int index)
        {
            // Elements are 32-bit signed; Convert.ToInt32 keeps negative offsets and throws only
            // if the stored value exceeds the int range.
            Object val = GetFieldValue(105, index, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToInt32(val);
        }
        
        /// <summary>
        /// Set AccelOffset field
        /// Units: counts
        /// Comment: 3D accelerometer offths in +/- axis order, x,y then z
        /// </summary>
        /// <param name="accelOffset_"> field value to be set</param>
        public void SetAccelOffset(int index, int? accelOffset_)
        {
            // Writes one axis slot. The position must follow the axis order given in the comment,
            // or the offsets are applied to the wrong axis.
            SetFieldValue(105, index, accelOffset_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of AccelSens values
        /// Comment: 3D accelerometer sensitivity in +/- axis order, x,y then z
        /// </summary>
        /// <returns>Returns number of AccelSens values</returns>
        public int GetNumAccelSens()
        {
            // Count of AccelSens entries; the per-axis order matches AccelOffset.
            return GetNumFieldValues(106, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AccelSens field
        /// Comment: 3D accelerometer sensitivity in +/- axis order, x,y then z
        /// </summary>
        /// <returns>Returns int representing the AccelSens field</returns>
        public int? GetAccelSens(int index)
        {
            // Reads one signed 32-bit sensitivity element by position.
            Object val = GetFieldValue(106, index, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToInt32(val);
        }
        
        /// <summary>
        /// Set AccelSens field
        /// Comment: 3D accelerometer sensitivity in +/- axis order, x,y then z
        /// </summary>
        /// <param name="accelSens_"> field value to be set</param>
        public void SetAccelSens(int index, int? accelSens_)
        {
            SetFieldValue(106, index, accelSens_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of AccelTempSlope values
        /// Units: counts / deg * 100
        /// Comment: 3D accelerometer iner temperature coeficient in +/- axis order, xx,yy then zz
        /// </summary>
        /// <returns>Returns number of AccelTempSlope values</returns>
        public int GetNumAccelTempSlope()
        {
            // Count of AccelTempSlope entries. The unit is counts per degree times 100, so a
            // stored 250 means 2.5 counts per degree.
            return GetNumFieldValues(107, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AccelTempSlope field
        /// Units: counts / deg * 100
        /// Comment: 3D accelerometer iner temperature coeficient in +/- axis order, xx,yy then zz
        /// </summary>
        /// <returns>Returns short representing the AccelTempSlope field</returns>
        public short? GetAccelTempSlope(int index)
        {
            // Convert.ToInt16 keeps signed slopes within -32768 to 32767 and throws
            // OverflowException outside that range.
            Object val = GetFieldValue(107, index, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToInt16(val);
        }
        
        /// <summary>
        /// Set AccelTempSlope field
        /// Units: counts / deg * 100
        /// Comment: 3D accelerometer iner temperature coeficient in +/- axis order, xx,yy then zz
        /// </summary>
        /// <param name="accelTempSlope_"> field value to be set</param>
        public void SetAccelTempSlope(int index, short? accelTempSlope_)
        {
            // Store the slope already multiplied by 100; a slope of -1.2 counts per degree is
            // written as -120.
            SetFieldValue(107, index, accelTempSlope_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of AccelVariance values
        /// Comment: Scaled standard deviation of the 3D accelerometer for each axle
        /// </summary>
        /// <returns>Returns number of AccelVariance values</returns>
        public int GetNumAccelVariance()
        {
            // Count of AccelVariance entries, one per axle as the comment says.
            return GetNumFieldValues(108, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AccelVariance field
        /// Comment: Scaled standard deviation of the 3D accelerometer for each axle
        /// </summary>
        /// <returns>Returns byte representing the AccelVariance field</returns>
        public byte? GetAccelVariance(int index)
        {
            // Each variance element is an unsigned byte. It is scaled, and AccelVarianceShiftBits,
            // field 134, gives the shift used for that scaling.
            Object val = GetFieldValue(108, index, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set AccelVariance field
        /// Comment: Scaled standard deviation of the 3D accelerometer for each axle
        /// </summary>
        /// <param name="accelVariance_"> field value to be set</param>
        public void SetAccelVariance(int index, byte? accelVariance_)
        {
            SetFieldValue(108, index, accelVariance_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of AccelDelta values
        /// Comment: Scaled delta in standard deviation of the 3D accelerometer for each axle
        /// </summary>
        /// <returns>Returns number of AccelDelta values</returns>
        public int GetNumAccelDelta()
        {
            // Count of AccelDelta entries; it shares its scaling shift with AccelVariance, field
            // 134.
            return GetNumFieldValues(109, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AccelDelta field
        /// Comment: Scaled delta in standard deviation of the 3D accelerometer for each axle
        /// </summary>
        /// <returns>Returns byte representing the AccelDelta field</returns>
        public byte? GetAccelDelta(int index)
        {
            // Reads one unsigned-byte delta element. Convert.ToByte throws if the stored value is
            // outside 0 to 255.
            Object val = GetFieldValue(109, index, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set AccelDelta field
        /// Comment: Scaled delta in standard deviation of the 3D accelerometer for each axle
        /// </summary>
        /// <param name="accelDelta_"> field value to be set</param>
        public void SetAccelDelta(int index, byte? accelDelta_)
        {
            SetFieldValue(109, index, accelDelta_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the CalTemperature field
        /// Units: deg C
        /// Comment: Calibration Temperture.  this is the temperture at which the tempature sensetivity and
        /// shift analysis was done on the accelerometer
        /// </summary>
        /// <returns>Retrieves the CalTemperature field</returns>
        public short? GetCalTemperature()
        {
            // A signed 16-bit value in degrees C, so sub-zero calibration temperatures are kept.
            Object val = GetFieldValue(110, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToInt16(val);
        }
        
        /// <summary>
        /// Set CalTemperature field
        /// Units: deg C
        /// Comment: Calibration Temperture.  this is the temperture at which the tempature sensetivity and
        /// shift analysis was done on the accelerometer
        /// </summary>
        /// <param name="calTemperature_">Nullable field value to be set</param>
        public void SetCalTemperature(short? calTemperature_)
        {
            SetFieldValue(110, 0, calTemperature_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of SpeedSlopeAdjust values
        /// Comment: Adjustment to speed cal formula slope
        /// </summary>
        /// <returns>Returns number of SpeedSlopeAdjust values</returns>
        public int GetNumSpeedSlopeAdjust()
        {
            // SpeedSlopeAdjust is an array of floats; the count gives how many adjustment values
            // are present.
            return GetNumFieldValues(111, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the SpeedSlopeAdjust field
        /// Comment: Adjustment to speed cal formula slope
        /// </summary>
        /// <returns>Returns float representing the SpeedSlopeAdjust field</returns>
        public float? GetSpeedSlopeAdjust(int index)
        {
            // Convert.ToSingle accepts any numeric stored value, so this read does not throw for
            // range; a double narrows to float precision.
            Object val = GetFieldValue(111, index, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToSingle(val);
        }
        
        /// <summary>
        /// Set SpeedSlopeAdjust field
        /// Comment: Adjustment to speed cal formula slope
        /// </summary>
        /// <param name="speedSlopeAdjust_"> field value to be set</param>
        public void SetSpeedSlopeAdjust(int index, float? speedSlopeAdjust_)
        {
            SetFieldValue(111, index, speedSlopeAdjust_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of SpeedOffsetAdjust values
        /// Comment: Adjustment to speed cal formula offset
        /// </summary>
        /// <returns>Returns number of SpeedOffsetAdjust values</returns>
        public int GetNumSpeedOffsetAdjust()
        {
            // SpeedOffsetAdjust is an array of floats, paired with SpeedSlopeAdjust as the slope
            // and offset terms.
            return GetNumFieldValues(112, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the SpeedOffsetAdjust field
        /// Comment: Adjustment to speed cal formula offset
        /// </summary>
        /// <returns>Returns float representing the SpeedOffsetAdjust field</returns>
        public float? GetSpeedOffsetAdjust(int index)
        {
            // Reads one float offset element by position; a null result marks it as absent.
            Object val = GetFieldValue(112, index, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToSingle(val);
        }
        
        /// <summary>
        /// Set SpeedOffsetAdjust field
        /// Comment: Adjustment to speed cal formula offset
        /// </summary>
        /// <param name="speedOffsetAdjust_"> field value to be set</param>
        public void SetSpeedOffsetAdjust(int index, float? speedOffsetAdjust_)
        {
            SetFieldValue(112, index, speedOffsetAdjust_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the DcoCal field
        /// Units: DCO Ticks
        /// Comment: Actual measured ticks of the DCO, subtracted from 14000 base.  Resulting Value is stored.  if this would
        /// be a negative number, it is incidcated using a bit in the lowbyte of the rtc_config_ctrl register
        /// </summary>
        /// <returns>Retrieves the DcoCal field</returns>
        public byte? GetDcoCal()
        {
            // The stored byte is measured ticks minus the 14000 base. For example, 14037 measured
            // ticks are stored as 37. The sign is not in this field but in a register bit named in
            // the comment.
            Object val = GetFieldValue(113, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set DcoCal field
        /// Units: DCO Ticks
        /// Comment: Actual measured ticks of the DCO, subtracted from 14000 base.  Resulting Value is stored.  if this would
        /// be a negative number, it is incidcated using a bit in the lowbyte of the rtc_config_ctrl register
        /// </summary>
        /// <param name="dcoCal_">Nullable field value to be set</param>
        public void SetDcoCal(byte? dcoCal_)
        {
            // Store only the magnitude of the difference from 14000. A negative difference cannot
            // be written here, because the type is an unsigned byte.
            SetFieldValue(113, 0, dcoCal_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Bc1Cal field
        /// Units: RC Ticks
        /// Comment: Actual measured ticks of the BC1, subtracted from 220 base.  Resulting Value is stored.  if this would
        /// be a negative number, it is incidcated using a bit in the lowbyte of the rtc_config_ctrl register
        /// </summary>
        /// <returns>Retrieves the Bc1Cal field</returns>
        public byte? GetBc1Cal()
        {
            // The stored byte is measured ticks minus the 220 base. For example, 231 ticks are
            // stored as 11. A negative result is flagged elsewhere, as with DcoCal.
            Object val = GetFieldValue(114, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set Bc1Cal field
        /// Units: RC Ticks
        /// Comment: Actual measured ticks of the BC1, subtracted from 220 base.  Resulting Value is stored.  if this would
        /// be a negative number, it is incidcated using a bit in the lowbyte of the rtc_config_ctrl register
        /// </summary>
        /// <param name="bc1Cal_">Nullable field value to be set</param>
        public void SetBc1Cal(byte? bc1Cal_)
        {
            // Store only the magnitude of the difference from 220 in this byte.
            SetFieldValue(114, 0, bc1Cal_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the FuseKey field
        /// Units: 1/16 microTesla
        /// Comment: Earth magnetic field north strength.  Typically somewhere between 120 and 220.
        /// </summary>
        /// <returns>Retrieves the FuseKey field</returns>
        public byte? GetFuseKey()
        {
            // Units are 1/16 microtesla, so the typical stored range of 120 to 220 corresponds to
            // 7.5 to 13.75 microtesla.
            Object val = GetFieldValue(115, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set FuseKey field
        /// Units: 1/16 microTesla
        /// Comment: Earth magnetic field north strength.  Typically somewhere between 120 and 220.
        /// </summary>
        /// <param name="fuseKey_">Nullable field value to be set</param>
        public void SetFuseKey(byte? fuseKey_)
        {
            SetFieldValue(115, 0, fuseKey_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the ConfigCrc field
        /// Units: crc
        /// Comment: CRC of the cal data configuration for all but the accelerometer config
        /// </summary>
        /// <returns>Retrieves the ConfigCrc field</returns>
        public ushort? GetConfigCrc()
        {
            // The CRC covers the configuration apart from the accelerometer configuration. Edits
            // to other calibration fields leave this stored value unchanged, because it is not
            // recalculated here.
            Object val = GetFieldValue(116, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToUInt16(val);
        }
        
        /// <summary>
        /// Set ConfigCrc field
        /// Units: crc
        /// Comment: CRC of the cal data configuration for all but the accelerometer config
        /// </summary>
        /// <param name="configCrc_">Nullable field value to be set</param>
        public void SetConfigCrc(ushort? configCrc_)
        {
            SetFieldValue(116, 0, configCrc_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the SerialNumberCrc field
        /// Units: crc
        /// Comment: CRC of the serial number, stored independantly to the rest of the config.
        /// </summary>
        /// <returns>Retrieves the SerialNumberCrc field</returns>
        public ushort? GetSerialNumberCrc()
        {
            // This CRC applies only to the serial number, field 104, kept apart from ConfigCrc.
            Object val = GetFieldValue(117, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToUInt16(val);
        }
        
        /// <summary>
        /// Set SerialNumberCrc field
        /// Units: crc
        /// Comment: CRC of the serial number, stored independantly to the rest of the config.
        /// </summary>
        /// <param name="serialNumberCrc_">Nullable field value to be set</param>
        public void SetSerialNumberCrc(ushort? serialNumberCrc_)
        {
            SetFieldValue(117, 0, serialNumberCrc_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the MfgTestBits field
        /// Units: bits
        /// Comment: Bits that are Reserved for mfg test configuration status
        /// </summary>
        /// <returns>Retrieves the MfgTestBits field</returns>
        public byte? GetMfgTestBits()
        {
            // A one-byte flag set for manufacturing test status; its bits are not interpreted
            // here.
            Object val = GetFieldValue(118, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set MfgTestBits field
        /// Units: bits
        /// Comment: Bits that are Reserved for mfg test configuration status
        /// </summary>
        /// <param name="mfgTestBits_">Nullable field value to be set</param>
        public void SetMfgTestBits(byte? mfgTestBits_)
        {
            SetFieldValue(118, 0, mfgTestBits_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of TempCalTemperature values
        /// Units: deg C
        /// Comment: Temperature sensor offsets for all recorded temperature stages during cal.  offset enough to cover
        /// 4 complete stages of cal for enhanced temperature compensation property oftempcal.  if 3D has currently reached
        /// 120c, and is entering another soak, the last soak temperature  recorded will be overrwitten if you are
        /// ehancing, or if you are sensor cal, then the last soak temperature will not be overwritten.  in either case, this
        /// array will have the start temperature for the current stage of tempcal
        /// </summary>
        /// <returns>Returns number of TempCalTemperature values</returns>
        public int GetNumTempCalTemperature()
        {
            // Per the comment, the array holds temperatures for up to 4 calibration stages. The
            // count shows how many stage entries are present.
            return GetNumFieldValues(119, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TempCalTemperature field
        /// Units: deg C
        /// Comment: Temperature sensor offsets for all recorded temperature stages during cal.  offset enough to cover
        /// 4 complete stages of cal for enhanced temperature compensation property oftempcal.  if 3D has currently reached
        /// 120c, and is entering another soak, the last soak temperature  recorded will be overrwitten if you are
        /// ehancing, or if you are sensor cal, then the last soak temperature will not be overwritten.  in either case, this
        /// array will have the start temperature for the current stage of tempcal
        /// </summary>
        /// <returns>Returns short representing the TempCalTemperature field</returns>
        public short? GetTempCalTemperature(int index)
        {
            // Signed 16-bit degrees C per stage; the comment says the last recorded element is the
            // start temperature of the current stage.
            Object val = GetFieldValue(119, index, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToInt16(val);
        }
        
        /// <summary>
        /// Set TempCalTemperature field
        /// Units: deg C
        /// Comment: Temperature sensor offsets for all recorded temperature stages during cal.  offset enough to cover
        /// 4 complete stages of cal for enhanced temperature compensation property oftempcal.  if 3D has currently reached
        /// 120c, and is entering another soak, the last soak temperature  recorded will be overrwitten if you are
        /// ehancing, or if you are sensor cal, then the last soak temperature will not be overwritten.  in either case, this
        /// array will have the start temperature for the current stage of tempcal
        /// </summary>
        /// <param name="tempCalTemperature_"> field value to be set</param>
        public void SetTempCalTemperature(int index, short? tempCalTemperature_)
        {
            // The comment describes when the last soak entry is overwritten; the index chosen by
            // the caller decides which stage slot changes.
            SetFieldValue(119, index, tempCalTemperature_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of TemperatureVariance values
        /// Comment: Scaled standard deviation of the Temperature for the last cal stage, xx, and enhanced sub stages yy, zz.
        /// </summary>
        /// <returns>Returns number of TemperatureVariance values</returns>
        public int GetNumTemperatureVariance()
        {
            // Per the comment, the entries are the last calibration stage first, then the enhanced
            // sub-stages.
            return GetNumFieldValues(120, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TemperatureVariance field
        /// Comment: Scaled standard deviation of the Temperature for the last cal stage, xx, and enhanced sub stages yy, zz.
        /// </summary>
        /// <returns>Returns byte representing the TemperatureVariance field</returns>
        public byte? GetTemperatureVariance(int index)
        {
            // Reads one scaled unsigned-byte element. Its scale shift comes from
            // TemperatureVarianceShiftBits, field 136.
            Object val = GetFieldValue(120, index, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set TemperatureVariance field
        /// Comment: Scaled standard deviation of the Temperature for the last cal stage, xx, and enhanced sub stages yy, zz.
        /// </summary>
        /// <param name="temperatureVariance_"> field value to be set</param>
        public void SetTemperatureVariance(int index, byte? temperatureVariance_)
        {
            SetFieldValue(120, index, temperatureVariance_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of TemperatureDelta values
        /// Comment: Scaled delta in standard deviation of the temperature.
        /// </summary>
        /// <returns>Returns number of TemperatureDelta values</returns>
        public int GetNumTemperatureDelta()
        {
            // Count of TemperatureDelta entries; these share the field 136 scaling with
            // TemperatureVariance.
            return GetNumFieldValues(121, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TemperatureDelta field
        /// Comment: Scaled delta in standard deviation of the temperature.
        /// </summary>
        /// <returns>Returns byte representing the TemperatureDelta field</returns>
        public byte? GetTemperatureDelta(int index)
        {
            // Reads one scaled unsigned-byte temperature delta by position.
            Object val = GetFieldValue(121, index, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set TemperatureDelta field
        /// Comment: Scaled delta in standard deviation of the temperature.
        /// </summary>
        /// <param name="temperatureDelta_"> field value to be set</param>
        public void SetTemperatureDelta(int index, byte? temperatureDelta_)
        {
            SetFieldValue(121, index, temperatureDelta_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of AccelOffsetShift values
        /// Units: cnt x
        /// Comment: net recorded shift of the accelerometer offset for each axle due to temperature.  Recored between as
        /// soons as all stages of the cal reach minimum, and the cal is declared good.
        /// </summary>
        /// <returns>Returns number of AccelOffsetShift values</returns>
        public int GetNumAccelOffsetShift()
        {
            // Per-axle offset shift in signed 16-bit counts. AccelOffsetShiftBits, field 133,
            // gives the shift that turns these into actual offsets.
            return GetNumFieldValues(122, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AccelOffsetShift field
        /// Units: cnt x
        /// Comment: net recorded shift of the accelerometer offset for each axle due to temperature.  Recored between as
        /// soons as all stages of the cal reach minimum, and the cal is declared good.
        /// </summary>
        /// <returns>Returns short representing the AccelOffsetShift field</returns>
        public short? GetAccelOffsetShift(int index)
        {
            // Convert.ToInt16 keeps negative shifts and throws if the stored value is outside the
            // Int16 range.
            Object val = GetFieldValue(122, index, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToInt16(val);
        }
        
        /// <summary>
        /// Set AccelOffsetShift field
        /// Units: cnt x
        /// Comment: net recorded shift of the accelerometer offset for each axle due to temperature.  Recored between as
        /// soons as all stages of the cal reach minimum, and the cal is declared good.
        /// </summary>
        /// <param name="accelOffsetShift_"> field value to be set</param>
        public void SetAccelOffsetShift(int index, short? accelOffsetShift_)
        {
            SetFieldValue(122, index, accelOffsetShift_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TemperatureOffset field
        /// Units: cnt x
        /// Comment: net recorded shift of the accelerometer offset for each axle due to temperature.  Recored between as
        /// soons as all stages of the cal reach minimum, and the cal is declared good.
        /// </summary>
        /// <returns>Retrieves the TemperatureOffset field</returns>
        public short? GetTemperatureOffset()
        {
            // A single signed 16-bit value, unlike the indexed offset-shift array at field 122.
            Object val = GetFieldValue(123, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToInt16(val);
        }
        
        /// <summary>
        /// Set TemperatureOffset field
        /// Units: cnt x
        /// Comment: net recorded shift of the accelerometer offset for each axle due to temperature.  Recored between as
        /// soons as all stages of the cal reach minimum, and the cal is declared good.
        /// </summary>
        /// <param name="temperatureOffset_">Nullable field value to be set</param>
        public void SetTemperatureOffset(short? temperatureOffset_)
        {
            SetFieldValue(123, 0, temperatureOffset_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TempCalMaxTemperature field
        /// Units: cnt x
        /// Comment: net recorded shift of the accelerometer offset for each axle due to temperature.  Recored between as
        /// soons as all stages of the cal reach minimum, and the cal is declared good.
        /// </summary>
        /// <returns>Retrieves the TempCalMaxTemperature field</returns>
        public short? GetTempCalMaxTemperature()
        {
            // Single signed 16-bit value. The getter works alongside GetTempCalMinTemperature,
            // field 125, and either may be null on its own.
            Object val = GetFieldValue(124, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToInt16(val);
        }
        
        /// <summary>
        /// Set TempCalMaxTemperature field
        /// Units: cnt x
        /// Comment: net recorded shift of the accelerometer offset for each axle due to temperature.  Recored between as
        /// soons as all stages of the cal reach minimum, and the cal is declared good.
        /// </summary>
        /// <param name="tempCalMaxTemperature_">Nullable field value to be set</param>
        public void SetTempCalMaxTemperature(short? tempCalMaxTemperature_)
        {
            SetFieldValue(124, 0, tempCalMaxTemperature_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TempCalMinTemperature field
        /// Units: cnt x
        /// Comment: net recorded shift of the accelerometer offset for each axle due to temperature.  Recored between as
        /// soons as all stages of the cal reach minimum, and the cal is declared good.
        /// </summary>
        /// <returns>Retrieves the TempCalMinTemperature field</returns>
        public short? GetTempCalMinTemperature()
        {
            Object val = GetFieldValue(125, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToInt16(val);
        }
        
        /// <summary>
        /// Set TempCalMinTemperature field
        /// Units: cnt x
        /// Comment: net recorded shift of the accelerometer offset for each axle due to temperature.  Recored between as
        /// soons as all stages of the cal reach minimum, and the cal is declared good.
        /// </summary>
        /// <param name="tempCalMinTemperature_">Nullable field value to be set</param>
        public void SetTempCalMinTemperature(short? tempCalMinTemperature_)
        {
            SetFieldValue(125, 0, tempCalMinTemperature_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TempCalLowTime field
        /// Units: s
        /// Comment: Total time of low temperature stage.  Time between start of cal, and when the 3d starts heading back
        /// up to temperature again.
        /// </summary>
        /// <returns>Retrieves the TempCalLowTime field</returns>
        public ushort? GetTempCalLowTime()
        {
            // The low-stage, rise, high-stage and total times are each unsigned 16-bit seconds, so
            // each is capped at 65535 s, just over 18 hours.
            Object val = GetFieldValue(126, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToUInt16(val);
        }
        
        /// <summary>
        /// Set TempCalLowTime field
        /// Units: s
        /// Comment: Total time of low temperature stage.  Time between start of cal, and when the 3d starts heading back
        /// up to temperature again.
        /// </summary>
        /// <param name="tempCalLowTime_">Nullable field value to be set</param>
        public void SetTempCalLowTime(ushort? tempCalLowTime_)
        {
            SetFieldValue(126, 0, tempCalLowTime_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TempCalRiseTime field
        /// Units: s
        /// Comment: Time to get from the low temperature to the high temperature.
        /// </summary>
        /// <returns>Retrieves the TempCalRiseTime field</returns>
        public ushort? GetTempCalRiseTime()
        {
            // Rise time in seconds, kept as a separate value from the low-stage and high-stage
            // times.
            Object val = GetFieldValue(127, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToUInt16(val);
        }
        
        /// <summary>
        /// Set TempCalRiseTime field
        /// Units: s
        /// Comment: Time to get from the low temperature to the high temperature.
        /// </summary>
        /// <param name="tempCalRiseTime_">Nullable field value to be set</param>
        public void SetTempCalRiseTime(ushort? tempCalRiseTime_)
        {
            SetFieldValue(127, 0, tempCalRiseTime_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TempCalHighTime field
        /// Units: s
        /// Comment: Time that the 3d sits at the highes temperature.
        /// </summary>
        /// <returns>Retrieves the TempCalHighTime field</returns>
        public ushort? GetTempCalHighTime()
        {
            // High-stage time in seconds; unsigned, so it can never be negative.
            Object val = GetFieldValue(128, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToUInt16(val);
        }
        
        /// <summary>
        /// Set TempCalHighTime field
        /// Units: s
        /// Comment: Time that the 3d sits at the highes temperature.
        /// </summary>
        /// <param name="tempCalHighTime_">Nullable field value to be set</param>
        public void SetTempCalHighTime(ushort? tempCalHighTime_)
        {
            SetFieldValue(128, 0, tempCalHighTime_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TempCalTotalTime field
        /// Units: s
        /// Comment: Total time elapsed from power on to termination of the cal.
        /// </summary>
        /// <returns>Retrieves the TempCalTotalTime field</returns>
        public ushort? GetTempCalTotalTime()
        {
            // Total time is stored on its own and is not derived here from the three stage times.
            Object val = GetFieldValue(129, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToUInt16(val);
        }
        
        /// <summary>
        /// Set TempCalTotalTime field
        /// Units: s
        /// Comment: Total time elapsed from power on to termination of the cal.
        /// </summary>
        /// <param name="tempCalTotalTime_">Nullable field value to be set</param>
        public void SetTempCalTotalTime(ushort? tempCalTotalTime_)
        {
            SetFieldValue(129, 0, tempCalTotalTime_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of AccelCfg values
        /// Comment: The accelerometer registers written to configure the accelerometer for the best operation.  Cont_mode,
        /// f_samp, scale etc, in the order defined in the datasheet.
        /// </summary>
        /// <returns>Returns number of AccelCfg values</returns>
        public int GetNumAccelCfg()
        {
            // AccelCfg holds raw register bytes in the order the comment gives, and the count
            // gives how many registers were recorded. The AccelSensShiftBits comment refers to
            // element 8, which exists only when the count is at least 9.
            return GetNumFieldValues(130, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AccelCfg field
        /// Comment: The accelerometer registers written to configure the accelerometer for the best operation.  Cont_mode,
        /// f_samp, scale etc, in the order defined in the datasheet.
        /// </summary>
        /// <returns>Returns byte representing the AccelCfg field</returns>
        public byte? GetAccelCfg(int index)
        {
            // Returns the raw register byte at this position unchanged; its meaning depends on its
            // position in the array.
            Object val = GetFieldValue(130, index, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set AccelCfg field
        /// Comment: The accelerometer registers written to configure the accelerometer for the best operation.  Cont_mode,
        /// f_samp, scale etc, in the order defined in the datasheet.
        /// </summary>
        /// <param name="accelCfg_"> field value to be set</param>
        public void SetAccelCfg(int index, byte? accelCfg_)
        {
            // Writing out of order changes which register receives which value.
            SetFieldValue(130, index, accelCfg_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AccelCfgVersion field
        /// Units: version
        /// Comment: The version of the accelerometer configuration that the product is to use.  this effects the odometer and
        /// heartrate.  versions prior to V03 are differentiated by their serial numbers.
        /// </summary>
        /// <returns>Retrieves the AccelCfgVersion field</returns>
        public byte? GetAccelCfgVersion()
        {
            // Per the comment, older versions are told apart by serial number instead, so this
            // byte alone may not identify the configuration.
            Object val = GetFieldValue(131, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set AccelCfgVersion field
        /// Units: version
        /// Comment: The version of the accelerometer configuration that the product is to use.  this effects the odometer and
        /// heartrate.  versions prior to V03 are differentiated by their serial numbers.
        /// </summary>
        /// <param name="accelCfgVersion_">Nullable field value to be set</param>
        public void SetAccelCfgVersion(byte? accelCfgVersion_)
        {
            SetFieldValue(131, 0, accelCfgVersion_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AccelSensShiftBits field
        /// Units: bits
        /// Comment: Number of bits to shift the sensitivity to the sensetivity stored in the scale field of the
        /// AccelCfg[8] register.  This is a function of the cal_kf format and the number of bits being shifted by the
        /// tempcal algorithm.
        /// </summary>
        /// <returns>Retrieves the AccelSensShiftBits field</returns>
        public byte? GetAccelSensShiftBits()
        {
            // The shift count is stored as an unsigned byte; this accessor does not apply the
            // shift to any value.
            Object val = GetFieldValue(132, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set AccelSensShiftBits field
        /// Units: bits
        /// Comment: Number of bits to shift the sensitivity to the sensetivity stored in the scale field of the
        /// AccelCfg[8] register.  This is a function of the cal_kf format and the number of bits being shifted by the
        /// tempcal algorithm.
        /// </summary>
        /// <param name="accelSensShiftBits_">Nullable field value to be set</param>
        public void SetAccelSensShiftBits(byte? accelSensShiftBits_)
        {
            SetFieldValue(132, 0, accelSensShiftBits_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AccelOffsetShiftBits field
        /// Units: bits
        /// Comment: Number of bits to shift the recorded offset shifts to the actual offset shift stored in sample cnt/g2 counts.
        /// This is a function of the cal_kf format and the number of bits being shifted by the tempcal algorithm
        /// </summary>
        /// <returns>Retrieves the AccelOffsetShiftBits field</returns>
        public byte? GetAccelOffsetShiftBits()
        {
            // Bit shift used to interpret the AccelOffsetShift array, field 122; the values there
            // are stored already shifted.
            Object val = GetFieldValue(133, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set AccelOffsetShiftBits field
        /// Units: bits
        /// Comment: Number of bits to shift the recorded offset shifts to the actual offset shift stored in sample cnt/g2 counts.
        /// This is a function of the cal_kf format and the number of bits being shifted by the tempcal algorithm
        /// </summary>
        /// <param name="accelOffsetShiftBits_">Nullable field value to be set</param>
        public void SetAccelOffsetShiftBits(byte? accelOffsetShiftBits_)
        {
            SetFieldValue(133, 0, accelOffsetShiftBits_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the AccelVarianceShiftBits field
        /// Units: bits
        /// Comment: Number of bits to shift all accelerometer variance and delta values recorded to the number stored.  This
        /// is a function of the filter_frame_size defined in at3dcfg1.h and is an issue because nv requirements dictate that
        /// this number not be too large.
        /// </summary>
        /// <returns>Retrieves the AccelVarianceShiftBits field</returns>
        public byte? GetAccelVarianceShiftBits()
        {
            // A single shift shared by both AccelVariance, field 108, and AccelDelta, field 109.
            Object val = GetFieldValue(134, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set AccelVarianceShiftBits field
        /// Units: bits
        /// Comment: Number of bits to shift all accelerometer variance and delta values recorded to the number stored.  This
        /// is a function of the filter_frame_size defined in at3dcfg1.h and is an issue because nv requirements dictate that
        /// this number not be too large.
        /// </summary>
        /// <param name="accelVarianceShiftBits_">Nullable field value to be set</param>
        public void SetAccelVarianceShiftBits(byte? accelVarianceShiftBits_)
        {
            SetFieldValue(134, 0, accelVarianceShiftBits_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TemperatureShiftBits field
        /// Units: bits
        /// Comment: Number of bits to shift the read temperature counts to the native unit counts / 16
        /// </summary>
        /// <returns>Retrieves the TemperatureShiftBits field</returns>
        public byte? GetTemperatureShiftBits()
        {
            // Shift used to bring raw temperature counts to counts/16 units.
            Object val = GetFieldValue(135, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set TemperatureShiftBits field
        /// Units: bits
        /// Comment: Number of bits to shift the read temperature counts to the native unit counts / 16
        /// </summary>
        /// <param name="temperatureShiftBits_">Nullable field value to be set</param>
        public void SetTemperatureShiftBits(byte? temperatureShiftBits_)
        {
            SetFieldValue(135, 0, temperatureShiftBits_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TemperatureVarianceShiftBits field
        /// Units: bits
        /// Comment: Number of bits to shift all temperature variance and delta values recorded to the number stored.  This is
        /// a function of the filter_frame_size defined in at3dcfg1.h and is an issue because nv requirements dictate that this
        /// number not be too large.
        /// </summary>
        /// <returns>Retrieves the TemperatureVarianceShiftBits field</returns>
        public byte? GetTemperatureVarianceShiftBits()
        {
            // A single shift shared by TemperatureVariance, field 120, and TemperatureDelta, field
            // 121.
            Object val = GetFieldValue(136, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set TemperatureVarianceShiftBits field
        /// Units: bits
        /// Comment: Number of bits to shift all temperature variance and delta values recorded to the number stored.  This is
        /// a function of the filter_frame_size defined in at3dcfg1.h and is an issue because nv requirements dictate that this
        /// number not be too large.
        /// </summary>
        /// <param name="temperatureVarianceShiftBits_">Nullable field value to be set</param>
        public void SetTemperatureVarianceShiftBits(byte? temperatureVarianceShiftBits_)
        {
            SetFieldValue(136, 0, temperatureVarianceShiftBits_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Checksum field
        /// </summary>
        /// <returns>Retrieves the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Field 252 is read as a plain byte; this accessor does not verify it against the
            // other fields.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set Checksum field
        /// </summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            // Only stores the given byte. No checksum is computed from the message contents here.
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Pad field
        /// </summary>
        /// <returns>Retrieves the Pad field</returns>
        public byte? GetPad()
        {
            // Field 251 holds a padding byte; its value carries no meaning in this class.
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
                return null;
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
