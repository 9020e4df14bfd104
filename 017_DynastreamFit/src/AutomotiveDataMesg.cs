using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the AutomotiveData profile message.
    /// </summary>
    public class AutomotiveDataMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="AutomotiveDataMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Each number here must match the literal hard-coded in the matching getter and setter
            /// below. Renumbering a constant without the accessors makes them address a different
            /// field than FieldDefNum reports.
            /// </summary>
            public const byte CommitTime = 0;
            public const byte GpsTimestamp = 1;
            public const byte Latitude = 2;
            public const byte Longitude = 3;
            public const byte Elevation = 4;
            public const byte Yaw = 5;
            public const byte Pitch = 6;
            public const byte Roll = 7;
            public const byte Speed = 8;
            public const byte GForceX = 9;
            public const byte GForceY = 10;
            public const byte GForceZ = 11;
            public const byte Speedometer = 12;
            public const byte Odometer = 13;
            public const byte Tachometer = 14;
            public const byte SteeringAngle = 15;
            public const byte GearSetting = 16;
            public const byte AcceleratorPedalPercentage = 17;
            public const byte BrakePressure = 18;
            public const byte OilPressure = 19;
            public const byte EngineCoolantTemperature = 20;
            public const byte TransferCaseStatus = 21;
            public const byte AxleLockStatus = 22;
            public const byte LapNumber = 23;
            public const byte SegmentNumber = 24;
            public const byte LapTime = 25;
            public const byte SegmentTime = 26;
            public const byte DistanceTraversed = 27;
            public const byte HeartRate = 28;
            /// <summary>
            /// Checksum and Pad use 252 and 251, outside the contiguous 0 to 28 telemetry range.
            /// That is why they come last here even though Pad has the lower number.
            /// </summary>
            public const byte Checksum = 252;
            public const byte Pad = 251;
            /// <summary>
            /// Invalid reuses the library-wide invalid field number, so a comparison against it
            /// works the same for every message type.
            /// </summary>
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors

        /// <summary>
        /// Builds the message from the profile definition registered under 265. The number must
        /// stay the one the profile assigns to AutomotiveData, otherwise every accessor below reads
        /// against another message's layout.
        /// </summary>
        public AutomotiveDataMesg() : base(Profile.GetMesg(265))
        {
        }

        /// <summary>
        /// Wraps an already built generic message, such as one produced while decoding, so its
        /// fields can be read through the typed accessors below.
        /// </summary>
        public AutomotiveDataMesg(Mesg mesg) : base(mesg)
        {
        }

        #endregion // Constructors

        #region Methods

        ///<summary>
        /// Retrieves the CommitTime field
        ///</summary>
        /// <returns>Returns DateTime representing the CommitTime field</returns>
        public DateTime GetCommitTime()
        {
            // The second argument is always 0 and the subfield index is the main field, so only
            // the main-field value at position 0 is read. No subfield interpretation is applied.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // A null result means the field is not present in this message. The getter then
            // returns null rather than inventing a timestamp.
            if (val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToUInt32 throws OverflowException when the stored value is negative or
                // exceeds uint range. Only a value that converts cleanly reaches
                // TimestampToDateTime.
                return TimestampToDateTime(System.Convert.ToUInt32(val));
            }
        }

        /// <summary>
        /// Set CommitTime field
        /// </summary>
        /// <param name="commitTime_">commitTime</param>
        public void SetCommitTime(DateTime commitTime_)
        {
            // The DateTime is stored as the number from GetTimeStamp, not as an object. That is
            // why the getter has to convert back through TimestampToDateTime.
            SetFieldValue(0, 0, commitTime_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the GpsTimestamp field
        /// </summary>
        /// <returns>Returns DateTime representing the GpsTimestamp field</returns>
        public DateTime GetGpsTimestamp()
        {
            // Same pattern as CommitTime, but on field 1. Both fields hold numeric timestamps
            // converted the same way.
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // The same overflow rule as CommitTime applies: a negative or oversized stored
                // value throws before any DateTime is built.
                return TimestampToDateTime(System.Convert.ToUInt32(val));
            }
        }

        /// <summary>
        /// Set GpsTimestamp field
        /// </summary>
        /// <param name="gpsTimestamp_">gpsTimestamp</param>
        public void SetGpsTimestamp(DateTime gpsTimestamp_)
        {
            SetFieldValue(1, 0, gpsTimestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Latitude field
        /// </summary>
        /// <returns>Returns nullable int representing the Latitude field</returns>
        public int? GetLatitude()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToInt32 throws OverflowException for stored values outside int range. A
                // non-integral stored value is rounded to the nearest integer with ties to even,
                // for example 2.5 becomes 2.
                return System.Convert.ToInt32(val);
            }
        }

        /// <summary>
        /// Set Latitude field
        /// </summary>
        /// <param name="latitude_">Nullable field value to be set</param>
        public void SetLatitude(int? latitude_)
        {
            // The nullable value is handed to SetFieldValue unchanged. Null is not replaced by a
            // default here, so what it does depends entirely on SetFieldValue.
            SetFieldValue(2, 0, latitude_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Longitude field
        /// </summary>
        /// <returns>Returns nullable int representing the Longitude field</returns>
        public int? GetLongitude()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Same conversion and overflow rule as GetLatitude.
                return System.Convert.ToInt32(val);
            }
        }

        /// <summary>
        /// Set Longitude field
        /// </summary>
        /// <param name="longitude_">Nullable field value to be set</param>
        public void SetLongitude(int? longitude_)
        {
            SetFieldValue(3, 0, longitude_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Elevation field
        /// </summary>
        /// <returns>Returns nullable int representing the Elevation field</returns>
        public int? GetElevation()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Same conversion rule as GetLatitude. A negative stored value is valid here
                // because the result is a signed int.
                return System.Convert.ToInt32(val);
            }
        }

        /// <summary>
        /// Set Elevation field
        /// </summary>
        /// <param name="elevation_">Nullable field value to be set</param>
        public void SetElevation(int? elevation_)
        {
            SetFieldValue(4, 0, elevation_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Yaw field
        /// </summary>
        /// <returns>Returns nullable int representing the Yaw field</returns>
        public int? GetYaw()
        {
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return System.Convert.ToInt32(val);
            }
        }

        /// <summary>
        /// Set Yaw field
        /// </summary>
        /// <param name="yaw_">Nullable field value to be set</param>
        public void SetYaw(int? yaw_)
        {
            SetFieldValue(5, 0, yaw_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Pitch field
        /// </summary>
        /// <returns>Returns nullable int representing the Pitch field</returns>
        public int? GetPitch()
        {
            Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return System.Convert.ToInt32(val);
            }
        }

        /// <summary>
        /// Set Pitch field
        /// </summary>
        /// <param name="pitch_">Nullable field value to be set</param>
        public void SetPitch(int? pitch_)
        {
            SetFieldValue(6, 0, pitch_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Roll field
        /// </summary>
        /// <returns>Returns nullable int representing the Roll field</returns>
        public int? GetRoll()
        {
            Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return System.Convert.ToInt32(val);
            }
        }

        /// <summary>
        /// Set Roll field
        /// </summary>
        /// <param name="roll_">Nullable field value to be set</param>
        public void SetRoll(int? roll_)
        {
            SetFieldValue(7, 0, roll_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Speed field
        /// </summary>
        /// <returns>Returns nullable float representing the Speed field</returns>
        public float? GetSpeed()
        {
            Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToSingle accepts any numeric stored type. A double with more precision
                // than float is rounded, so the value read back may differ slightly from one
                // stored as double.
                return System.Convert.ToSingle(val);
            }
        }

        /// <summary>
        /// Set Speed field
        /// </summary>
        /// <param name="speed_">Nullable field value to be set</param>
        public void SetSpeed(float? speed_)
        {
            SetFieldValue(8, 0, speed_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the GForceX field
        /// </summary>
        /// <returns>Returns nullable float representing the GForceX field</returns>
        public float? GetGForceX()
        {
            Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // The three GForce getters share one pattern and differ only in field numbers 9,
                // 10 and 11. These must not be swapped when editing.
                return System.Convert.ToSingle(val);
            }
        }

        /// <summary>
        /// Set GForceX field
        /// </summary>
        /// <param name="gForceX_">Nullable field value to be set</param>
        public void SetGForceX(float? gForceX_)
        {
            SetFieldValue(9, 0, gForceX_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the GForceY field
        /// </summary>
        /// <returns>Returns nullable float representing the GForceY field</returns>
        public float? GetGForceY()
        {
            Object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return System.Convert.ToSingle(val);
            }
        }

        /// <summary>
        /// Set GForceY field
        /// </summary>
        /// <param name="gForceY_">Nullable field value to be set</param>
        public void SetGForceY(float? gForceY_)
        {
            SetFieldValue(10, 0, gForceY_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the GForceZ field
        /// </summary>
        /// <returns>Returns nullable float representing the GForceZ field</returns>
        public float? GetGForceZ()
        {
            Object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return System.Convert.ToSingle(val);
            }
        }

        /// <summary>
        /// Set GForceZ field
        /// </summary>
        /// <param name="gForceZ_">Nullable field value to be set</param>
        public void SetGForceZ(float? gForceZ_)
        {
            SetFieldValue(11, 0, gForceZ_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Speedometer field
        /// </summary>
        /// <returns>Returns nullable float representing the Speedometer field</returns>
        public float? GetSpeedometer()
        {
            Object val = GetFieldValue(12, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return System.Convert.ToSingle(val);
            }
        }

        /// <summary>
        /// Set Speedometer field
        /// </summary>
        /// <param name="speedometer_">Nullable field value to be set</param>
        public void SetSpeedometer(float? speedometer_)
        {
            SetFieldValue(12, 0, speedometer_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Odometer field
        /// </summary>
        /// <returns>Returns nullable float representing the Odometer field</returns>
        public float? GetOdometer()
        {
            Object val = GetFieldValue(13, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Same float conversion as GetSpeed. Large odometer values lose precision beyond
                // about seven significant digits because of the float return type.
                return System.Convert.ToSingle(val);
            }
        }

        /// <summary>
        /// Set Odometer field
        /// </summary>
        /// <param name="odometer_">Nullable field value to be set</param>
        public void SetOdometer(float? odometer_)
        {
            SetFieldValue(13, 0, odometer_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Tachometer field
        /// </summary>
        /// <returns>Returns nullable ushort representing the Tachometer field</returns>
        public ushort? GetTachometer()
        {
            Object val = GetFieldValue(14, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToUInt16 throws OverflowException for negative values or values above
                // 65535, instead of wrapping them.
                return System.Convert.ToUInt16(val);
            }
        }

        /// <summary>
        /// Set Tachometer field
        /// </summary>
        /// <param name="tachometer_">Nullable field value to be set</param>
        public void SetTachometer(ushort? tachometer_)
        {
            SetFieldValue(14, 0, tachometer_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the SteeringAngle field
        /// </summary>
        /// <returns>Returns nullable ushort representing the SteeringAngle field</returns>
        public ushort? GetSteeringAngle()
        {
            Object val = GetFieldValue(15, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Same ushort conversion as GetTachometer. A negative stored value throws rather
                // than becoming a large unsigned number.
                return System.Convert.ToUInt16(val);
            }
        }

        /// <summary>
        /// Set SteeringAngle field
        /// </summary>
        /// <param name="steeringAngle_">Nullable field value to be set</param>
        public void SetSteeringAngle(ushort? steeringAngle_)
        {
            SetFieldValue(15, 0, steeringAngle_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the GearSetting field
        /// </summary>
        /// <returns>Returns nullable AutomotiveGearSetting enum representing the GearSetting field</returns>
        public AutomotiveGearSetting? GetGearSetting()
        {
            Object val = GetFieldValue(16, 0, Fit.SubfieldIndexMainField);
            // Unlike the numeric getters, enums are read with an unboxing cast instead of Convert.
            // The stored object must be the enum itself or its exact underlying type, and any
            // other boxed numeric type throws InvalidCastException.
            AutomotiveGearSetting? value = (val == null) ? (AutomotiveGearSetting?)null : (AutomotiveGearSetting)val;
            return value;
        }

        /// <summary>
        /// Set GearSetting field
        /// </summary>
        /// <param name="gearSetting_">Nullable field value to be set</param>
        public void SetGearSetting(AutomotiveGearSetting? gearSetting_)
        {
            // The enum is passed through as is. An undefined enum value is not rejected by this
            // setter.
            SetFieldValue(16, 0, gearSetting_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AcceleratorPedalPercentage field
        /// </summary>
        /// <returns>Returns nullable ushort representing the AcceleratorPedalPercentage field</returns>
        public ushort? GetAcceleratorPedalPercentage()
        {
            Object val = GetFieldValue(17, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToUInt16 throws OverflowException outside 0 to 65535, so a percentage
                // stored as a negative number fails here.
                return System.Convert.ToUInt16(val);
            }
        }

        /// <summary>
        /// Set AcceleratorPedalPercentage field
        /// </summary>
        /// <param name="acceleratorPedalPercentage_">Nullable field value to be set</param>
        public void SetAcceleratorPedalPercentage(ushort? acceleratorPedalPercentage_)
        {
            SetFieldValue(17, 0, acceleratorPedalPercentage_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the BrakePressure field
        /// </summary>
        /// <returns>Returns nullable float representing the BrakePressure field</returns>
        public float? GetBrakePressure()
        {
            Object val = GetFieldValue(18, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return System.Convert.ToSingle(val);
            }
        }

        /// <summary>
        /// Set BrakePressure field
        /// </summary>
        /// <param name="brakePressure_">Nullable field value to be set</param>
        public void SetBrakePressure(float? brakePressure_)
        {
            SetFieldValue(18, 0, brakePressure_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the OilPressure field
        /// </summary>
        /// <returns>Returns nullable float representing the OilPressure field</returns>
        public float? GetOilPressure()
        {
            Object val = GetFieldValue(19, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return System.Convert.ToSingle(val);
            }
        }

        /// <summary>
        /// Set OilPressure field
        /// </summary>
        /// <param name="oilPressure_">Nullable field value to be set</param>
        public void SetOilPressure(float? oilPressure_)
        {
            SetFieldValue(19, 0, oilPressure_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the EngineCoolantTemperature field
        /// </summary>
        /// <returns>Returns nullable ushort representing the EngineCoolantTemperature field</returns>
        public ushort? GetEngineCoolantTemperature()
        {
            Object val = GetFieldValue(20, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Same ushort conversion, so negative stored values throw rather than being
                // returned.
                return System.Convert.ToUInt16(val);
            }
        }

        /// <summary>
        /// Set EngineCoolantTemperature field
        /// </summary>
        /// <param name="engineCoolantTemperature_">Nullable field value to be set</param>
        public void SetEngineCoolantTemperature(ushort? engineCoolantTemperature_)
        {
            SetFieldValue(20, 0, engineCoolantTemperature_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the TransferCaseStatus field
        /// </summary>
        /// <returns>Returns nullable AutomotiveTurnIndicator enum representing the TransferCaseStatus field</returns>
        public AutomotiveTurnIndicator? GetTransferCaseStatus()
        {
            Object val = GetFieldValue(21, 0, Fit.SubfieldIndexMainField);
            // Same unboxing rule as GetGearSetting: the stored object's type must match the enum's
            // underlying type exactly.
            AutomotiveTurnIndicator? value = (val == null) ? (AutomotiveTurnIndicator?)null : (AutomotiveTurnIndicator)val;
            return value;
        }

        /// <summary>
        /// Set TransferCaseStatus field
        /// </summary>
        /// <param name="transferCaseStatus_">Nullable field value to be set</param>
        public void SetTransferCaseStatus(AutomotiveTurnIndicator? transferCaseStatus_)
        {
            SetFieldValue(21, 0, transferCaseStatus_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AxleLockStatus field
        /// </summary>
        /// <returns>Returns nullable AutomotiveAxleLockStatus enum representing the AxleLockStatus field</returns>
        public AutomotiveAxleLockStatus? GetAxleLockStatus()
        {
            Object val = GetFieldValue(22, 0, Fit.SubfieldIndexMainField);
            // Same unboxing rule as GetGearSetting, applied to field 22.
            AutomotiveAxleLockStatus? value = (val == null) ? (AutomotiveAxleLockStatus?)null : (AutomotiveAxleLockStatus)val;
            return value;
        }

        /// <summary>
        /// Set AxleLockStatus field
        /// </summary>
        /// <param name="axleLockStatus_">Nullable field value to be set</param>
        public void SetAxleLockStatus(AutomotiveAxleLockStatus? axleLockStatus_)
        {
            SetFieldValue(22, 0, axleLockStatus_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the LapNumber field
        /// </summary>
        /// <returns>Returns nullable ushort representing the LapNumber field</returns>
        public ushort? GetLapNumber()
        {
            Object val = GetFieldValue(23, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Same ushort conversion. Lap counts above 65535 throw OverflowException instead
                // of wrapping.
                return System.Convert.ToUInt16(val);
            }
        }

        /// <summary>
        /// Set LapNumber field
        /// </summary>
        /// <param name="lapNumber_">Nullable field value to be set</param>
        public void SetLapNumber(ushort? lapNumber_)
        {
            SetFieldValue(23, 0, lapNumber_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the SegmentNumber field
        /// </summary>
        /// <returns>Returns nullable ushort representing the SegmentNumber field</returns>
        public ushort? GetSegmentNumber()
        {
            Object val = GetFieldValue(24, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return System.Convert.ToUInt16(val);
            }
        }

        /// <summary>
        /// Set SegmentNumber field
        /// </summary>
        /// <param name="segmentNumber_">Nullable field value to be set</param>
        public void SetSegmentNumber(ushort? segmentNumber_)
        {
            SetFieldValue(24, 0, segmentNumber_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the LapTime field
        /// </summary>
        /// <returns>Returns nullable ulong representing the LapTime field</returns>
        public ulong? GetLapTime()
        {
            Object val = GetFieldValue(25, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToUInt64 throws OverflowException on a negative stored value. Any
                // non-negative integral type up to ulong converts without loss.
                return System.Convert.ToUInt64(val);
            }
        }

        /// <summary>
        /// Set LapTime field
        /// </summary>
        /// <param name="lapTime_">Nullable field value to be set</param>
        public void SetLapTime(ulong? lapTime_)
        {
            SetFieldValue(25, 0, lapTime_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the SegmentTime field
        /// </summary>
        /// <returns>Returns nullable ulong representing the SegmentTime field</returns>
        public ulong? GetSegmentTime()
        {
            Object val = GetFieldValue(26, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Same ulong conversion and overflow rule as GetLapTime.
                return System.Convert.ToUInt64(val);
            }
        }

        /// <summary>
        /// Set SegmentTime field
        /// </summary>
        /// <param name="segmentTime_">Nullable field value to be set</param>
        public void SetSegmentTime(ulong? segmentTime_)
        {
            SetFieldValue(26, 0, segmentTime_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the DistanceTraversed field
        /// </summary>
        /// <returns>Returns nullable float representing the DistanceTraversed field</returns>
        public float? GetDistanceTraversed()
        {
            Object val = GetFieldValue(27, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Same float conversion as GetSpeed. Large distances lose precision beyond about
                // seven significant digits.
                return System.Convert.ToSingle(val);
            }
        }

        /// <summary>
        /// Set DistanceTraversed field
        /// </summary>
        /// <param name="distanceTraversed_">Nullable field value to be set</param>
        public void SetDistanceTraversed(float? distanceTraversed_)
        {
            SetFieldValue(27, 0, distanceTraversed_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the HeartRate field
        /// </summary>
        /// <returns>Returns nullable byte representing the HeartRate field</returns>
        public byte? GetHeartRate()
        {
            Object val = GetFieldValue(28, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToByte throws OverflowException below 0 or above 255, so only values in
                // that range are returned.
                return System.Convert.ToByte(val);
            }
        }

        /// <summary>
        /// Set HeartRate field
        /// </summary>
        /// <param name="heartRate_">Nullable field value to be set</param>
        public void SetHeartRate(byte? heartRate_)
        {
            SetFieldValue(28, 0, heartRate_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Checksum field
        /// </summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Checksum is read from field 252, the number in FieldDefNum.Checksum. It does not
            // follow the 0 to 28 sequence.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return System.Convert.ToByte(val);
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
            // Pad is read from field 251, the number in FieldDefNum.Pad. It is lower than
            // Checksum's 252 although it is listed after it.
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return System.Convert.ToByte(val);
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
    } // Class
} // namespace
