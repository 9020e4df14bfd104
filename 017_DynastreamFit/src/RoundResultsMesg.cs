using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dynastream.Fit
{
    /// <summary>
    /// RoundResultsMesg message
    /// </summary>
    public class RoundResultsMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// RoundResultsMesg default constructor
        /// </summary>
        public RoundResultsMesg() : base(Profile.GetMesg(191))
        {
        }

        /// <summary>
        /// RoundResultsMesg constructor
        /// </summary>
        /// <param name="mesg">A generic message to be copied.</param>
        public RoundResultsMesg(Mesg mesg) : base(mesg)
        {
        }

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field
        /// Units: s
        /// Comment: </summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {

            // Field 253 of the results message uses the same conversion and null rule as in
            // RoundInfoMesg.
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (DateTime)null;
            }
            else
            {
                return TimestampToDateTime(Convert.ToUInt32(val));
            }
        }

        /// <summary>
        /// Set Timestamp field
        /// </summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // The timestamp is stored in the raw form produced by GetTimeStamp.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the PlayerName field
        /// Units: 
        /// Comment: The name of the
        /// player. 20 character String.</summary>
        /// <returns>Returns byte[] representing the PlayerName field</returns>
        public byte[] GetPlayerName()
        {
            // The player name is in field 0, with one trailing terminator byte that is always
            // dropped.
            byte[] data = (byte[])(GetFieldValue(0, 0, Fit.SubfieldIndexMainField));
            if (data == null)
                return null;
            return data.Take(data.Length - 1).ToArray();
        }

        ///<summary>
        /// Retrieves the PlayerName field
        /// Units: 
        /// Comment: The name of the
        /// player. 20 character String.</summary>
        /// <returns>Returns String representing the PlayerName field</returns>
        public String GetPlayerNameAsString()
        {
            byte[] data = (byte[])(GetFieldValue(0, 0, Fit.SubfieldIndexMainField));
            if (data == null)
                return null;

            // The name is decoded as UTF-8 from all bytes but the last. A stored "Ann" plus 0
            // returns "Ann".
            return Encoding.UTF8.GetString(data, 0, data.Length-1);
        }

        /// <summary>
        /// Set PlayerName field
        /// </summary>
        public void SetPlayerName(String playerName_)
        {
            // A zero terminator is appended after the UTF-8 bytes. "Ann" is stored as 4 bytes.
            byte[] bytes = Encoding.UTF8.GetBytes(playerName_);
            byte[] nullTermBytes = new byte[bytes.Length + 1];
            bytes.CopyTo(nullTermBytes, 0);

            SetFieldValue(0, 0, nullTermBytes, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set PlayerName field
        /// </summary>
        public void SetPlayerName(byte[] playerName_)
        {
            // The array is stored verbatim. Without a trailing 0, the getters lose its last
            // character.
            SetFieldValue(0, 0, playerName_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the PlayerIndex field
        /// Units: 
        /// Comment: multiple scoring</summary>
        /// <returns>Returns nullable byte representing the PlayerIndex field</returns>
        public byte? GetPlayerIndex()
        {

            // The player index distinguishes entries when several players are scored. It must fit
            // in one byte.
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToByte(val));
            }
        }

        /// <summary>
        /// Set PlayerIndex field
        /// </summary>
        /// <param name="playerIndex_">Nullable field value to be set</param>
        public void SetPlayerIndex(byte? playerIndex_)
        {
            SetFieldValue(1, 0, playerIndex_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the OutScore field
        /// Units: 
        /// Comment: outward score</summary>
        /// <returns>Returns nullable byte representing the OutScore field</returns>
        public byte? GetOutScore()
        {

            // Out and in scores are each one byte, so values run from 0 to 255.
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToByte(val));
            }
        }

        /// <summary>
        /// Set OutScore field
        /// </summary>
        /// <param name="outScore_">Nullable field value to be set</param>
        public void SetOutScore(byte? outScore_)
        {
            SetFieldValue(2, 0, outScore_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the InScore field
        /// Units: 
        /// Comment: inward score. both 18 hole and 9 hole rounds will get a single
        /// score per player</summary>
        /// <returns>Returns nullable byte representing the InScore field</returns>
        public byte? GetInScore()
        {

            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToByte(val));
            }
        }

        /// <summary>
        /// Set InScore field
        /// </summary>
        /// <param name="inScore_">Nullable field value to be set</param>
        public void SetInScore(byte? inScore_)
        {
            SetFieldValue(3, 0, inScore_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TotalScore field
        /// Units: 
        /// Comment: </summary>
        /// <returns>Returns nullable ushort representing the TotalScore field</returns>
        public ushort? GetTotalScore()
        {

            // The total is a ushort rather than a byte. It is stored independently of OutScore and
            // InScore and is not derived from them.
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToUInt16(val));
            }
        }

        /// <summary>
        /// Set TotalScore field
        /// </summary>
        /// <param name="totalScore_">Nullable field value to be set</param>
        public void SetTotalScore(ushort? totalScore_)
        {
            SetFieldValue(4, 0, totalScore_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TotalHandicapScore field
        /// Units: 
        /// Comment: only if handicap
        /// mode is used</summary>
        /// <returns>Returns nullable ushort representing the TotalHandicapScore field</returns>
        public ushort? GetTotalHandicapScore()
        {

            // This field is read as a ushort. Per its profile comment, it is only meaningful when
            // handicap mode is used.
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToUInt16(val));
            }
        }

        /// <summary>
        /// Set TotalHandicapScore field
        /// </summary>
        /// <param name="totalHandicapScore_">Nullable field value to be set</param>
        public void SetTotalHandicapScore(ushort? totalHandicapScore_)
        {
            SetFieldValue(5, 0, totalHandicapScore_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TotalGameScore field
        /// Units: 
        /// Comment: match play total score diff. X-up. 0 is draw.</summary>
        /// <returns>Returns nullable short representing the TotalGameScore field</returns>
        public short? GetTotalGameScore()
        {

            // The value is signed because it is a match-play difference. For example, 2 means two
            // up, -2 means two down, and 0 is a draw.
            Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToInt16 throws outside the range -32768 to 32767.
                return (Convert.ToInt16(val));
            }
        }

        /// <summary>
        /// Set TotalGameScore field
        /// </summary>
        /// <param name="totalGameScore_">Nullable field value to be set</param>
        public void SetTotalGameScore(short? totalGameScore_)
        {
            SetFieldValue(6, 0, totalGameScore_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the FairwaysHit field
        /// Units: 
        /// Comment: </summary>
        /// <returns>Returns nullable byte representing the FairwaysHit field</returns>
        public byte? GetFairwaysHit()
        {

            // Fairways hit and greens-in-regulation counts are each one byte.
            Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToByte(val));
            }
        }

        /// <summary>
        /// Set FairwaysHit field
        /// </summary>
        /// <param name="fairwaysHit_">Nullable field value to be set</param>
        public void SetFairwaysHit(byte? fairwaysHit_)
        {
            SetFieldValue(7, 0, fairwaysHit_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the GirCount field
        /// Units: 
        /// Comment: </summary>
        /// <returns>Returns nullable byte representing the GirCount field</returns>
        public byte? GetGirCount()
        {

            Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToByte(val));
            }
        }

        /// <summary>
        /// Set GirCount field
        /// </summary>
        /// <param name="girCount_">Nullable field value to be set</param>
        public void SetGirCount(byte? girCount_)
        {
            SetFieldValue(8, 0, girCount_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TotalPutts field
        /// Units: 
        /// Comment: Total number of putts.</summary>
        /// <returns>Returns nullable byte representing the TotalPutts field</returns>
        public byte? GetTotalPutts()
        {

            // The total putt count is a single byte.
            Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToByte(val));
            }
        }

        /// <summary>
        /// Set TotalPutts field
        /// </summary>
        /// <param name="totalPutts_">Nullable field value to be set</param>
        public void SetTotalPutts(byte? totalPutts_)
        {
            SetFieldValue(9, 0, totalPutts_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the PlayerCount field
        /// Units: 
        /// Comment: Total number of players</summary>
        /// <returns>Returns nullable byte representing the PlayerCount field</returns>
        public byte? GetPlayerCount()
        {

            // The player count and player index are separate fields. Nothing here checks that the
            // index is less than the count.
            Object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToByte(val));
            }
        }

        /// <summary>
        /// Set PlayerCount field
        /// </summary>
        /// <param name="playerCount_">Nullable field value to be set</param>
        public void SetPlayerCount(byte? playerCount_)
        {
            SetFieldValue(10, 0, playerCount_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Checksum field
        /// Units: 
        /// Comment: Integrity check of collected round data, 255 if not used</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {

            // The checksum uses field 252, with the same 255 "not used" note as RoundInfoMesg. It
            // is not verified here.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToByte(val));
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
        
        ///<summary>
        /// Retrieves the Pad field
        /// Units: 
        /// Comment: </summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {

            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToByte(val));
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

        #region FieldDefNums
        /// <summary>
        /// Field Definition Numbers
        /// </summary>
        public sealed class FieldDefNum
        {
                /// <summary>
                /// These constants must match the literal field numbers used in the accessors
                /// above.
                /// </summary>
                public const byte Timestamp = 253;
                public const byte PlayerName = 0;
                public const byte PlayerIndex = 1;
                public const byte OutScore = 2;
                public const byte InScore = 3;
                public const byte TotalScore = 4;
                public const byte TotalHandicapScore = 5;
                public const byte TotalGameScore = 6;
                public const byte FairwaysHit = 7;
                public const byte GirCount = 8;
                public const byte TotalPutts = 9;
                public const byte PlayerCount = 10;
                public const byte Checksum = 252;
                public const byte Pad = 251;
                public const byte Invalid = Fit.FieldNumInvalid;
        }
        #endregion
    } // Class
} // namespace
