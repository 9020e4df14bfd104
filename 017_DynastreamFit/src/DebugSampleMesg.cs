/*
 * Exposes the DebugSample profile message, which carries sample values in several array fields of
 * different element types: ushort, short, byte, uint, int, float and double. Each array has a
 * count method, a getter by index and a setter by index, all working on the base Mesg storage.
 * Timestamp, Time256, FractionalTimestamp, StreamIndex, SampleCount, Checksum and Pad hold one
 * value each, and their accessors always use element 0. Value getters return null for an absent
 * value and otherwise apply the Convert method that matches their return type. Setters forward
 * their argument with the main-field subfield index.
 */
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the DebugSample profile message.
    /// </summary>
    public class DebugSampleMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="DebugSampleMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// The numbers are not contiguous: 1, 4, 9, 10 and 13 to 16 have no entry here, and 251
            /// to 253 are the fields shared with the other debug messages.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte Time256 = 0;
            public const byte Raw = 2;
            public const byte Diff = 3;
            public const byte Diff4bit8s3ch = 5;
            public const byte Diff8bit8s3ch = 6;
            public const byte Diff13bit8s3ch = 7;
            public const byte FractionalTimestamp = 8;
            public const byte StreamIndex = 11;
            public const byte SampleStatus = 12;
            public const byte Raw32 = 17;
            public const byte Sraw16 = 18;
            public const byte Sraw32 = 19;
            public const byte Rawf32 = 20;
            public const byte Rawd64 = 21;
            public const byte SampleCount = 22;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Starts from the DebugSample definition in Profile, which decides the type and layout of
        /// each array field.
        /// </summary>
        public DebugSampleMesg() : base(Profile.GetMesg(MesgNum.DebugSample))
        {
        }

        public DebugSampleMesg(Mesg mesg) : base(mesg)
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
                // Converts the stored unsigned count in field 253 to a DateTime, as the other
                // debug messages do.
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


        public float? GetTime256()
        {
            // Time256 is field 0 here, while DebugMesg stores its Time256 at field 3.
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



        public int GetNumRaw()
        {
            // Reports how many ushort elements field 2 holds. Read with GetRaw from index 0 up to
            // this count minus one.
            return GetNumFieldValues(2, Fit.SubfieldIndexMainField);
        }

        public ushort? GetRaw(int index)
        {
            Object val = GetFieldValue(2, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToUInt16 throws OverflowException rather than wrapping when a stored
                // value is outside 0 to 65535.
                return Convert.ToUInt16(val);
            }
        }

        public void SetRaw(int index,  ushort? raw_)
        {
            SetFieldValue(2, index, raw_, Fit.SubfieldIndexMainField);
        }



        public int GetNumDiff()
        {
            return GetNumFieldValues(3, Fit.SubfieldIndexMainField);
        }

        public short? GetDiff(int index)
        {
            Object val = GetFieldValue(3, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToInt16 accepts stored values from -32768 to 32767 and throws
                // OverflowException outside that range.
                return Convert.ToInt16(val);
            }
        }

        public void SetDiff(int index,  short? diff_)
        {
            SetFieldValue(3, index, diff_, Fit.SubfieldIndexMainField);
        }



        public int GetNumDiff4bit8s3ch()
        {
            return GetNumFieldValues(5, Fit.SubfieldIndexMainField);
        }

        public byte? GetDiff4bit8s3ch(int index)
        {
            // Diff4bit8s3ch, Diff8bit8s3ch and Diff13bit8s3ch are each returned one byte per
            // index. This class does not split or join those bytes, so any decoding is left to the
            // caller.
            Object val = GetFieldValue(5, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }

        public void SetDiff4bit8s3ch(int index,  byte? diff4bit8s3ch_)
        {
            // Writes one byte at the given index, so filling the whole array takes one call per
            // index.
            SetFieldValue(5, index, diff4bit8s3ch_, Fit.SubfieldIndexMainField);
        }



        public int GetNumDiff8bit8s3ch()
        {
            return GetNumFieldValues(6, Fit.SubfieldIndexMainField);
        }

        public byte? GetDiff8bit8s3ch(int index)
        {
            // Same byte-per-index access as Diff4bit8s3ch, here on field 6.
            Object val = GetFieldValue(6, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }

        public void SetDiff8bit8s3ch(int index,  byte? diff8bit8s3ch_)
        {
            SetFieldValue(6, index, diff8bit8s3ch_, Fit.SubfieldIndexMainField);
        }



        public int GetNumDiff13bit8s3ch()
        {
            return GetNumFieldValues(7, Fit.SubfieldIndexMainField);
        }

        public byte? GetDiff13bit8s3ch(int index)
        {
            // Same byte-per-index access, here on field 7.
            Object val = GetFieldValue(7, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }

        public void SetDiff13bit8s3ch(int index,  byte? diff13bit8s3ch_)
        {
            SetFieldValue(7, index, diff13bit8s3ch_, Fit.SubfieldIndexMainField);
        }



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


        public byte? GetStreamIndex()
        {
            // StreamIndex is a single byte at field 11, read at element 0.
            Object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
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
            SetFieldValue(11, 0, streamIndex_, Fit.SubfieldIndexMainField);
        }



        public int GetNumSampleStatus()
        {
            return GetNumFieldValues(12, Fit.SubfieldIndexMainField);
        }

        public byte? GetSampleStatus(int index)
        {
            // Sample status is read by index like the value arrays, and its count comes from its
            // own GetNumSampleStatus call, separate from their counts.
            Object val = GetFieldValue(12, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }

        public void SetSampleStatus(int index,  byte? sampleStatus_)
        {
            SetFieldValue(12, index, sampleStatus_, Fit.SubfieldIndexMainField);
        }



        public int GetNumRaw32()
        {
            return GetNumFieldValues(17, Fit.SubfieldIndexMainField);
        }

        public uint? GetRaw32(int index)
        {
            Object val = GetFieldValue(17, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToUInt32 throws OverflowException if the stored value is negative.
                return Convert.ToUInt32(val);
            }
        }

        public void SetRaw32(int index,  uint? raw32_)
        {
            SetFieldValue(17, index, raw32_, Fit.SubfieldIndexMainField);
        }



        public int GetNumSraw16()
        {
            return GetNumFieldValues(18, Fit.SubfieldIndexMainField);
        }

        public short? GetSraw16(int index)
        {
            Object val = GetFieldValue(18, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Sraw16 goes through Convert.ToInt16, so a stored value outside the short range
                // raises OverflowException.
                return Convert.ToInt16(val);
            }
        }

        public void SetSraw16(int index,  short? sraw16_)
        {
            SetFieldValue(18, index, sraw16_, Fit.SubfieldIndexMainField);
        }



        public int GetNumSraw32()
        {
            return GetNumFieldValues(19, Fit.SubfieldIndexMainField);
        }

        public int? GetSraw32(int index)
        {
            Object val = GetFieldValue(19, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToInt32 throws OverflowException for values outside the int range, for
                // instance a stored uint above 2147483647.
                return Convert.ToInt32(val);
            }
        }

        public void SetSraw32(int index,  int? sraw32_)
        {
            SetFieldValue(19, index, sraw32_, Fit.SubfieldIndexMainField);
        }



        public int GetNumRawf32()
        {
            return GetNumFieldValues(20, Fit.SubfieldIndexMainField);
        }

        public float? GetRawf32(int index)
        {
            Object val = GetFieldValue(20, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // If the stored value is a double, Convert.ToSingle narrows it and loses the extra
                // precision, which GetRawd64 keeps.
                return Convert.ToSingle(val);
            }
        }

        public void SetRawf32(int index,  float? rawf32_)
        {
            SetFieldValue(20, index, rawf32_, Fit.SubfieldIndexMainField);
        }



        public int GetNumRawd64()
        {
            return GetNumFieldValues(21, Fit.SubfieldIndexMainField);
        }

        public double? GetRawd64(int index)
        {
            Object val = GetFieldValue(21, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToDouble(val);
            }
        }

        public void SetRawd64(int index,  double? rawd64_)
        {
            SetFieldValue(21, index, rawd64_, Fit.SubfieldIndexMainField);
        }


        public byte? GetSampleCount()
        {
            // SampleCount is a single byte stored apart from the arrays; nothing here keeps it in
            // step with the counts the GetNum methods return.
            Object val = GetFieldValue(22, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }

        public void SetSampleCount(byte? sampleCount_)
        {
            SetFieldValue(22, 0, sampleCount_, Fit.SubfieldIndexMainField);
        }



        public byte? GetChecksum()
        {
            // Checksum is only stored and returned here; no checksum is worked out in this class.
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
