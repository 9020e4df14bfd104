using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the ActivityData profile message.
    /// </summary>
    public class ActivityDataMesg : Mesg
    {
        #region Fields
        #endregion

        #region Constructors
        /// <summary>
        /// Creates an empty message from profile message number 57. The field numbers 0 to 16, 251
        /// and 252 used below are resolved against it.
        /// </summary>
        public ActivityDataMesg() : base(Profile.GetMesg(57))
        {
        }

        /// <summary>
        /// Takes the fields of an existing Mesg. This body adds no check of its message number, so
        /// the accessors read by field number whatever the base holds.
        /// </summary>
        public ActivityDataMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        /// <summary>
        /// Retrieves the DeviceIndex field
        /// </summary>
        /// <returns>Returns nullable byte representing the DeviceIndex field</returns>
        public byte? GetDeviceIndex()
        {
            // Single-valued fields always use array index 0.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Convert.ToByte throws OverflowException for a stored value outside 0 to 255. A
            // fractional value is rounded to the nearest integer, with halves going to the even
            // one, so 2.5 becomes 2.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set DeviceIndex field
        /// <param name="deviceIndex_">Nullable field value to be set</param>
        /// </summary>
        public void SetDeviceIndex(byte? deviceIndex_)
        {
            SetFieldValue(0, 0, deviceIndex_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the PositionLat field
        /// </summary>
        /// <returns>Returns nullable int representing the PositionLat field</returns>
        public int? GetPositionLat()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Latitude is read as a signed 32-bit integer. A stored value beyond the int range
            // makes Convert.ToInt32 throw OverflowException.
            return Convert.ToInt32(val);
        }

        /// <summary>
        /// Set PositionLat field
        /// <param name="positionLat_">Nullable field value to be set</param>
        /// </summary>
        public void SetPositionLat(int? positionLat_)
        {
            // No range check happens in this method, so the value goes to SetFieldValue as given.
            SetFieldValue(1, 0, positionLat_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the PositionLong field
        /// </summary>
        /// <returns>Returns nullable int representing the PositionLong field</returns>
        public int? GetPositionLong()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToInt32(val);
        }

        /// <summary>
        /// Set PositionLong field
        /// <param name="positionLong_">Nullable field value to be set</param>
        /// </summary>
        public void SetPositionLong(int? positionLong_)
        {
            SetFieldValue(2, 0, positionLong_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the Altitude field
        /// </summary>
        /// <returns>Returns nullable float representing the Altitude field</returns>
        public float? GetAltitude()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Convert.ToSingle accepts any numeric stored type. A stored double loses precision
            // here, and integers above 16777216 may not be exact.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Altitude field
        /// <param name="altitude_">Nullable field value to be set</param>
        /// </summary>
        public void SetAltitude(float? altitude_)
        {
            SetFieldValue(3, 0, altitude_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the HeartRate field
        /// </summary>
        /// <returns>Returns nullable byte representing the HeartRate field</returns>
        public byte? GetHeartRate()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set HeartRate field
        /// <param name="heartRate_">Nullable field value to be set</param>
        /// </summary>
        public void SetHeartRate(byte? heartRate_)
        {
            SetFieldValue(4, 0, heartRate_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the Calories field
        /// </summary>
        /// <returns>Returns nullable byte representing the Calories field</returns>
        public byte? GetCalories()
        {
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Calories field
        /// <param name="calories_">Nullable field value to be set</param>
        /// </summary>
        public void SetCalories(byte? calories_)
        {
            SetFieldValue(5, 0, calories_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the Cadence field
        /// </summary>
        /// <returns>Returns nullable byte representing the Cadence field</returns>
        public byte? GetCadence()
        {
            Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Cadence field
        /// <param name="cadence_">Nullable field value to be set</param>
        /// </summary>
        public void SetCadence(byte? cadence_)
        {
            SetFieldValue(6, 0, cadence_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the Cycles field
        /// </summary>
        /// <returns>Returns nullable byte representing the Cycles field</returns>
        public byte? GetCycles()
        {
            Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Cycles field
        /// <param name="cycles_">Nullable field value to be set</param>
        /// </summary>
        public void SetCycles(byte? cycles_)
        {
            SetFieldValue(7, 0, cycles_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the CycleLength field
        /// </summary>
        /// <returns>Returns nullable float representing the CycleLength field</returns>
        public float? GetCycleLength()
        {
            Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set CycleLength field
        /// <param name="cycleLength_">Nullable field value to be set</param>
        /// </summary>
        public void SetCycleLength(float? cycleLength_)
        {
            SetFieldValue(8, 0, cycleLength_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the Speed field
        /// </summary>
        /// <returns>Returns nullable float representing the Speed field</returns>
        public float? GetSpeed()
        {
            Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Speed field
        /// <param name="speed_">Nullable field value to be set</param>
        /// </summary>
        public void SetSpeed(float? speed_)
        {
            SetFieldValue(9, 0, speed_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the Distance field
        /// </summary>
        /// <returns>Returns nullable float representing the Distance field</returns>
        public float? GetDistance()
        {
            Object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Distance field
        /// <param name="distance_">Nullable field value to be set</param>
        /// </summary>
        public void SetDistance(float? distance_)
        {
            SetFieldValue(10, 0, distance_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the Power field
        /// </summary>
        /// <returns>Returns nullable ushort representing the Power field</returns>
        public ushort? GetPower()
        {
            Object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set Power field
        /// <param name="power_">Nullable field value to be set</param>
        /// </summary>
        public void SetPower(ushort? power_)
        {
            SetFieldValue(11, 0, power_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the Grade field
        /// </summary>
        /// <returns>Returns nullable float representing the Grade field</returns>
        public float? GetGrade()
        {
            Object val = GetFieldValue(12, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Grade field
        /// <param name="grade_">Nullable field value to be set</param>
        /// </summary>
        public void SetGrade(float? grade_)
        {
            SetFieldValue(12, 0, grade_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the Resistance field
        /// </summary>
        /// <returns>Returns nullable byte representing the Resistance field</returns>
        public byte? GetResistance()
        {
            Object val = GetFieldValue(13, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Resistance field
        /// <param name="resistance_">Nullable field value to be set</param>
        /// </summary>
        public void SetResistance(byte? resistance_)
        {
            SetFieldValue(13, 0, resistance_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the Temperature field
        /// </summary>
        /// <returns>Returns nullable sbyte representing the Temperature field</returns>
        public sbyte? GetTemperature()
        {
            Object val = GetFieldValue(14, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Temperature here is a single signed byte, unlike the unsigned array of the same name
            // in AccelTempCalConvergenceMesg. Values outside -128 to 127 throw OverflowException.
            return Convert.ToSByte(val);
        }

        /// <summary>
        /// Set Temperature field
        /// <param name="temperature_">Nullable field value to be set</param>
        /// </summary>
        public void SetTemperature(sbyte? temperature_)
        {
            SetFieldValue(14, 0, temperature_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the SwimStroke field
        /// </summary>
        /// <returns>Returns nullable SwimStroke enum representing the SwimStroke field</returns>
        public SwimStroke? GetSwimStroke()
        {
            Object val = GetFieldValue(15, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Unlike the other getters, this is an unboxing cast, not a Convert call. It succeeds
            // only when the boxed value is a SwimStroke or exactly its underlying integer type,
            // and throws InvalidCastException otherwise.
            return (SwimStroke)val;
        }

        /// <summary>
        /// Set SwimStroke field
        /// <param name="swimStroke_">Nullable field value to be set</param>
        /// </summary>
        public void SetSwimStroke(SwimStroke? swimStroke_)
        {
            // A non-null value is boxed as the SwimStroke enum itself, not as its underlying
            // integer.
            SetFieldValue(15, 0, swimStroke_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the Latency field
        /// </summary>
        /// <returns>Returns nullable float representing the Latency field</returns>
        public float? GetLatency()
        {
            Object val = GetFieldValue(16, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Latency field
        /// <param name="latency_">Nullable field value to be set</param>
        /// </summary>
        public void SetLatency(float? latency_)
        {
            SetFieldValue(16, 0, latency_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the Checksum field
        /// </summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Field 252 is Checksum in every message class in these files. It sits outside the 0
            // to 16 range of the data fields.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field
        /// <param name="checksum_">Nullable field value to be set</param>
        /// </summary>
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
            // Pad is read and written like any other byte field, and no accessor here fills it in
            // on its own.
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Pad field
        /// <param name="pad_">Nullable field value to be set</param>
        /// </summary>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// These numbers must stay equal to the literals in the accessors. Pad (251) is listed
        /// after Checksum (252), so the list is not in numeric order.
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte DeviceIndex = 0;
            public const byte PositionLat = 1;
            public const byte PositionLong = 2;
            public const byte Altitude = 3;
            public const byte HeartRate = 4;
            public const byte Calories = 5;
            public const byte Cadence = 6;
            public const byte Cycles = 7;
            public const byte CycleLength = 8;
            public const byte Speed = 9;
            public const byte Distance = 10;
            public const byte Power = 11;
            public const byte Grade = 12;
            public const byte Resistance = 13;
            public const byte Temperature = 14;
            public const byte SwimStroke = 15;
            public const byte Latency = 16;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            /// <summary>
            /// Invalid takes Fit.FieldNumInvalid and is not among the numbers the accessors use.
            /// </summary>
            public const byte Invalid = Fit.FieldNumInvalid;
        }
    }
}
