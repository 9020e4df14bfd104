using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the MusicUserBehavior profile message.
    /// </summary>
    public class MusicUserBehaviorMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="MusicUserBehaviorMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte Timestamp = 253;
            public const byte MusicEvent = 0;
            public const byte MusicPopup = 1;
            public const byte MusicSource = 2;
            public const byte MusicEntryPoint = 3;
            public const byte HeadphonePairingEntryPoint = 4;
            public const byte MusicCategory = 5;
            public const byte MusicProvider = 6;
            public const byte CiqAppId = 7;
            public const byte NumSongs = 8;
            public const byte HpName = 9;
            public const byte Address = 10;
            public const byte MusicOptionEntryPoint = 11;
            public const byte MusicSourceEntryPoint = 12;
            public const byte MusicStorage = 13;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds the message from the profile definition for message number 292.
        /// </summary>
        public MusicUserBehaviorMesg() : base(Profile.GetMesg(292))
        {
        }

        /// <summary>
        /// Wraps an already decoded generic message for typed access to the music usage fields.
        /// </summary>
        public MusicUserBehaviorMesg(Mesg mesg) : base(mesg)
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
            // Unlike MusicPlayerEventMesg, which uses field 0, this message stores its timestamp
            // at field number 253.
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // The raw value counts whole seconds since 1989-12-31 00:00 UTC. For example, a
                // raw value of 86400 means 1990-01-01 00:00 UTC.
                return TimestampToDateTime(Convert.ToUInt32(val));
            }
        }

        /// <summary>
        /// Set Timestamp field
        /// Units: s
        /// Comment: Whole 1 second part of UTC timestamp (seconds since 12/31/1989 00:00 UTC)
        /// </summary>
        /// <param name="timestamp_"> Timestamp field value. This parameter cannot be null.</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // The timestamp is stored as whole seconds since the FIT epoch, so fractions of a
            // second are lost.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the MusicEvent field
        /// Comment: bitfield for the music user behavior events
        /// </summary>
        /// <returns>Returns nullable UInt32 representing the MusicEvent field</returns>
        public uint? GetMusicEvent()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // The music event is a bitfield and is returned as a plain uint, so callers test
                // individual bits themselves.
                return Convert.ToUInt32(val);
            }
        }

        /// <summary>
        /// Set MusicEvent field
        /// Comment: bitfield for the music user behavior events
        /// </summary>
        /// <param name="musicEvent_"> MusicEvent field value. This parameter may contain null or possibly invalid values.</param>
        public void SetMusicEvent(uint? musicEvent_)
        {
            SetFieldValue(0, 0, musicEvent_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the MusicPopup field
        /// Comment: bitfield for the different pop ups that can occur
        /// </summary>
        /// <returns>Returns nullable MusicPopup enum representing the MusicPopup field</returns>
        public MusicPopup? GetMusicPopup()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            // The popup value is a bitfield that is cast to a single enum value. Combined bits
            // remain available through the numeric value.
            return (val == null) ? (MusicPopup?) null : (MusicPopup)val;
        }

        /// <summary>
        /// Set MusicPopup field
        /// Comment: bitfield for the different pop ups that can occur
        /// </summary>
        /// <param name="musicPopup_"> MusicPopup field value. This parameter may contain null or possibly invalid values.</param>
        public void SetMusicPopup(MusicPopup? musicPopup_)
        {
            SetFieldValue(1, 0, musicPopup_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the MusicSource field
        /// </summary>
        /// <returns>Returns nullable MusicSource enum representing the MusicSource field</returns>
        public MusicSource? GetMusicSource()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (MusicSource?) null : (MusicSource)val;
        }

        /// <summary>
        /// Set MusicSource field
        /// Comment: These are preset "enums" (defined by the protocol)
        /// </summary>
        /// <param name="musicSource_"> MusicSource field value. This parameter may contain null or possibly invalid values.</param>
        public void SetMusicSource(MusicSource? musicSource_)
        {
            SetFieldValue(2, 0, musicSource_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the MusicEntryPoint field
        /// </summary>
        /// <returns>Returns nullable MusicEntryPoint enum representing the MusicEntryPoint field</returns>
        public MusicEntryPoint? GetMusicEntryPoint()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (MusicEntryPoint?) null : (MusicEntryPoint)val;
        }

        /// <summary>
        /// Set MusicEntryPoint field
        /// </summary>
        /// <param name="musicEntryPoint_"> MusicEntryPoint field value. This parameter may contain null or possibly invalid values.</param>
        public void SetMusicEntryPoint(MusicEntryPoint? musicEntryPoint_)
        {
            SetFieldValue(3, 0, musicEntryPoint_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the HeadphonePairingEntryPoint field
        /// </summary>
        /// <returns>Returns nullable HeadphonePairingEntryPoint enum representing the HeadphonePairingEntryPoint field</returns>
        public HeadphonePairingEntryPoint? GetHeadphonePairingEntryPoint()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (HeadphonePairingEntryPoint?) null : (HeadphonePairingEntryPoint)val;
        }

        /// <summary>
        /// Set HeadphonePairingEntryPoint field
        /// </summary>
        /// <param name="headphonePairingEntryPoint_"> HeadphonePairingEntryPoint field value. This parameter may contain null or possibly invalid values.</param>
        public void SetHeadphonePairingEntryPoint(HeadphonePairingEntryPoint? headphonePairingEntryPoint_)
        {
            SetFieldValue(4, 0, headphonePairingEntryPoint_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the MusicCategory field
        /// </summary>
        /// <returns>Returns nullable MusicCategory enum representing the MusicCategory field</returns>
        public MusicCategory? GetMusicCategory()
        {
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (MusicCategory?) null : (MusicCategory)val;
        }

        /// <summary>
        /// Set MusicCategory field
        /// Comment: Terra only
        /// </summary>
        /// <param name="musicCategory_"> MusicCategory field value. This parameter may contain null or possibly invalid values.</param>
        public void SetMusicCategory(MusicCategory? musicCategory_)
        {
            SetFieldValue(5, 0, musicCategory_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the number of valid MusicProvider fields
        /// </summary>
        /// <returns>The number of valid MusicProvider fields</returns>
        public int GetNumMusicProvider()
        {
            // Field 6 holds several strings. This returns the count of provider entries, which
            // bounds the index used by the accessors below.
            return GetNumFieldValues(6, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the MusicProvider field
        /// Comment: CIQ only; indicates the third-party application to which a behavior event is associated
        /// </summary>
        /// <returns>Returns byte[] representing the MusicProvider field</returns>
        public byte[] GetMusicProvider(int index)
        {
            byte[] data = (byte[])GetFieldValue(6, index, Fit.SubfieldIndexMainField);
            if (data == null)
                return null;
            // Strips the trailing zero terminator from the entry at the given index only.
            return data.Take(data.Length - 1).ToArray();
        }

        /// <summary>
        /// Retrieves the MusicProvider field
        /// Comment: CIQ only; indicates the third-party application to which a behavior event is associated
        /// </summary>
        /// <param name="index"></param>
        /// <returns>Returns String representing the MusicProvider field</returns>
        public String GetMusicProviderAsString(int index)
        {
            byte[] data = (byte[])GetFieldValue(6, index, Fit.SubfieldIndexMainField);
            if (data == null)
                return null;
            else
                return Encoding.UTF8.GetString(data, 0, data.Length - 1);
        }

        /// <summary>
        /// Set MusicProvider field
        /// Comment: CIQ only; indicates the third-party application to which a behavior event is associated
        /// </summary>
        /// <param name="index"></param>
        /// <param name="musicProvider_"> MusicProvider field value. This parameter may contain null or possibly invalid values.</param>
        public void SetMusicProvider(int index, String musicProvider_)
        {
            // The encoded length can exceed the character count for non-ASCII text.
            byte[] rawMusicProvider = Encoding.UTF8.GetBytes(musicProvider_);
            // The extra zero byte terminates this entry. For "App", the entry becomes {0x41, 0x70,
            // 0x70, 0x00}.
            byte[] dataMusicProvider = new byte[rawMusicProvider.Length + 1];
            rawMusicProvider.CopyTo(dataMusicProvider, 0);

            SetFieldValue(6, index, dataMusicProvider, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Stores the bytes unchanged. The getters drop the final byte, so the caller must supply
        /// the terminator.
        /// </summary>
        public void SetMusicProvider(int index, byte[] musicProvider_)
        {
            SetFieldValue(6, index, musicProvider_, Fit.SubfieldIndexMainField);
        }

        
        /// <summary>
        /// Retrieves the number of valid CiqAppId fields
        /// </summary>
        /// <returns>The number of valid CiqAppId fields</returns>
        public int GetNumCiqAppId()
        {
            // Field 7 is a byte array. Per the profile, an 8-character ID would give a count of 8
            // here.
            return GetNumFieldValues(7, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the CiqAppId field
        /// Comment: Content IQ only; 8 characeter length, indicates the specific Content IQ 3rd party application.
        /// </summary>
        /// <returns>Returns nullable Byte representing the CiqAppId field</returns>
        public byte? GetCiqAppId(int index)
        {
            // Returns one byte of the app ID. Callers rebuild the full ID by reading indices 0
            // through GetNumCiqAppId() - 1.
            Object val = GetFieldValue(7, index, Fit.SubfieldIndexMainField);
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
        /// Set CiqAppId field
        /// Comment: Content IQ only; 8 characeter length, indicates the specific Content IQ 3rd party application.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="ciqAppId_"> CiqAppId field value. This parameter may contain null or possibly invalid values.</param>
        public void SetCiqAppId(int index, Byte? ciqAppId_)
        {
            // Each byte of the app ID is set individually by index.
            SetFieldValue(7, index, ciqAppId_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the NumSongs field
        /// </summary>
        /// <returns>Returns nullable UInt32 representing the NumSongs field</returns>
        public uint? GetNumSongs()
        {
            Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt32(val);
            }
        }

        /// <summary>
        /// Set NumSongs field
        /// Comment: Indicates the number of songs on the device.
        /// </summary>
        /// <param name="numSongs_"> NumSongs field value. This parameter may contain null or possibly invalid values.</param>
        public void SetNumSongs(uint? numSongs_)
        {
            SetFieldValue(8, 0, numSongs_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the number of valid HpName fields
        /// </summary>
        /// <returns>The number of valid HpName fields</returns>
        public int GetNumHpName()
        {
            // Field 9 holds several headphone name strings, one per index.
            return GetNumFieldValues(9, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the HpName field
        /// Comment: Headphone device name
        /// </summary>
        /// <returns>Returns byte[] representing the HpName field</returns>
        public byte[] GetHpName(int index)
        {
            byte[] data = (byte[])GetFieldValue(9, index, Fit.SubfieldIndexMainField);
            if (data == null)
                return null;
            // Removes the trailing terminator from the name at the given index.
            return data.Take(data.Length - 1).ToArray();
        }

        /// <summary>
        /// Retrieves the HpName field
        /// Comment: Headphone device name
        /// </summary>
        /// <param name="index"></param>
        /// <returns>Returns String representing the HpName field</returns>
        public String GetHpNameAsString(int index)
        {
            byte[] data = (byte[])GetFieldValue(9, index, Fit.SubfieldIndexMainField);
            if (data == null)
                return null;
            else
                return Encoding.UTF8.GetString(data, 0, data.Length - 1);
        }

        /// <summary>
        /// Set HpName field
        /// Comment: Headphone device name
        /// </summary>
        /// <param name="index"></param>
        /// <param name="hpName_"> HpName field value. This parameter may contain null or possibly invalid values.</param>
        public void SetHpName(int index, String hpName_)
        {
            byte[] rawHpName = Encoding.UTF8.GetBytes(hpName_);
            // Allocates one extra zero byte to terminate the name. For "HP", the entry becomes
            // {0x48, 0x50, 0x00}.
            byte[] dataHpName = new byte[rawHpName.Length + 1];
            rawHpName.CopyTo(dataHpName, 0);

            SetFieldValue(9, index, dataHpName, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Stores the bytes as given, without adding a terminator. The getters assume the last byte
        /// is one.
        /// </summary>
        public void SetHpName(int index, byte[] hpName_)
        {
            SetFieldValue(9, index, hpName_, Fit.SubfieldIndexMainField);
        }

        
        /// <summary>
        /// Retrieves the number of valid Address fields
        /// </summary>
        /// <returns>The number of valid Address fields</returns>
        public int GetNumAddress()
        {
            // Field 10 is a byte array holding the headphone address. This returns how many
            // address bytes are present.
            return GetNumFieldValues(10, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Address field
        /// Comment: Headphone device address
        /// </summary>
        /// <returns>Returns nullable Byte representing the Address field</returns>
        public byte? GetAddress(int index)
        {
            // Reads a single address byte. The full address is read one index at a time.
            Object val = GetFieldValue(10, index, Fit.SubfieldIndexMainField);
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
        /// Set Address field
        /// Comment: Headphone device address
        /// </summary>
        /// <param name="index"></param>
        /// <param name="address_"> Address field value. This parameter may contain null or possibly invalid values.</param>
        public void SetAddress(int index, Byte? address_)
        {
            SetFieldValue(10, index, address_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the MusicOptionEntryPoint field
        /// </summary>
        /// <returns>Returns nullable MusicOptionEntryPoint enum representing the MusicOptionEntryPoint field</returns>
        public MusicOptionEntryPoint? GetMusicOptionEntryPoint()
        {
            Object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (MusicOptionEntryPoint?) null : (MusicOptionEntryPoint)val;
        }

        /// <summary>
        /// Set MusicOptionEntryPoint field
        /// Comment: Indicates the location of Music Settings screen entry point
        /// </summary>
        /// <param name="musicOptionEntryPoint_"> MusicOptionEntryPoint field value. This parameter may contain null or possibly invalid values.</param>
        public void SetMusicOptionEntryPoint(MusicOptionEntryPoint? musicOptionEntryPoint_)
        {
            SetFieldValue(11, 0, musicOptionEntryPoint_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the MusicSourceEntryPoint field
        /// </summary>
        /// <returns>Returns nullable MusicSourceEntryPoint enum representing the MusicSourceEntryPoint field</returns>
        public MusicSourceEntryPoint? GetMusicSourceEntryPoint()
        {
            Object val = GetFieldValue(12, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (MusicSourceEntryPoint?) null : (MusicSourceEntryPoint)val;
        }

        /// <summary>
        /// Set MusicSourceEntryPoint field
        /// Comment: Indicates the location of music source settings entry point
        /// </summary>
        /// <param name="musicSourceEntryPoint_"> MusicSourceEntryPoint field value. This parameter may contain null or possibly invalid values.</param>
        public void SetMusicSourceEntryPoint(MusicSourceEntryPoint? musicSourceEntryPoint_)
        {
            SetFieldValue(12, 0, musicSourceEntryPoint_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the MusicStorage field
        /// Comment: Indicates the size of the exported music storage
        /// </summary>
        /// <returns>Returns nullable UInt32 representing the MusicStorage field</returns>
        public uint? GetMusicStorage()
        {
            Object val = GetFieldValue(13, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // The storage size is returned as a raw uint, with no scaling applied by this
                // accessor.
                return Convert.ToUInt32(val);
            }
        }

        /// <summary>
        /// Set MusicStorage field
        /// Comment: Indicates the size of the exported music storage
        /// </summary>
        /// <param name="musicStorage_"> MusicStorage field value. This parameter may contain null or possibly invalid values.</param>
        public void SetMusicStorage(uint? musicStorage_)
        {
            SetFieldValue(13, 0, musicStorage_, Fit.SubfieldIndexMainField);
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
                // Convert.ToByte throws OverflowException if the stored value lies outside 0..255.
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
