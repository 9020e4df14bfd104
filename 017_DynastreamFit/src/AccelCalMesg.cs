using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the AccelCal profile message.
    /// </summary>
    public class AccelCalMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="AccelCalMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// 254 is the common field number for a message index. It lets several AccelCal records
            /// be told apart within one file.
            /// </summary>
            public const byte MessageIndex = 254;
            public const byte Offset = 0;
            public const byte Gain = 1;
            public const byte Variance = 2;
            public const byte Delta = 3;
            public const byte TempSlope = 4;
            public const byte Temperature = 5;
            public const byte GRange = 6;
            public const byte Align = 7;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// The message is looked up by the number 85, not by a MesgNum name. If the profile entry
        /// for that number changes, this constructor follows it.
        /// </summary>
        public AccelCalMesg() : base(Profile.GetMesg(85))
        {
        }

        public AccelCalMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the MessageIndex field</summary>
        /// <returns>Nullable ushort representing the MessageIndex field. May be null if value is invalid or not set.</returns>
        public ushort? GetMessageIndex()
        {
            Object val = GetFieldValue(254, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set MessageIndex field</summary>
        /// <param name="messageIndex_">Nullable field value to be set</param>
        public void SetMessageIndex(ushort? messageIndex_)
        {
            SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves a Offset field
        /// Comp Values: valid_range_low, valid_range_high, sample limits, trim limits, stationary limits</summary>
        /// <param name="index">0 based index of offset to retrieve</param>
        /// <returns>Nullable float representing the Offset field. May be null if value is invalid or not set.</returns>
        public float? GetOffset(int index)
        {
            // Offset is an array field, and index selects one element. The valid range of index is
            // 0 to GetNumOffset() - 1, and any other index is left to GetFieldValue to handle.
            Object val = GetFieldValue(0, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            // Each element is read as float whatever its stored numeric type, so integral values
            // come back widened to float.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Offset field
        /// Comp Values: valid_range_low, valid_range_high, sample limits, trim limits, stationary limits</summary>
        /// <param name="index">0 based index of offset to set</param>
        /// <param name="offset_">Nullable field value to be set</param>
        public void SetOffset(int index, float? offset_)
        {
            // Setting one element writes only that slot. The other elements of the array are left
            // untouched.
            SetFieldValue(0, index, offset_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of Offset fields</summary>
        /// <returns>Returns number of elements in field Offset</returns>
        public int GetNumOffset()
        {
            // This is the number of stored elements, not a count of valid ones. Individual
            // elements can still read back as null.
            int numFields = GetNumFieldValues(0, Fit.SubfieldIndexMainField);

            return numFields;
        }

        /// <summary>
        /// Retrieves a Gain field
        /// Comp Values: valid_range_low * 10, valid_range_high * 10, stationary limits</summary>
        /// <param name="index">0 based index of gain to retrieve</param>
        /// <returns>Nullable float representing the Gain field. May be null if value is invalid or not set.</returns>
        public float? GetGain(int index)
        {
            // The Gain bounds in the summary are ten times those of Offset. For example, a
            // valid_range_low of 5 gives a Gain limit of 50.
            Object val = GetFieldValue(1, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Gain field
        /// Comp Values: valid_range_low * 10, valid_range_high * 10, stationary limits</summary>
        /// <param name="index">0 based index of gain to set</param>
        /// <param name="gain_">Nullable field value to be set</param>
        public void SetGain(int index, float? gain_)
        {
            SetFieldValue(1, index, gain_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of Gain fields</summary>
        /// <returns>Returns number of elements in field Gain</returns>
        public int GetNumGain()
        {
            int numFields = GetNumFieldValues(1, Fit.SubfieldIndexMainField);

            return numFields;
        }

        /// <summary>
        /// Retrieves a Variance field
        /// Comp Values: valid_range_low, valid_range_high, points per trim region</summary>
        /// <param name="index">0 based index of variance to retrieve</param>
        /// <returns>Nullable float representing the Variance field. May be null if value is invalid or not set.</returns>
        public float? GetVariance(int index)
        {
            Object val = GetFieldValue(2, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Variance field
        /// Comp Values: valid_range_low, valid_range_high, points per trim region</summary>
        /// <param name="index">0 based index of variance to set</param>
        /// <param name="variance_">Nullable field value to be set</param>
        public void SetVariance(int index, float? variance_)
        {
            SetFieldValue(2, index, variance_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of Variance fields</summary>
        /// <returns>Returns number of elements in field Variance</returns>
        public int GetNumVariance()
        {
            int numFields = GetNumFieldValues(2, Fit.SubfieldIndexMainField);

            return numFields;
        }

        /// <summary>
        /// Retrieves a Delta field
        /// Comp Values: valid_range_low, valid_range_high, trim limits, stationary limits</summary>
        /// <param name="index">0 based index of delta to retrieve</param>
        /// <returns>Nullable float representing the Delta field. May be null if value is invalid or not set.</returns>
        public float? GetDelta(int index)
        {
            Object val = GetFieldValue(3, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Delta field
        /// Comp Values: valid_range_low, valid_range_high, trim limits, stationary limits</summary>
        /// <param name="index">0 based index of delta to set</param>
        /// <param name="delta_">Nullable field value to be set</param>
        public void SetDelta(int index, float? delta_)
        {
            SetFieldValue(3, index, delta_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of Delta fields</summary>
        /// <returns>Returns number of elements in field Delta</returns>
        public int GetNumDelta()
        {
            int numFields = GetNumFieldValues(3, Fit.SubfieldIndexMainField);

            return numFields;
        }

        /// <summary>
        /// Retrieves a TempSlope field
        /// Comp Values: valid_range_low, valid_range_high</summary>
        /// <param name="index">0 based index of temp_slope to retrieve</param>
        /// <returns>Nullable float representing the TempSlope field. May be null if value is invalid or not set.</returns>
        public float? GetTempSlope(int index)
        {
            Object val = GetFieldValue(4, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set TempSlope field
        /// Comp Values: valid_range_low, valid_range_high</summary>
        /// <param name="index">0 based index of temp_slope to set</param>
        /// <param name="tempSlope_">Nullable field value to be set</param>
        public void SetTempSlope(int index, float? tempSlope_)
        {
            SetFieldValue(4, index, tempSlope_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of TempSlope fields</summary>
        /// <returns>Returns number of elements in field TempSlope</returns>
        public int GetNumTempSlope()
        {
            int numFields = GetNumFieldValues(4, Fit.SubfieldIndexMainField);

            return numFields;
        }

        /// <summary>
        /// Retrieves the Temperature field
        /// Comp Values: valid_range_low * 100, valid_range_high * 100</summary>
        /// <returns>Nullable ushort representing the Temperature field. May be null if value is invalid or not set.</returns>
        public ushort? GetTemperature()
        {
            // Temperature is a single ushort, not an array, so it is always read at index 0. Its
            // bounds are the valid range times 100: a valid_range_high of 40 gives 4000.
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set Temperature field
        /// Comp Values: valid_range_low * 100, valid_range_high * 100</summary>
        /// <param name="temperature_">Nullable field value to be set</param>
        public void SetTemperature(ushort? temperature_)
        {
            SetFieldValue(5, 0, temperature_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the GRange field
        /// Comp Values: End points must be the same</summary>
        /// <returns>Nullable byte representing the GRange field. May be null if value is invalid or not set.</returns>
        public byte? GetGRange()
        {
            // GRange is a single byte, and its two end points must hold the same value.
            Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set GRange field
        /// Comp Values: End points must be the same</summary>
        /// <param name="gRange_">Nullable field value to be set</param>
        public void SetGRange(byte? gRange_)
        {
            SetFieldValue(6, 0, gRange_, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Retrieves a Align field</summary>
        /// <param name="index">0 based index of align to retrieve</param>
        /// <returns>Nullable float representing the Align field. May be null if value is invalid or not set.</returns>
        public float? GetAlign(int index)
        {
            // Align has no component description. Its element count comes only from GetNumAlign().
            Object val = GetFieldValue(7, index, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Align field</summary>
        /// <param name="index">0 based index of align to set</param>
        /// <param name="align_">Nullable field value to be set</param>
        public void SetAlign(int index, float? align_)
        {
            SetFieldValue(7, index, align_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of Align fields</summary>
        /// <returns>Returns number of elements in field Align</returns>
        public int GetNumAlign()
        {
            int numFields = GetNumFieldValues(7, Fit.SubfieldIndexMainField);

            return numFields;
        }

        /// <summary>
        /// Retrieves the Checksum field
        /// Placeholder for checksum  - Required to allow progdev of the same size as VIRB app.</summary>
        /// <returns>Nullable byte representing the Checksum field. May be null if value is invalid or not set.</returns>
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
        /// Placeholder for checksum  - Required to allow progdev of the same size as VIRB app.</summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Pad field
        /// Placeholder for pad - Required to allow progdev of the same size as VIRB app.</summary>
        /// <returns>Nullable byte representing the Pad field. May be null if value is invalid or not set.</returns>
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
        /// Placeholder for pad - Required to allow progdev of the same size as VIRB app.</summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
