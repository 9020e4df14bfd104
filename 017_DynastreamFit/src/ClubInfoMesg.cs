using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the ClubInfo profile message.
    /// </summary>
    public class ClubInfoMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="ClubInfoMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Each accessor repeats these numbers as literals, so any renumbering must be made in
            /// both places.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte ClubIdUpper = 0;
            public const byte ClubIdLower = 1;
            public const byte ClubType = 2;
            public const byte ClubNickname = 3;
            public const byte ShaftFlex = 4;
            public const byte LengthOffset = 5;
            public const byte ClubAverageDistance = 6;
            public const byte ClubAdviceDistance = 7;
            public const byte ClubLoft = 8;
            public const byte ClubLie = 9;
            public const byte ClubDeletedState = 10;
            public const byte FairwayHitPct = 11;
            public const byte FairwayMissLeftPct = 12;
            public const byte FairwayMissRightPct = 13;
            public const byte GreenHitPct = 14;
            public const byte GreenMissLeftPct = 15;
            public const byte GreenMissRightPct = 16;
            public const byte GreenMissLongPct = 17;
            public const byte GreenMissShortPct = 18;
            public const byte ClubMaximumDistance = 19;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Starts from the profile definition for message 173. That definition gives the type and
        /// scale of fields 0 to 19.
        /// </summary>
        public ClubInfoMesg() : base(Profile.GetMesg(173))
        {
        }

        /// <summary>
        /// Wraps a generically decoded message so its club fields can be read with typed getters.
        /// </summary>
        public ClubInfoMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Timestamp is a single-value field. Its raw 32-bit value goes through
            // TimestampToDateTime.
            return TimestampToDateTime((uint)System.Convert.ToUInt32(val));
        }
        
        /// <summary>
        /// Set Timestamp field</summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // Stores the raw 32-bit value from GetTimeStamp, which is what GetTimestamp reads
            // back.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the ClubIdUpper field</summary>
        /// <returns>Returns nullable UInt to integer representing the ClubIdUpper field</returns>
        public UInt32? GetClubIdUpper()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // ClubIdUpper (field 0) and ClubIdLower (field 1) are separate UInt32 fields, each
            // read and written on its own. Convert.ToUInt32 throws OverflowException outside the
            // UInt32 range.
            return (UInt32)System.Convert.ToUInt32(val);
        }
        
        /// <summary>
        /// Set ClubIdUpper field</summary>
        /// <param name="clubIdUpper_">Nullable field value to be set</param>
        public void SetClubIdUpper(UInt32? clubIdUpper_)
        {
            // Setting only one of the two ClubId fields leaves the other field unchanged.
            SetFieldValue(0, 0, clubIdUpper_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the ClubIdLower field</summary>
        /// <returns>Returns nullable UInt to integer representing the ClubIdLower field</returns>
        public UInt32? GetClubIdLower()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (UInt32)System.Convert.ToUInt32(val);
        }
        
        /// <summary>
        /// Set ClubIdLower field</summary>
        /// <param name="clubIdLower_">Nullable field value to be set</param>
        public void SetClubIdLower(UInt32? clubIdLower_)
        {
            SetFieldValue(1, 0, clubIdLower_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the ClubType field</summary>
        /// <returns>Returns nullable GolfClub enum representing the ClubType field</returns>
        public GolfClub? GetClubType()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            // This is an unboxing cast. It works only when the boxed value is a GolfClub or
            // exactly GolfClub's underlying type; any other boxed type throws
            // InvalidCastException. Unlike the numeric getters, no Convert call adjusts the width.
            return (val == null) ? (GolfClub?)null : (GolfClub?)(GolfClub)val;
        }
        
        /// <summary>
        /// Set ClubType field</summary>
        /// <param name="clubType_">Nullable field value to be set</param>
        public void SetClubType(GolfClub? clubType_)
        {
            // Passes the enum value through to SetFieldValue without converting it to a number
            // first.
            SetFieldValue(2, 0, clubType_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the ClubNickname field</summary>
        /// <returns>Returns byte[] representing the ClubNickname field</returns>
        public byte[] GetClubNickname()
        {
            // Remove the trailing \0 when returning ByteArray
            byte[] data = (byte[])GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            // A missing ClubNickname gives null, not an empty array.
            if (data == null)
            {
                return null;
            }
            // Removes the last byte whatever it holds, on the assumption that it is the
            // terminator. For example, stored "7i\0" (3 bytes) comes back as 2 bytes.
            return data.Take(data.Length - 1).ToArray();
        }

        /// <summary>
        /// Retrieves the ClubNickname field</summary>
        /// <returns>Returns String representing the ClubNickname field</returns>
        public String GetClubNicknameAsString()
        {
            byte[] data = (byte[])GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            // Decodes all bytes but the last as UTF-8. A stored "7i\0" therefore becomes "7i".
            return (data == null) ? null : System.Text.Encoding.UTF8.GetString(data, 0, (int)data.Length - 1);
        }

        /// <summary>
        /// Set ClubNickname field</summary>
        /// <param name="clubNickname_">Field value to be set</param>
        public void SetClubNickname(String clubNickname_)
        {
            // EncodedStrings are expected to contain the trailing \0 after using GetBytes
            byte[] encodedString = System.Text.Encoding.UTF8.GetBytes(clubNickname_);
            // The extra trailing byte stays 0 and serves as the terminator the getters strip. For
            // example, "Driver" encodes to 6 bytes and is stored as 7. An empty string is stored
            // as one 0 byte.
            byte[] array = new byte[encodedString.Length + 1];
            encodedString.CopyTo(array, 0);
            
            SetFieldValue(3, 0, array, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Stores the bytes unchanged, with no terminator appended. Since both getters drop the
        /// last byte, the caller must supply the terminator.
        /// </summary>
        public void SetClubNickname(byte[] clubNickname_)
        {
            SetFieldValue(3, 0, clubNickname_, Fit.SubfieldIndexMainField);
        }
        ///<summary>
        /// Retrieves the ShaftFlex field</summary>
        /// <returns>Returns nullable ShaftFlex enum representing the ShaftFlex field</returns>
        public ShaftFlex? GetShaftFlex()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            // This unboxing cast needs the boxed value to be ShaftFlex or exactly its underlying
            // type; otherwise it throws InvalidCastException.
            return (val == null) ? (ShaftFlex?)null : (ShaftFlex?)(ShaftFlex)val;
        }
        
        /// <summary>
        /// Set ShaftFlex field</summary>
        /// <param name="shaftFlex_">Nullable field value to be set</param>
        public void SetShaftFlex(ShaftFlex? shaftFlex_)
        {
            // The nullable enum goes to SetFieldValue as is.
            SetFieldValue(4, 0, shaftFlex_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the LengthOffset field</summary>
        /// <returns>Returns nullable float representing the LengthOffset field</returns>
        public float? GetLengthOffset()
        {
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // The scale is 1, so the value is returned exactly as stored. For example, a stored 2
            // gives 2.0f. The same holds for the average, advice and maximum distance, loft and
            // lie getters.
            return (float)System.Convert.ToSingle(val) * (float)1;
        }
        
        /// <summary>
        /// Set LengthOffset field</summary>
        /// <param name="lengthOffset_">Nullable field value to be set</param>
        public void SetLengthOffset(float? lengthOffset_)
        {
            // The value is written as given. Keep it consistent with the scale of 1 used when
            // reading it back.
            SetFieldValue(5, 0, lengthOffset_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the ClubAverageDistance field</summary>
        /// <returns>Returns nullable float representing the ClubAverageDistance field</returns>
        public float? GetClubAverageDistance()
        {
            Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // ClubAverageDistance is field 6. Multiplying by 1 leaves the stored value unchanged.
            return (float)System.Convert.ToSingle(val) * (float)1;
        }
        
        /// <summary>
        /// Set ClubAverageDistance field</summary>
        /// <param name="clubAverageDistance_">Nullable field value to be set</param>
        public void SetClubAverageDistance(float? clubAverageDistance_)
        {
            SetFieldValue(6, 0, clubAverageDistance_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the ClubAdviceDistance field</summary>
        /// <returns>Returns nullable float representing the ClubAdviceDistance field</returns>
        public float? GetClubAdviceDistance()
        {
            Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // ClubAdviceDistance is field 7, read with a scale of 1.
            return (float)System.Convert.ToSingle(val) * (float)1;
        }
        
        /// <summary>
        /// Set ClubAdviceDistance field</summary>
        /// <param name="clubAdviceDistance_">Nullable field value to be set</param>
        public void SetClubAdviceDistance(float? clubAdviceDistance_)
        {
            SetFieldValue(7, 0, clubAdviceDistance_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the ClubLoft field</summary>
        /// <returns>Returns nullable float representing the ClubLoft field</returns>
        public float? GetClubLoft()
        {
            Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // ClubLoft is field 8. With a scale of 1 the stored number comes back unchanged.
            return (float)System.Convert.ToSingle(val) * (float)1;
        }
        
        /// <summary>
        /// Set ClubLoft field</summary>
        /// <param name="clubLoft_">Nullable field value to be set</param>
        public void SetClubLoft(float? clubLoft_)
        {
            SetFieldValue(8, 0, clubLoft_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the ClubLie field</summary>
        /// <returns>Returns nullable float representing the ClubLie field</returns>
        public float? GetClubLie()
        {
            Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // ClubLie is field 9, read with the same scale of 1 as ClubLoft.
            return (float)System.Convert.ToSingle(val) * (float)1;
        }
        
        /// <summary>
        /// Set ClubLie field</summary>
        /// <param name="clubLie_">Nullable field value to be set</param>
        public void SetClubLie(float? clubLie_)
        {
            SetFieldValue(9, 0, clubLie_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the ClubDeletedState field</summary>
        /// <returns>Returns nullable Bool enum representing the ClubDeletedState field</returns>
        public Bool? GetClubDeletedState()
        {
            Object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
            // Bool here is the enum type, not System.Boolean. This unboxing cast throws
            // InvalidCastException unless the boxed value is a Bool or exactly its underlying
            // type.
            return (val == null) ? (Bool?)null : (Bool?)(Bool)val;
        }
        
        /// <summary>
        /// Set ClubDeletedState field</summary>
        /// <param name="clubDeletedState_">Nullable field value to be set</param>
        public void SetClubDeletedState(Bool? clubDeletedState_)
        {
            // Takes the Bool enum rather than a .NET bool, so callers must pass an enum value.
            SetFieldValue(10, 0, clubDeletedState_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the FairwayHitPct field</summary>
        /// <returns>Returns nullable byte representing the FairwayHitPct field</returns>
        public byte? GetFairwayHitPct()
        {
            Object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // The percentage fields (11 to 18) are each one byte. Convert.ToByte throws
            // OverflowException above 255, and this accessor does not keep the value within
            // 0..100.
            return (byte)System.Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set FairwayHitPct field</summary>
        /// <param name="fairwayHitPct_">Nullable field value to be set</param>
        public void SetFairwayHitPct(byte? fairwayHitPct_)
        {
            // Any byte 0..255 can be passed. Nothing in this setter limits it to a percentage, and
            // nothing here relates it to the miss percentages.
            SetFieldValue(11, 0, fairwayHitPct_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the FairwayMissLeftPct field</summary>
        /// <returns>Returns nullable byte representing the FairwayMissLeftPct field</returns>
        public byte? GetFairwayMissLeftPct()
        {
            Object val = GetFieldValue(12, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (byte)System.Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set FairwayMissLeftPct field</summary>
        /// <param name="fairwayMissLeftPct_">Nullable field value to be set</param>
        public void SetFairwayMissLeftPct(byte? fairwayMissLeftPct_)
        {
            SetFieldValue(12, 0, fairwayMissLeftPct_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the FairwayMissRightPct field</summary>
        /// <returns>Returns nullable byte representing the FairwayMissRightPct field</returns>
        public byte? GetFairwayMissRightPct()
        {
            Object val = GetFieldValue(13, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (byte)System.Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set FairwayMissRightPct field</summary>
        /// <param name="fairwayMissRightPct_">Nullable field value to be set</param>
        public void SetFairwayMissRightPct(byte? fairwayMissRightPct_)
        {
            SetFieldValue(13, 0, fairwayMissRightPct_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the GreenHitPct field</summary>
        /// <returns>Returns nullable byte representing the GreenHitPct field</returns>
        public byte? GetGreenHitPct()
        {
            Object val = GetFieldValue(14, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // GreenHitPct is field 14, one of the five green percentages in fields 14 to 18.
            return (byte)System.Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set GreenHitPct field</summary>
        /// <param name="greenHitPct_">Nullable field value to be set</param>
        public void SetGreenHitPct(byte? greenHitPct_)
        {
            SetFieldValue(14, 0, greenHitPct_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the GreenMissLeftPct field</summary>
        /// <returns>Returns nullable byte representing the GreenMissLeftPct field</returns>
        public byte? GetGreenMissLeftPct()
        {
            Object val = GetFieldValue(15, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (byte)System.Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set GreenMissLeftPct field</summary>
        /// <param name="greenMissLeftPct_">Nullable field value to be set</param>
        public void SetGreenMissLeftPct(byte? greenMissLeftPct_)
        {
            SetFieldValue(15, 0, greenMissLeftPct_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the GreenMissRightPct field</summary>
        /// <returns>Returns nullable byte representing the GreenMissRightPct field</returns>
        public byte? GetGreenMissRightPct()
        {
            Object val = GetFieldValue(16, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (byte)System.Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set GreenMissRightPct field</summary>
        /// <param name="greenMissRightPct_">Nullable field value to be set</param>
        public void SetGreenMissRightPct(byte? greenMissRightPct_)
        {
            SetFieldValue(16, 0, greenMissRightPct_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the GreenMissLongPct field</summary>
        /// <returns>Returns nullable byte representing the GreenMissLongPct field</returns>
        public byte? GetGreenMissLongPct()
        {
            Object val = GetFieldValue(17, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (byte)System.Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set GreenMissLongPct field</summary>
        /// <param name="greenMissLongPct_">Nullable field value to be set</param>
        public void SetGreenMissLongPct(byte? greenMissLongPct_)
        {
            SetFieldValue(17, 0, greenMissLongPct_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the GreenMissShortPct field</summary>
        /// <returns>Returns nullable byte representing the GreenMissShortPct field</returns>
        public byte? GetGreenMissShortPct()
        {
            Object val = GetFieldValue(18, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (byte)System.Convert.ToByte(val);
        }
        
        /// <summary>
        /// Set GreenMissShortPct field</summary>
        /// <param name="greenMissShortPct_">Nullable field value to be set</param>
        public void SetGreenMissShortPct(byte? greenMissShortPct_)
        {
            SetFieldValue(18, 0, greenMissShortPct_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the ClubMaximumDistance field</summary>
        /// <returns>Returns nullable float representing the ClubMaximumDistance field</returns>
        public float? GetClubMaximumDistance()
        {
            Object val = GetFieldValue(19, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // ClubMaximumDistance is field 19, the highest data field in this message, read with a
            // scale of 1.
            return (float)System.Convert.ToSingle(val) * (float)1;
        }
        
        /// <summary>
        /// Set ClubMaximumDistance field</summary>
        /// <param name="clubMaximumDistance_">Nullable field value to be set</param>
        public void SetClubMaximumDistance(float? clubMaximumDistance_)
        {
            SetFieldValue(19, 0, clubMaximumDistance_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Checksum (252) and Pad (251) are single bytes stored apart from the data fields 0 to
            // 19.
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
