using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the MusicPlayerEvent profile message.
    /// </summary>
    public class MusicPlayerEventMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="MusicPlayerEventMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte Timestamp = 0;
            public const byte MusicPlayerState = 1;
            public const byte SongTime = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds the message from the profile definition for message number 244.
        /// </summary>
        public MusicPlayerEventMesg() : base(Profile.GetMesg(244))
        {
        }

        /// <summary>
        /// Wraps an already decoded generic message for typed access to the music player event
        /// fields.
        /// </summary>
        public MusicPlayerEventMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods


        /// <summary>
        /// Retrieves the Timestamp field
        /// Units: s
        /// </summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // The raw value is a count of whole seconds since the FIT epoch of 1989-12-31
                // 00:00 UTC, and TimestampToDateTime converts that count to a DateTime.
                return TimestampToDateTime(Convert.ToUInt32(val));
            }
        }

        /// <summary>
        /// Set Timestamp field
        /// Units: s
        /// Comment: Whole second part of UTC timestamp (seconds since 12/31/1989 00:00 UTC)
        /// </summary>
        /// <param name="timestamp_"> Timestamp field value. This parameter cannot be null.</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // GetTimeStamp converts the DateTime back to whole seconds since the same epoch, so
            // any fraction of a second is not kept.
            SetFieldValue(0, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the MusicPlayerState field
        /// </summary>
        /// <returns>Returns nullable MusicPlayerEvent enum representing the MusicPlayerState field</returns>
        public MusicPlayerEvent? GetMusicPlayerState()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            // A non-null value is cast directly to the enum, so the stored object must carry the
            // enum's underlying type.
            return (val == null) ? (MusicPlayerEvent?) null : (MusicPlayerEvent)val;
        }

        /// <summary>
        /// Set MusicPlayerState field
        /// </summary>
        /// <param name="musicPlayerState_"> MusicPlayerState field value. This parameter may contain null or possibly invalid values.</param>
        public void SetMusicPlayerState(MusicPlayerEvent? musicPlayerState_)
        {
            SetFieldValue(1, 0, musicPlayerState_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the SongTime field
        /// Units: s
        /// </summary>
        /// <returns>Returns nullable ushort representing the SongTime field</returns>
        public ushort? GetSongTime()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // The song time is in whole seconds. Values above 65535 do not fit and make
                // Convert.ToUInt16 throw OverflowException.
                return Convert.ToUInt16(val);
            }
        }

        /// <summary>
        /// Set SongTime field
        /// Units: s
        /// </summary>
        /// <param name="songTime_"> SongTime field value. This parameter may contain null or possibly invalid values.</param>
        public void SetSongTime(ushort? songTime_)
        {
            SetFieldValue(2, 0, songTime_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Checksum field
        /// </summary>
        /// <returns>Returns nullable Byte representing the Checksum field</returns>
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
        /// <param name="checksum_"> Checksum field value. This parameter may contain null or possibly invalid values.</param>
        public void SetChecksum(Byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Pad field
        /// </summary>
        /// <returns>Returns nullable Byte representing the Pad field</returns>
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
        /// <param name="pad_"> Pad field value. This parameter may contain null or possibly invalid values.</param>
        public void SetPad(Byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
