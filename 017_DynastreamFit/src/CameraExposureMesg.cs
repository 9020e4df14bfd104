using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the CameraExposure profile message.
    /// </summary>
    public class CameraExposureMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="CameraExposureMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// The accessors below pass these field numbers as literals rather than through these
            /// constants. Changing a number here means changing the matching Get/Set pair as well.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte TimestampMs = 0;
            public const byte SampleTimeOffset = 1;
            public const byte CameraExposureFrameTime = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition for message 272. That definition
        /// supplies the type and scale of every field read or written below.
        /// </summary>
        public CameraExposureMesg() : base(Profile.GetMesg(272))
        {
        }

        /// <summary>
        /// Wraps a message that was decoded generically, so its fields can be read through the
        /// typed accessors of this class.
        /// </summary>
        public CameraExposureMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            // Index 0 is used because Timestamp holds a single value. The stored value is a raw
            // 32-bit count, and TimestampToDateTime turns it back into a DateTime.
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return TimestampToDateTime((uint)System.Convert.ToUInt32(val));
        }
        
        /// <summary>
        /// Set Timestamp field</summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // Writes the raw 32-bit value from GetTimeStamp. GetTimestamp reverses this through
            // TimestampToDateTime.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the TimestampMs field
        /// Units: ms</summary>
        /// <returns>Returns nullable UInt to integer representing the TimestampMs field</returns>
        public UInt16? GetTimestampMs()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToUInt16 throws OverflowException if the stored value lies outside 0..65535.
            return (UInt16)System.Convert.ToUInt16(val);
        }
        
        /// <summary>
        /// Set TimestampMs field
        /// Units: ms</summary>
        /// <param name="timestampMs_">Nullable field value to be set</param>
        public void SetTimestampMs(UInt16? timestampMs_)
        {
            SetFieldValue(0, 0, timestampMs_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Returns the number of elements for SampleTimeOffset</summary>
        public int GetNumSampleTimeOffset()
        {
            // Returns the number of stored elements. Valid indexes for GetSampleTimeOffset and
            // SetSampleTimeOffset run from 0 to this count minus one.
            return GetNumFieldValues(1, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the i-th SampleTimeOffset subfield
        /// </summary>
        /// <returns>Returns nullable UInt to integer representing the SampleTimeOffset field</returns>
        public UInt16? GetSampleTimeOffset(int index)
        {
            // SampleTimeOffset is an array field, so the index selects one element, with 0 as the
            // first.
            Object val = GetFieldValue(1, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (UInt16)System.Convert.ToUInt16(val);
        }

        
        /// <summary>
        /// Set SampleTimeOffset field</summary>
        /// <param name="index">0 based index of SampleTimeOffset element to set</param>
        /// <param name="sampleTimeOffset_">Nullable field value to be set</param>          
        public void SetSampleTimeOffset(int index, UInt16? sampleTimeOffset_)
        {
            // Writes one element of the array at a 0-based index, the same indexing that
            // GetSampleTimeOffset uses.
            SetFieldValue(1, index, sampleTimeOffset_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Returns the number of elements for CameraExposureFrameTime</summary>
        public int GetNumCameraExposureFrameTime()
        {
            // Returns the element count for the CameraExposureFrameTime array. Use it to bound the
            // index passed to the accessors below.
            return GetNumFieldValues(2, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the CameraExposureFrameTime field</summary>
        /// <returns>Returns nullable float representing the CameraExposureFrameTime field</returns>
        public float? GetCameraExposureFrameTime(int index)
        {
            Object val = GetFieldValue(2, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // The scale is 1, so the multiply leaves the stored value as it is. For example, a
            // stored 40 comes back as 40.0f.
            return (float)System.Convert.ToSingle(val) * (float)1;
        }
        
        /// <summary>
        /// Set CameraExposureFrameTime field</summary>
        /// <param name="cameraExposureFrameTime_">Nullable field value to be set</param>
        public void SetCameraExposureFrameTime(int index, float? cameraExposureFrameTime_)
        {
            SetFieldValue(2, index, cameraExposureFrameTime_, Fit.SubfieldIndexMainField);
        }
        ///<summary>
        /// Retrieves the Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Checksum (252) and Pad (251) sit near the top of the byte range, away from the data
            // fields numbered from 0.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (byte)System.Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set Checksum field</summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Pad field</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (byte)System.Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set Pad field</summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
