using System;
namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the SetSummary profile message.
    /// </summary>
    public class SetSummaryMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="SetSummaryMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// TimeStamp uses field number 253, while the data fields count up from 0. Every
            /// accessor repeats its number as a literal, so a change here must be made there too.
            /// </summary>
            public const byte TimeStamp = 253;
            public const byte MessageIndex = 0;
            public const byte SetNumber = 1;
            public const byte BikePosition = 2;
            public const byte BikeEquipment = 3;
            public const byte Cda = 4;
            public const byte Error = 5;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition for global message number 295.
        /// </summary>
        public SetSummaryMesg() : base(Profile.GetMesg(295))
        {
        }

        /// <summary>
        /// Wraps an already decoded message so the typed accessors below can read it.
        /// </summary>
        public SetSummaryMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the TimeStamp field
        /// Units: s
        /// </summary>
        /// <returns>Returns DateTime representing the TimeStamp field</returns>
        public DateTime GetTimeStamp()
        {
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // The raw value is read as a uint count of seconds and turned into a DateTime by
                // TimestampToDateTime. Convert.ToUInt32 throws OverflowException on a negative or
                // oversized stored value.
                return TimestampToDateTime(Convert.ToUInt32(val));
            }
        }

        /// <summary>
        /// Set TimeStamp field
        /// Units: s
        /// <param name="timeStamp_">DateTime representing the timeStamp field</param>
        /// </summary>
        public void SetTimeStamp(DateTime timeStamp_)
        {
            // Stores the seconds count from GetTimeStamp, not the DateTime object. Reads therefore
            // go back through TimestampToDateTime.
            SetFieldValue(253, 0, timeStamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the MessageIndex field
        /// </summary>
         /// <returns>Returns nullable ushort representing the MessageIndex field</returns>
       public ushort? GetMessageIndex()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToUInt16 throws OverflowException if the stored value is outside
                // 0..65535.
                return Convert.ToUInt16(val);
            }
        }

        /// <summary>
        /// Set MessageIndex field
        /// </summary>
        /// <param name="messageIndex_">Nullable ushort representing the messageIndex field</param>
        public void SetMessageIndex(ushort? messageIndex_)
        {
            SetFieldValue(0, 0, messageIndex_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the SetNumber field
        /// </summary>
        /// <returns>Returns ushort representing the SetNumber field</returns>
        public ushort? GetSetNumber()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt16(val);
            }
        }

        /// <summary>
        /// Set SetNumber field
        /// </summary>
        /// <param name="setNumber_">ushort representing the setNumber field</param>
        public void SetSetNumber(ushort? setNumber_)
        {
            SetFieldValue(1, 0, setNumber_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the BikePosition field
        /// </summary>
        /// <returns>Returns BikePosition enum representing the BikePosition field</returns>
        public BikePosition? GetBikePosition()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // This is a direct unboxing cast, not Convert. It works only if the stored object
                // is a BikePosition or a boxed value of its underlying integer type. Any other
                // boxed type throws InvalidCastException.
                return (BikePosition)val;
            }
        }

        /// <summary>
        /// Set BikePosition field
        /// </summary>
        /// <param name="bikePosition_">nullable BikePosition enum value</param>
        public void SetBikePosition(BikePosition? bikePosition_)
        {
            SetFieldValue(2, 0, bikePosition_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the BikeEquipment field
        /// </summary>
        /// <returns>Returns BikeEquipment enum representing the BikeEquipment field</returns>
        public BikeEquipment? GetBikeEquipment()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Same unboxing rule as BikePosition: a stored value of any other numeric type
                // throws InvalidCastException.
                return (BikeEquipment)val;
            }
        }

        /// <summary>
        /// Set BikeEquipment field
        /// </summary>
        /// <param name="bikeEquipment_">nullable BikeEquipment enum value</param>
        public void SetBikeEquipment(BikeEquipment? bikeEquipment_)
        {
            SetFieldValue(3, 0, bikeEquipment_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Cda field
        /// The angle and surface area equation(s) of the rider seated on the bike seat to generate drag in aerodynamic terms
        /// </summary>
        /// <returns>Returns float representing the Cda field</returns>
        public float? GetCda()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToSingle accepts any stored numeric type. A double is narrowed and keeps
                // only about seven significant digits.
                return Convert.ToSingle(val);
            }
        }

        /// <summary>
        /// Set Cda field
        /// The angle and surface area equation(s) of the rider seated on the bike seat to generate drag in aerodynamic terms
        /// <param name="cda_">float representing the cda field</param>
        /// </summary>
        public void SetCda(float? cda_)
        {
            // Null is handed to SetFieldValue like every other setter here. Range checks, if any,
            // happen there.
            SetFieldValue(4, 0, cda_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Error field
        /// </summary>
        /// <returns>Returns float representing the Error field</returns>
        public float? GetError()
        {
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Error is read the same way as Cda, so the same narrowing to float applies.
                return Convert.ToSingle(val);
            }
        }

        /// <summary>
        /// Set Error field
        /// <param name="error_">float representing the error field</param>
        /// </summary>
        public void SetError(float? error_)
        {
            SetFieldValue(5, 0, error_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Checksum field
        /// </summary>
        /// <returns>Returns byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if (val == null)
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
        /// <param name="checksum_">byte representing the checksum field</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Pad field
        /// </summary>
        /// <returns>Returns byte representing the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if (val == null)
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
        /// <param name="pad_">byte representing the pad field</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
