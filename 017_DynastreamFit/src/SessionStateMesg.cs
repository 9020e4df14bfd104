using System;
namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the SessionState profile message.
    /// </summary>
    public class SessionStateMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="SessionStateMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte StartTime = 0;
            public const byte StopTime = 1;
            /// <summary>
            /// Checksum and pad use the high numbers 252 and 251, apart from the data fields 0 and
            /// 1. The accessors hard-code these numbers, so a change here must be repeated there.
            /// </summary>
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition for global message number 60. The
        /// field numbers in FieldDefNum and in the accessors below must match that definition.
        /// </summary>
        public SessionStateMesg() : base(Profile.GetMesg(60))
        {
        }

        /// <summary>
        /// Wraps an already decoded message, such as one read from a file, so the typed accessors
        /// below can read its fields.
        /// </summary>
        public SessionStateMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the StartTime field
        /// </summary>
        /// <returns>Returns byte representing the StartTime field</returns>
        public byte? GetStartTime()
        {
            // Reads element 0 of the main field, with no sub-field interpretation. A null from
            // GetFieldValue is passed on as null rather than turned into zero.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToByte throws OverflowException if the stored value lies outside 0..255.
                return Convert.ToByte(val);
            }
        }

        /// <summary>
        /// Set StartTime field
        /// </summary>
        /// <param name="startTime_">byte representing the startTime field</param>
        public void SetStartTime(byte? startTime_)
        {
            // Null is handed straight to SetFieldValue, which decides what an absent value means.
            SetFieldValue(0, 0, startTime_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the StopTime field
        /// </summary>
        /// <returns>Returns ushort representing the StopTime field</returns>
        public ushort? GetStopTime()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToUInt16 throws OverflowException for values outside 0..65535.
                return Convert.ToUInt16(val);
            }
        }

        /// <summary>
        /// Set StopTime field
        /// </summary>
        /// <param name="stopTime_">ushort representing the stopTime field</param>
        public void SetStopTime(ushort? stopTime_)
        {
            SetFieldValue(1, 0, stopTime_, Fit.SubfieldIndexMainField);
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
