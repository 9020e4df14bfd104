using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the SessionConfig profile message.
    /// </summary>
    public class SessionConfigMesg : Mesg
    {
        #region Fields
        /// <summary>
        /// Field numbers of the SessionConfig message
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte StopTimeReset = 0;
            public const byte StartTimeReset = 1;
            public const byte ResetStopTime = 2;
            public const byte ResetFactor = 3;
            /// <summary>
            /// Checksum and Pad sit at 252 and 251, outside the 0..3 range of the message's own
            /// fields, so they are not contiguous with them; Invalid at 255 is never passed to
            /// GetFieldValue or SetFieldValue in this class.
            /// </summary>
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = 255;
        }
        #endregion

        /// <summary>
        /// SessionConfigMesg class constructor
        /// </summary>
        public SessionConfigMesg() : base(Profile.GetMesg(59))
        {
        }

        /// <summary>
        /// SessionConfigMesg class constructor
        /// </summary>
        /// <param name="mesg">A SessionConfig message</param>
        public SessionConfigMesg(Mesg mesg) : base(mesg)
        {
        }

        #region Methods
        ///<summary>
        /// Retrieves the StopTimeReset field
        /// Units: Boolean
        ///</summary>
        /// <returns>Returns nullable byte representing the StopTimeReset field</returns>
        public byte? GetStopTimeReset()
        {
            // The literal 0 must match FieldDefNum.StopTimeReset; the getters and setters pass raw
            // numbers, so renumbering a constant without editing these calls would read and write
            // a different field.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // A null here means the field is absent from this message, and it is passed through as
            // null rather than turned into a default such as 0.
            if(val == null)
            {
                return null;
            }
            // Convert.ToByte throws OverflowException if the stored value is outside 0..255 rather
            // than truncating it, so a widened or corrupted value surfaces as an exception here
            // instead of a wrong flag.
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set StopTimeReset field
        /// Units: Boolean
        /// <param name="stopTimeReset_">Nullable field value to be set</param>
        /// </summary>
        public void SetStopTimeReset(byte? stopTimeReset_)
        {
            // Passing null stores null through the same call, which is how a caller marks the
            // field as absent; the second argument 0 selects the first element of the field.
            SetFieldValue(0, 0, stopTimeReset_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the StartTimeReset field
        /// Units: Boolean
        ///</summary>
        /// <returns>Returns nullable byte representing the StartTimeReset field</returns>
        public byte? GetStartTimeReset()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set StartTimeReset field
        /// Units: Boolean
        /// <param name="startTimeReset_">Nullable field value to be set</param>
        /// </summary>
        public void SetStartTimeReset(byte? startTimeReset_)
        {
            SetFieldValue(1, 0, startTimeReset_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the ResetStopTime field
        /// Units: Seconds
        ///</summary>
        /// <returns>Returns nullable ushort representing the ResetStopTime field</returns>
        public ushort? GetResetStopTime()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // ResetStopTime is the only field widened to ushort, so values up to 65535 seconds
            // survive this conversion, while values above that or below zero throw.
            return Convert.ToUInt16(val);
        }
        
        /// <summary>
        /// Set ResetStopTime field
        /// Units: Seconds
        /// <param name="resetStopTime_">Nullable field value to be set</param>
        /// </summary>
        public void SetResetStopTime(ushort? resetStopTime_)
        {
            SetFieldValue(2, 0, resetStopTime_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the ResetFactor field
        /// Units: enum
        ///</summary>
        /// <returns>Returns nullable byte representing the ResetFactor field</returns>
        public byte? GetResetFactor()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set ResetFactor field
        /// Units: enum
        /// <param name="resetFactor_">Nullable field value to be set</param>
        /// </summary>
        public void SetResetFactor(byte? resetFactor_)
        {
            // The value is stored as a plain byte, so nothing here checks it against the values
            // the enum defines.
            SetFieldValue(3, 0, resetFactor_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Checksum field
        /// Units: None
        ///</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set Checksum field
        /// Units: None
        /// <param name="checksum_">Nullable field value to be set</param>
        /// </summary>
        public void SetChecksum(byte? checksum_)
        {
            // The byte is stored exactly as given; no checksum is computed over the other fields.
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Pad field
        /// Units: bytes
        ///</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set Pad field
        /// Units: bytes
        /// <param name="pad_">Nullable field value to be set</param>
        /// </summary>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
