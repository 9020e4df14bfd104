using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the Temperature accelerometery calibration message.
    /// </summary>
    public class AccelTempCalMesg : Mesg
    {
        #region Fields
        #endregion

        #region Constructors
        /// <summary>
        /// Profile message number 118. The accelerometer calibration messages in these files use
        /// 117, 118, 250, 251 and 252, so copying a class means changing this literal too.
        /// </summary>
        public AccelTempCalMesg() : base(Profile.GetMesg(118))
        {
        }

        /// <summary>
        /// The body adds no check that mesg carries message number 118.
        /// </summary>
        public AccelTempCalMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        /// <summary>
        /// Retrieves the TemperatureVariance field
        /// </summary>
        /// <returns>Returns nullable byte representing the TemperatureVariance field</returns>
        public byte? GetTemperatureVariance()
        {
            // The variance and delta fields are single bytes at index 0, whereas the three offset
            // fields after them are arrays.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set TemperatureVariance field
        /// <param name="temperatureVariance_">Nullable field value to be set</param>
        /// </summary>
        public void SetTemperatureVariance(byte? temperatureVariance_)
        {
            SetFieldValue(0, 0, temperatureVariance_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the TemperatureDelta field
        /// </summary>
        /// <returns>Returns nullable byte representing the TemperatureDelta field</returns>
        public byte? GetTemperatureDelta()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set TemperatureDelta field
        /// <param name="temperatureDelta_">Nullable field value to be set</param>
        /// </summary>
        public void SetTemperatureDelta(byte? temperatureDelta_)
        {
            SetFieldValue(1, 0, temperatureDelta_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Offset, OffsetVariance and OffsetDelta are each counted separately. Nothing here keeps
        /// their counts equal, so each count should be checked before indexing its own field.
        /// </summary>
        public int GetNumOffset()
        {
            return GetNumFieldValues(2, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Offset field
        /// </summary>
        /// <returns>Returns nullable float representing the Offset field</returns>
        public float? GetOffset(int index)
        {
            Object val = GetFieldValue(2, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Offset is float here but short in AccelTempCalOffsetMesg and
            // AccelTempCalConvergenceMesg under the same name. Code moving values between these
            // classes cannot assume one type.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Offset field
        /// <param name="offset_">Nullable field value to be set</param>
        /// </summary>
        public void SetOffset(int index, float? offset_)
        {
            SetFieldValue(2, index, offset_, Fit.SubfieldIndexMainField);
        }
        

        public int GetNumOffsetVariance()
        {
            return GetNumFieldValues(3, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the OffsetVariance field
        /// </summary>
        /// <returns>Returns nullable byte representing the OffsetVariance field</returns>
        public byte? GetOffsetVariance(int index)
        {
            Object val = GetFieldValue(3, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Convert.ToByte throws OverflowException for stored values outside 0 to 255.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set OffsetVariance field
        /// <param name="offsetVariance_">Nullable field value to be set</param>
        /// </summary>
        public void SetOffsetVariance(int index, byte? offsetVariance_)
        {
            SetFieldValue(3, index, offsetVariance_, Fit.SubfieldIndexMainField);
        }
        

        public int GetNumOffsetDelta()
        {
            return GetNumFieldValues(4, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the OffsetDelta field
        /// </summary>
        /// <returns>Returns nullable byte representing the OffsetDelta field</returns>
        public byte? GetOffsetDelta(int index)
        {
            Object val = GetFieldValue(4, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set OffsetDelta field
        /// <param name="offsetDelta_">Nullable field value to be set</param>
        /// </summary>
        public void SetOffsetDelta(int index, byte? offsetDelta_)
        {
            SetFieldValue(4, index, offsetDelta_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves the Checksum field
        /// </summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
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
        /// Keep these equal to the literal field numbers in the accessors above.
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte TemperatureVariance = 0;
            public const byte TemperatureDelta = 1;
            public const byte Offset = 2;
            public const byte OffsetVariance = 3;
            public const byte OffsetDelta = 4;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }
    }
}
