using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the MusicPlayerSettings profile message.
    /// </summary>
    public class MusicPlayerSettingsMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="MusicPlayerSettingsMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte MusicSource = 0;
            public const byte MusicSourceData = 1;
            public const byte ChannelType = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds the message from the profile definition for message number 242.
        /// </summary>
        public MusicPlayerSettingsMesg() : base(Profile.GetMesg(242))
        {
        }

        /// <summary>
        /// Wraps an already decoded generic message for typed access to the music player settings.
        /// </summary>
        public MusicPlayerSettingsMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods


        /// <summary>
        /// Retrieves the MusicSource field
        /// </summary>
        /// <returns>Returns nullable MusicSource enum representing the MusicSource field</returns>
        public MusicSource? GetMusicSource()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (MusicSource?) null : (MusicSource)val;
        }

        /// <summary>
        /// Set MusicSource field
        /// Comment: These are preset       "enums" ( defined by the protocol )
        /// </summary>
        /// <param name="musicSource_"> MusicSource field value. This parameter may contain null or possibly invalid values.</param>
        public void SetMusicSource(MusicSource? musicSource_)
        {
            SetFieldValue(0, 0, musicSource_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the number of valid MusicSourceData fields
        /// </summary>
        /// <returns>The number of valid MusicSourceData fields</returns>
        public int GetNumMusicSourceData()
        {
            // Field 1 is an array of single bytes. This returns how many elements it currently
            // holds, which is the upper bound for the index argument.
            return GetNumFieldValues(1, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the MusicSourceData field
        /// Comment: If MusicSource is SOURCE_TERRA then this will be the 3 character station ID; If MusicSource is SOURCE_CIQ then this will be the app ID
        /// </summary>
        /// <returns>Returns nullable Byte representing the MusicSourceData field</returns>
        public byte? GetMusicSourceData(int index)
        {
            // The index selects one byte of the source data. Each call returns only one element,
            // so a 3-character station ID needs indices 0, 1 and 2.
            Object val = GetFieldValue(1, index, Fit.SubfieldIndexMainField);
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
        /// Set MusicSourceData field
        /// Comment: If MusicSource is SOURCE_TERRA then this will be the 3 character station ID; If MusicSource is SOURCE_CIQ then this will be the app ID
        /// </summary>
        /// <param name="index"></param>
        /// <param name="musicSourceData_"> MusicSourceData field value. This parameter may contain null or possibly invalid values.</param>
        public void SetMusicSourceData(int index, Byte? musicSourceData_)
        {
            // Each element is written separately. Filling a 3-character ID therefore takes three
            // calls, with indices 0 to 2.
            SetFieldValue(1, index, musicSourceData_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the ChannelType field
        /// </summary>
        /// <returns>Returns nullable MusicChannels enum representing the ChannelType field</returns>
        public MusicChannels? GetChannelType()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            // The channel type is described as a bitfield, but the value is still cast to a single
            // MusicChannels value. Combined flags come through as the underlying number.
            return (val == null) ? (MusicChannels?) null : (MusicChannels)val;
        }

        /// <summary>
        /// Set ChannelType field
        /// Comment: If MusicSource is SOURCE_TERRA then this will be a bitfield that allows customization of the "channel" used
        /// </summary>
        /// <param name="channelType_"> ChannelType field value. This parameter may contain null or possibly invalid values.</param>
        public void SetChannelType(MusicChannels? channelType_)
        {
            // The meaning of the channel type depends on MusicSource. The profile describes it as
            // a bitfield only for the SOURCE_TERRA source.
            SetFieldValue(2, 0, channelType_, Fit.SubfieldIndexMainField);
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
