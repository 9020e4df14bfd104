using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the VideoSettings profile message.
    /// </summary>
    public class VideoSettingsMesg : Mesg
    {
        /// <summary>
        /// VideoSettingsMesg default constructor
        /// </summary>
        public VideoSettingsMesg() : base(Profile.GetMesg(218))
        {
        }

        /// <summary>
        /// VideoSettingsMesg copy constructor
        /// </summary>
        /// <param name="mesg">VideoSettingsMesg to be copied</param>
        public VideoSettingsMesg(Mesg mesg) : base(mesg)
        {
        }

        #region Methods
        
        /// <summary>
        /// Retrieves the Resolution field
        /// </summary>
        /// <returns>Returns nullable byte representing the Resolution field</returns>
        public byte? GetResolution()
        {
            // Field numbers are only unique within one message. Field 0 here is Resolution, not
            // the LeftAntId of VectorSettingsMesg.
            object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }


        /// <summary>
        /// Set Resolution field
        /// </summary>
        /// <param name="resolution_">Nullable field value to be set</param>
        public void SetResolution(byte? resolution_)
        {
            SetFieldValue(0, 0, resolution_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Overlay field
        /// </summary>
        /// <returns>Returns nullable uint representing the Overlay field</returns>
        public uint? GetOverlay()
        {
            object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Overlay is read as uint through Convert.ToUInt32, which throws OverflowException
                // for a negative stored value.
                return Convert.ToUInt32(val);
            }
        }


        /// <summary>
        /// Set Overlay field
        /// </summary>
        /// <param name="overlay_">Nullable field value to be set</param>
        public void SetOverlay(uint? overlay_)
        {
            SetFieldValue(1, 0, overlay_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AutoRecordOnStartup field
        /// </summary>
        /// <returns>Returns nullable Bool representing the AutoRecordOnStartup field</returns>
        public Bool? GetAutoRecordOnStartup()
        {
            object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // As in VectorSettingsMesg, this unboxes rather than converts. The stored object
                // must already unbox to Bool, or the cast throws InvalidCastException.
                return (Bool?)(val);
            }
        }


        /// <summary>
        /// Set AutoRecordOnStartup field
        /// </summary>
        /// <param name="auto_record_on_startup_">Nullable field value to be set</param>
        public void SetAutoRecordOnStartup(Bool? autoRecordOnStartup_)
        {
            SetFieldValue(2, 0, autoRecordOnStartup_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Checksum field
        /// </summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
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
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Pad field
        /// </summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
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
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods

        /// <summary>
        /// These constants must match the field numbers passed in the accessors above. Checksum 252
        /// and Pad 251 share their numbers with VectorSettingsMesg but refer to fields of this
        /// message.
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte Resolution = 0;
            public const byte Overlay = 1;
            public const byte AutoRecordOnStartup = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            /// <summary>
            /// Sentinel from Fit.FieldNumInvalid, not a real field of this message.
            /// </summary>
            public const byte Invalid = Fit.FieldNumInvalid;
        }
    } // Class
} // namespace
