using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the CameraStatus profile message.
    /// </summary>
    public class CameraStatusMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="CameraStatusMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// The Get/Set methods repeat these numbers as literals, so keep both places in step.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte CaseStatus = 0;
            public const byte LensStatus = 1;
            public const byte TimestampMs = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Starts from the profile definition for message 219, which fixes each field's type.
        /// </summary>
        public CameraStatusMesg() : base(Profile.GetMesg(219))
        {
        }

        /// <summary>
        /// Gives typed access to the fields of a message that was decoded generically.
        /// </summary>
        public CameraStatusMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            // Timestamp is a single-value field read at index 0. The raw 32-bit value goes through
            // TimestampToDateTime.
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
            // Stores the raw count from GetTimeStamp, which is the form GetTimestamp expects to
            // read back.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the CaseStatus field</summary>
        /// <returns>Returns nullable byte representing the CaseStatus field</returns>
        public byte? GetCaseStatus()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToByte throws OverflowException for any stored value outside 0..255. The
            // same applies to LensStatus, Checksum and Pad.
            return (byte)System.Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set CaseStatus field</summary>
        /// <param name="caseStatus_">Nullable field value to be set</param>
        public void SetCaseStatus(byte? caseStatus_)
        {
            SetFieldValue(0, 0, caseStatus_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the LensStatus field</summary>
        /// <returns>Returns nullable byte representing the LensStatus field</returns>
        public byte? GetLensStatus()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (byte)System.Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set LensStatus field</summary>
        /// <param name="lensStatus_">Nullable field value to be set</param>
        public void SetLensStatus(byte? lensStatus_)
        {
            SetFieldValue(1, 0, lensStatus_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the TimestampMs field
        /// Units: ms</summary>
        /// <returns>Returns nullable UInt to integer representing the TimestampMs field</returns>
        public UInt16? GetTimestampMs()
        {
            // TimestampMs is field 2 in this message but field 0 in CameraExposureMesg. Do not
            // copy field numbers between the two classes.
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToUInt16 throws OverflowException if the value lies outside 0..65535.
            return (UInt16)System.Convert.ToUInt16(val);
        }
        
        /// <summary>
        /// Set TimestampMs field
        /// Units: ms</summary>
        /// <param name="timestampMs_">Nullable field value to be set</param>
        public void SetTimestampMs(UInt16? timestampMs_)
        {
            SetFieldValue(2, 0, timestampMs_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Field 252 is read at index 0. A null result means no value was stored for it.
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
