using System;
namespace Dynastream.Fit
{
    /// <summary>
    /// Research log record of the sensor. It holds timestamps and arrays of force and acceleration
    /// samples, each read or written by field number through the main field.
    /// </summary>
    public class VectorResearchLogMesg : Mesg
    {
        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition numbered 146, which the field
        /// numbers below depend on.
        /// </summary>
        public VectorResearchLogMesg() : base(Profile.GetMesg(146))
        {
        }

        public VectorResearchLogMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            object timestamp = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(timestamp == null)
            {
                return null;
            }

            // A missing field has already returned null before this point, so only a present raw
            // count reaches the conversion to DateTime.
            return TimestampToDateTime(Convert.ToUInt32(timestamp));
        }

        /// <summary>
        /// Set Timestamp field</summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Time256 field</summary>
        /// <returns>Returns nullable float representing the Time256 field</returns>
        public float? GetTime256()
        {
            object time256 = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(time256 == null)
            {
                return null;
            }

            return Convert.ToSingle(time256);
        }

        /// <summary>
        /// Set Time256 field</summary>
        /// <param name="time256_">Nullable field value to be set</param>
        public void SetTime256(float? time256_)
        {
            SetFieldValue(0, 0, time256_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the number of Force values</summary>
        /// <returns>Returns the number of Force values</returns>
        public int GetNumForce()
        {
            // Field 1 holds several values. Valid indexes for GetForce and SetForce are 0 up to
            // this count minus 1.
            return GetNumFieldValues(1, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Force field</summary>
        /// <param name="index">0 based index of force to retrieve</param>
        /// <returns>Returns nullable float representing the Force field</returns>
        public float? GetForce(int index)
        {
            // Reads one force sample. Null means that element is absent.
            object force = GetFieldValue(1, index, Fit.SubfieldIndexMainField);
            if(force == null)
            {
                return null;
            }

            return Convert.ToSingle(force);
        }

        /// <summary>
        /// Set Force field</summary>
        /// <param name="index">0 based index of force to set</param>
        /// <param name="force_">Nullable field value to be set</param>
        public void SetForce(int index, float? force_)
        {
            SetFieldValue(1, index, force_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the number of Accel values</summary>
        /// <returns>Returns the number of Accel values</returns>
        public int GetNumAccel()
        {
            // Field 2 holds several values. Valid indexes for GetAccel and SetAccel are 0 up to
            // this count minus 1.
            return GetNumFieldValues(2, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Accel field</summary>
        /// <param name="index">0 based index of accel to retrieve</param>
        /// <returns>Returns nullable float representing the Accel field</returns>
        public float? GetAccel(int index)
        {
            // Reads one acceleration sample. Null means that element is absent.
            object accel = GetFieldValue(2, index, Fit.SubfieldIndexMainField);
            if(accel == null)
            {
                return null;
            }

            return Convert.ToSingle(accel);
        }

        /// <summary>
        /// Set Accel field</summary>
        /// <param name="index">0 based index of accel to set</param>
        /// <param name="accel_">Nullable field value to be set</param>
        public void SetAccel(int index, float? accel_)
        {
            SetFieldValue(2, index, accel_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Pco field</summary>
        /// <returns>Returns nullable float representing the Pco field</returns>
        public float? GetPco()
        {
            object pco = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(pco == null)
            {
                return null;
            }

            return Convert.ToSingle(pco);
        }

        /// <summary>
        /// Set Pco field</summary>
        /// <param name="pco_">Nullable field value to be set</param>
        public void SetPco(float? pco_)
        {
            SetFieldValue(3, 0, pco_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the FractionalTimestamp field</summary>
        /// <returns>Returns nullable float representing the FractionalTimestamp field</returns>
        public float? GetFractionalTimestamp()
        {
            object fractionalTimestamp = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(fractionalTimestamp == null)
            {
                return null;
            }

            return Convert.ToSingle(fractionalTimestamp);
        }

        /// <summary>
        /// Set FractionalTimestamp field</summary>
        /// <param name="fractionalTimestamp_">Nullable field value to be set</param>
        public void SetFractionalTimestamp(float? fractionalTimestamp_)
        {
            SetFieldValue(4, 0, fractionalTimestamp_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the CycleCount field</summary>
        /// <returns>Returns nullable byte representing the CycleCount field</returns>
        public byte? GetCycleCount()
        {
            object cycleCount = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if(cycleCount == null)
            {
                return null;
            }

            // In this message the cycle count is a byte, whereas VectorFieldDataMesg stores it as
            // a ushort. Convert.ToByte throws OverflowException for any value above 255.
            return Convert.ToByte(cycleCount);
        }

        /// <summary>
        /// Set CycleCount field</summary>
        /// <param name="cycleCount_">Nullable field value to be set</param>
        public void SetCycleCount(byte? cycleCount_)
        {
            SetFieldValue(5, 0, cycleCount_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            object checksum = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(checksum == null)
            {
                return null;
            }

            return Convert.ToByte(checksum);
        }

        /// <summary>
        /// Set Checksum field</summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Pad field</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            object pad = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(pad == null)
            {
                return null;
            }

            return Convert.ToByte(pad);
        }

        /// <summary>
        /// Set Pad field</summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods

        #region Fields
        /// <summary>
        /// Field numbers of this message</summary>
        public sealed class FieldDefNum
        {
            public const byte Timestamp = 253;
            public const byte Time256 = 0;
            public const byte Force = 1;
            public const byte Accel = 2;
            public const byte Pco = 3;
            public const byte FractionalTimestamp = 4;
            public const byte CycleCount = 5;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = 255;
        }
        #endregion // Fields
    } // Class
} // Namespace
