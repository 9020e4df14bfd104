/*
 * Exposes the DebugSampleInfo profile message as typed accessors over the base Mesg field store,
 * each keyed by a field number, an element index and a subfield index. Numeric getters return null
 * for an absent value and otherwise pass the boxed value through a Convert call. The getters for
 * enum fields unbox the value directly to the nullable enum, and setters forward their argument
 * unchanged. Field 6 can be read two ways: through the main field with GetScale, or through
 * subfield 0 with GetGScale. RawInitial is the only field here that holds many values; it is
 * addressed by index, with GetNumRawInitial giving its count.
 */
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the DebugSampleInfo profile message.
    /// </summary>
    public class DebugSampleInfoMesg : Mesg
    {

        /// <summary>
        /// Holds the subfield indexes used for field 6: GScale selects subfield 0, and MainField
        /// repeats Fit.SubfieldIndexMainField under this class's name.
        /// </summary>
        static class ScaleSubfield
        {
            public static ushort GScale = 0;
            public static ushort Subfields = 1;
            /// <summary>
            /// These are static fields, not constants, so assigning to one inside this class would
            /// change the index that every later GScale call passes.
            /// </summary>
            public static ushort Active = 65534;
            public static ushort MainField = Fit.SubfieldIndexMainField;
        }
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="DebugSampleInfoMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte Timestamp = 253;
            /// <summary>
            /// StreamIndex is field 0 here, but DebugSampleMesg keeps its StreamIndex at field 11,
            /// so field numbers are fixed per message and not shared.
            /// </summary>
            public const byte StreamIndex = 0;
            public const byte Type = 1;
            public const byte Rate = 2;
            public const byte Range = 3;
            public const byte SensorLocation = 4;
            public const byte NumChannels = 5;
            public const byte Scale = 6;
            public const byte RawInitial = 7;
            public const byte FractionalTimestamp = 8;
            public const byte StatusType = 9;
            public const byte NominalRate = 10;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds the message from the DebugSampleInfo definition in Profile, which supplies the
        /// field types and the subfields of field 6.
        /// </summary>
        public DebugSampleInfoMesg() : base(Profile.GetMesg(MesgNum.DebugSampleInfo))
        {
        }

        public DebugSampleInfoMesg(Mesg mesg) : base(mesg)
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
                // As in the other debug messages, field 253 holds an unsigned count, and
                // TimestampToDateTime converts it to a DateTime.
                return TimestampToDateTime(Convert.ToUInt32(val));
            }
        }

        /// <summary>
        /// Set Timestamp field
        /// </summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }


        public byte? GetStreamIndex()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }

        public void SetStreamIndex(byte? streamIndex_)
        {
            SetFieldValue(0, 0, streamIndex_, Fit.SubfieldIndexMainField);
        }



        /// <summary>
        /// This GetType takes no parameters and hides object.GetType on this type. Getting the
        /// runtime Type therefore means calling it through an object-typed reference.
        /// </summary>
        public DebugSampleType? GetType()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            // There is no Convert step: the boxed value is unboxed straight to DebugSampleType?,
            // and a null value stays null.
            return (DebugSampleType?)val;
        }

        public void SetType(DebugSampleType? type_)
        {
            SetFieldValue(1, 0, type_, Fit.SubfieldIndexMainField);
        }



        /// <summary>
        /// Rate (field 2) and NominalRate (field 10) are separate ushort fields, so setting one
        /// leaves the other unchanged.
        /// </summary>
        public ushort? GetRate()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt16(val);
            }
        }

        public void SetRate(ushort? rate_)
        {
            SetFieldValue(2, 0, rate_, Fit.SubfieldIndexMainField);
        }


        public byte? GetRange()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }

        public void SetRange(byte? range_)
        {
            SetFieldValue(3, 0, range_, Fit.SubfieldIndexMainField);
        }



        public SensorLocation? GetSensorLocation()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            // Uses the same direct unboxing as GetType, here to SensorLocation?, with null passed
            // through.
            return (SensorLocation?)val;
        }

        public void SetSensorLocation(SensorLocation? sensorLocation_)
        {
            SetFieldValue(4, 0, sensorLocation_, Fit.SubfieldIndexMainField);
        }



        public byte? GetNumChannels()
        {
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }

        public void SetNumChannels(byte? numChannels_)
        {
            SetFieldValue(5, 0, numChannels_, Fit.SubfieldIndexMainField);
        }


        public uint? GetScale()
        {
            // Reads field 6 with the main-field index. GetGScale reads the same field number and
            // differs only in passing subfield 0.
            Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt32(val);
            }
        }

        public void SetScale(uint? scale_)
        {
            SetFieldValue(6, 0, scale_, Fit.SubfieldIndexMainField);
        }


        public uint? GetGScale()
        {
            // ScaleSubfield.GScale, which is 0, takes the place of Fit.SubfieldIndexMainField;
            // that is the only difference from GetScale.
            Object val = GetFieldValue(6, 0, ScaleSubfield.GScale);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt32(val);
            }
        }

        public void SetGScale(uint? gScale)
        {
            // Writes through the same subfield path that GetGScale reads.
            SetFieldValue(6, 0, gScale, ScaleSubfield.GScale);
        }



        public int GetNumRawInitial()
        {
            // Gives the element count of field 7, the bound for the index passed to GetRawInitial.
            return GetNumFieldValues(7, Fit.SubfieldIndexMainField);
        }

        public uint? GetRawInitial(int index)
        {
            // Each RawInitial element is a uint fetched by position, and a missing element comes
            // back as null.
            Object val = GetFieldValue(7, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt32(val);
            }
        }

        public void SetRawInitial(int index,  uint? rawInitial_)
        {
            // The index chooses which element of field 7 is written. The accessors for single
            // fields in this class always write element 0.
            SetFieldValue(7, index, rawInitial_, Fit.SubfieldIndexMainField);
        }



        /// <summary>
        /// FractionalTimestamp is field 8 here but field 4 in DebugMesg, so code shared between
        /// messages must use each class's own FieldDefNum.
        /// </summary>
        public float? GetFractionalTimestamp()
        {
            Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToSingle(val);
            }
        }

        public void SetFractionalTimestamp(float? fractionalTimestamp_)
        {
            SetFieldValue(8, 0, fractionalTimestamp_, Fit.SubfieldIndexMainField);
        }


        public DebugSampleStatusType? GetStatusType()
        {
            Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            // Unboxes straight to DebugSampleStatusType? with no Convert call, so a null value
            // stays null.
            return (DebugSampleStatusType?)val;
        }

        public void SetStatusType(DebugSampleStatusType? statusType_)
        {
            SetFieldValue(9, 0, statusType_, Fit.SubfieldIndexMainField);
        }



        public ushort? GetNominalRate()
        {
            Object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToUInt16 throws OverflowException for a stored value that is negative or
                // above 65535, instead of wrapping it.
                return Convert.ToUInt16(val);
            }
        }

        public void SetNominalRate(ushort? nominalRate_)
        {
            SetFieldValue(10, 0, nominalRate_, Fit.SubfieldIndexMainField);
        }



        public byte? GetChecksum()
        {
            // Checksum is a stored byte like any other; this class does not compute or check it.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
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
