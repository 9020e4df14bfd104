/*
 * Exposes the DebugTagValue profile message, which holds two array fields, TagId as bytes in field
 * 1 and TagValue as ushorts in field 2. Each array is read and written element by element and has
 * its own count method. Nothing in this class keeps the two lengths equal or links element i of
 * one array to element i of the other. The remaining fields hold one value each and use element 0.
 * Getters return null for an absent value and otherwise convert the boxed value with Convert, and
 * setters forward their argument with the main-field subfield index.
 */
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the DebugTagValue profile message.
    /// </summary>
    public class DebugTagValueMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="DebugTagValueMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Fields 0 to 4 are specific to this message, and 251 to 253 are the numbers shared
            /// with the other debug messages.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte Time256 = 0;
            public const byte TagId = 1;
            public const byte TagValue = 2;
            public const byte FractionalTimestamp = 3;
            public const byte DeviceIndex = 4;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds the message from the DebugTagValue definition in Profile.
        /// </summary>
        public DebugTagValueMesg() : base(Profile.GetMesg(MesgNum.DebugTagValue))
        {
        }

        public DebugTagValueMesg(Mesg mesg) : base(mesg)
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
                // Converts the unsigned count in field 253 to a DateTime through the base helper.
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
            // Time256 is field 0 here, as in DebugSampleMesg and DebugStateMesg, but field 3 in
            // DebugMesg.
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



        public int GetNumTagId()
        {
            // Gives the element count of field 1 only; the length of TagValue has to be asked for
            // separately with GetNumTagValue.
            return GetNumFieldValues(1, Fit.SubfieldIndexMainField);
        }

        public byte? GetTagId(int index)
        {
            // Fetches one TagId byte by index, and a missing element comes back as null.
            Object val = GetFieldValue(1, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }

        public void SetTagId(int index,  byte? tagId_)
        {
            // Writing TagId at an index leaves TagValue unchanged, so callers that pair the arrays
            // must set both at the same index.
            SetFieldValue(1, index, tagId_, Fit.SubfieldIndexMainField);
        }



        public int GetNumTagValue()
        {
            // Gives the element count of field 2, the bound for GetTagValue.
            return GetNumFieldValues(2, Fit.SubfieldIndexMainField);
        }

        public ushort? GetTagValue(int index)
        {
            Object val = GetFieldValue(2, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToUInt16 throws OverflowException for a stored value outside 0 to 65535.
                return Convert.ToUInt16(val);
            }
        }

        public void SetTagValue(int index,  ushort? tagValue_)
        {
            SetFieldValue(2, index, tagValue_, Fit.SubfieldIndexMainField);
        }


        public float? GetFractionalTimestamp()
        {
            // FractionalTimestamp is field 3 here and is written independently of the Timestamp in
            // field 253.
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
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
            SetFieldValue(3, 0, fractionalTimestamp_, Fit.SubfieldIndexMainField);
        }


        public byte? GetDeviceIndex()
        {
            // DeviceIndex is a single byte at field 4, element 0.
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }

        public void SetDeviceIndex(byte? deviceIndex_)
        {
            SetFieldValue(4, 0, deviceIndex_, Fit.SubfieldIndexMainField);
        }



        public byte? GetChecksum()
        {
            // Checksum is kept as a plain byte; no checksum is calculated in this class.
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
