/*
 * Wraps the DebugState profile message as typed accessors. It holds a timestamp in field 253;
 * float readings for Time256, battery voltage, temperature and fractional timestamp; a uint of
 * system flags; and the shared Checksum and Pad bytes. Every field holds one value, so each
 * accessor uses element index 0 and the main-field subfield index. Getters return null when the
 * base Mesg has no value and otherwise convert it with Convert. Setters pass values through
 * unchanged, except SetTimestamp, which first turns the DateTime into its stored number.
 */
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the DebugState profile message.
    /// </summary>
    public class DebugStateMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="DebugStateMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// The fields specific to this message run from 0 to 4, and 251 to 253 repeat the
            /// numbers shared by all the debug messages.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte Time256 = 0;
            public const byte BatteryVoltage = 1;
            public const byte Temperature = 2;
            public const byte FractionalTimestamp = 3;
            public const byte SystemFlags = 4;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds the message from the DebugState definition in Profile.
        /// </summary>
        public DebugStateMesg() : base(Profile.GetMesg(MesgNum.DebugState))
        {
        }

        public DebugStateMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field
        ///</summary>
        /// <returns>Timestamp</returns>
        public DateTime GetTimestamp()
        {
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // TimestampToDateTime turns the unsigned count from field 253 into a DateTime.
                return TimestampToDateTime(Convert.ToUInt32(val));
            }
        }

        /// <summary>
        /// Set Timestamp field
        /// </summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // GetTimeStamp converts the DateTime into the stored number that GetTimestamp reads
            // back.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }


        public float? GetTime256()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToSingle(val);
            }
        }

        public void SetTime256(float? time256_)
        {
            SetFieldValue(0, 0, time256_, Fit.SubfieldIndexMainField);
        }


        public float? GetBatteryVoltage()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToSingle only changes the type of the stored battery value; no unit
                // conversion happens in this class.
                return Convert.ToSingle(val);
            }
        }

        public void SetBatteryVoltage(float? batteryVoltage_)
        {
            SetFieldValue(1, 0, batteryVoltage_, Fit.SubfieldIndexMainField);
        }


        public float? GetTemperature()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Temperature passes through Convert.ToSingle the same way, with no conversion
                // step in this class.
                return Convert.ToSingle(val);
            }
        }

        public void SetTemperature(float? temperature_)
        {
            SetFieldValue(2, 0, temperature_, Fit.SubfieldIndexMainField);
        }


        public float? GetFractionalTimestamp()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // FractionalTimestamp is field 3 here, separate from the Timestamp in field 253.
                return Convert.ToSingle(val);
            }
        }

        public void SetFractionalTimestamp(float? fractionalTimestamp_)
        {
            SetFieldValue(3, 0, fractionalTimestamp_, Fit.SubfieldIndexMainField);
        }


        public uint? GetSystemFlags()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // SystemFlags comes back as one uint, so testing single bits is left to the
                // caller; Convert.ToUInt32 throws OverflowException on a negative stored value.
                return Convert.ToUInt32(val);
            }
        }

        public void SetSystemFlags(uint? systemFlags_)
        {
            SetFieldValue(4, 0, systemFlags_, Fit.SubfieldIndexMainField);
        }



        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Checksum is stored and returned as a plain byte, and this class never computes
                // it.
                return Convert.ToByte(val);
            }
        }

        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }



        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }

        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }


        #endregion // Methods
    } // Class
} // namespace
