using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the PlayerHoleStats profile message.
    /// </summary>
    public class PlayerHoleStatsMesg : Mesg
    {
        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition for message number 192.
        /// </summary>
        public PlayerHoleStatsMesg() : base(Profile.GetMesg(192))
        {
        }

        /// <summary>
        /// Wraps an already decoded generic message so its fields can be read through the typed
        /// accessors.
        /// </summary>
        public PlayerHoleStatsMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods

        ///<summary>
        /// Retrieves the Timestamp field
        /// Units: s</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            // Returns null when the message has no timestamp field.
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            // Turns the stored seconds count into a DateTime.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set Timestamp field
        /// Units: s</summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the PlayerIndex field
        /// Comment: Player this score represents.</summary>
        /// <returns>Returns nullable byte representing the PlayerIndex field</returns>
        public byte? GetPlayerIndex()
        {
            // The player index is one unsigned byte, 0 to 255; Convert.ToByte throws outside that
            // range.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (byte)(Convert.ToByte(val));
        }

        /// <summary>
        /// Set PlayerIndex field
        /// Comment: Player this score represents.</summary>
        /// <param name="playerIndex_">Nullable field value to be set</param>
        public void SetPlayerIndex(byte? playerIndex_)
        {
            SetFieldValue(0, 0, playerIndex_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the HoleNumber field
        /// Comment: Identifier for the green.  Typically 1-18.</summary>
        /// <returns>Returns nullable byte representing the HoleNumber field</returns>
        public byte? GetHoleNumber()
        {
            // One byte is enough for hole numbers such as 1 to 18; nothing here checks the range.
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (byte)(Convert.ToByte(val));
        }

        /// <summary>
        /// Set HoleNumber field
        /// Comment: Identifier for the green.  Typically 1-18.</summary>
        /// <param name="holeNumber_">Nullable field value to be set</param>
        public void SetHoleNumber(byte? holeNumber_)
        {
            SetFieldValue(1, 0, holeNumber_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the GrossScore field
        /// Comment: Number of strokes required to complete the hole.</summary>
        /// <returns>Returns nullable sbyte representing the GrossScore field</returns>
        public sbyte? GetGrossScore()
        {
            // The score is a signed byte, so only -128 to 127 can be stored.
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            // Convert.ToSByte throws OverflowException for a decoded value above 127, for example
            // 200.
            return (sbyte)(Convert.ToSByte(val));
        }

        /// <summary>
        /// Set GrossScore field
        /// Comment: Number of strokes required to complete the hole.</summary>
        /// <param name="grossScore_">Nullable field value to be set</param>
        public void SetGrossScore(sbyte? grossScore_)
        {
            SetFieldValue(2, 0, grossScore_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the HandicapScore field
        /// Comment: Handicap scored for hole.</summary>
        /// <returns>Returns nullable sbyte representing the HandicapScore field</returns>
        public sbyte? GetHandicapScore()
        {
            // Signed byte, so a negative handicap value can be stored.
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (sbyte)(Convert.ToSByte(val));
        }

        /// <summary>
        /// Set HandicapScore field
        /// Comment: Handicap scored for hole.</summary>
        /// <param name="handicapScore_">Nullable field value to be set</param>
        public void SetHandicapScore(sbyte? handicapScore_)
        {
            SetFieldValue(3, 0, handicapScore_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the GameScore field
        /// Comment: Point total for the hole in cases of points games.</summary>
        /// <returns>Returns nullable short representing the GameScore field</returns>
        public short? GetGameScore()
        {
            // A signed 16 bit value, -32768 to 32767, so point totals may be negative;
            // Convert.ToInt16 throws outside that range.
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (short)(Convert.ToInt16(val));
        }

        /// <summary>
        /// Set GameScore field
        /// Comment: Point total for the hole in cases of points games.</summary>
        /// <param name="gameScore_">Nullable field value to be set</param>
        public void SetGameScore(short? gameScore_)
        {
            SetFieldValue(4, 0, gameScore_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the HolePutts field
        /// Comment: Number of strokes taken on the green.</summary>
        /// <returns>Returns nullable sbyte representing the HolePutts field</returns>
        public sbyte? GetHolePutts()
        {
            // Signed byte like the other stroke counts, capped at 127.
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (sbyte)(Convert.ToSByte(val));
        }

        /// <summary>
        /// Set HolePutts field
        /// Comment: Number of strokes taken on the green.</summary>
        /// <param name="holePutts_">Nullable field value to be set</param>
        public void SetHolePutts(sbyte? holePutts_)
        {
            SetFieldValue(5, 0, holePutts_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the Fairway field</summary>
        /// <returns>Returns nullable GolfFairwayType representing the Fairway field</returns>
        public GolfFairwayType? GetFairway()
        {
            // The cast unboxes, so val must hold GolfFairwayType or its exact underlying integral
            // type.
            Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            return val != null ? (GolfFairwayType)val : (GolfFairwayType?)null;
        }

        /// <summary>
        /// Set Fairway field</summary>
        /// <param name="fairway_">Nullable field value to be set</param>
        public void SetFairway(GolfFairwayType? fairway_)
        {
            SetFieldValue(6, 0, fairway_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the GreenUsed field</summary>
        /// <returns>Returns nullable GolfGreenUsedType representing the GreenUsed field</returns>
        public GolfGreenUsedType? GetGreenUsed()
        {
            // The cast unboxes, so val must hold GolfGreenUsedType or its exact underlying
            // integral type.
            Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            return val != null ? (GolfGreenUsedType)val : (GolfGreenUsedType?)null;
        }

        /// <summary>
        /// Set GreenUsed field</summary>
        /// <param name="greenUsed_">Nullable field value to be set</param>
        public void SetGreenUsed(GolfGreenUsedType? greenUsed_)
        {
            SetFieldValue(7, 0, greenUsed_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the HandicapAllottedStrokes field
        /// Comment: Number of strokes alloted due to handicap</summary>
        /// <returns>Returns nullable sbyte representing the HandicapAllottedStrokes field</returns>
        public sbyte? GetHandicapAllottedStrokes()
        {
            // Signed byte, -128 to 127.
            Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (sbyte)(Convert.ToSByte(val));
        }

        /// <summary>
        /// Set HandicapAllottedStrokes field
        /// Comment: Number of strokes alloted due to handicap</summary>
        /// <param name="handicapAllottedStrokes_">Nullable field value to be set</param>
        public void SetHandicapAllottedStrokes(sbyte? handicapAllottedStrokes_)
        {
            SetFieldValue(8, 0, handicapAllottedStrokes_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the PenaltyStrokes field
        /// Comment: Number of strokes accessed as penalties</summary>
        /// <returns>Returns nullable sbyte representing the PenaltyStrokes field</returns>
        public sbyte? GetPenaltyStrokes()
        {
            // Signed byte, -128 to 127.
            Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (sbyte)(Convert.ToSByte(val));
        }

        /// <summary>
        /// Set PenaltyStrokes field
        /// Comment: Number of strokes accessed as penalties</summary>
        /// <param name="penaltyStrokes_">Nullable field value to be set</param>
        public void SetPenaltyStrokes(sbyte? penaltyStrokes_)
        {
            SetFieldValue(9, 0, penaltyStrokes_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the Checksum field
        /// Comment: Checksum of Fit file by byte, excluding Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Reads field 252 only; nothing here computes or verifies the checksum.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (byte)(Convert.ToByte(val));
        }

        /// <summary>
        /// Set Checksum field
        /// Comment: Checksum of Fit file by byte, excluding Checksum field</summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
            
        ///<summary>
        /// Retrieves the Pad field
        /// Comment: Padding for message byte alignment</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            // Field 251 is alignment padding with no data of its own.
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return (null);
            }

            return (byte)(Convert.ToByte(val));
        }

        /// <summary>
        /// Set Pad field
        /// Comment: Padding for message byte alignment</summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }

        #endregion // Methods
        #region Fields
        /// <summary>
        /// Field Numbers for <see cref="PlayerHoleStatsMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// The accessors above pass these numbers directly, so each constant must match its
            /// getter and setter.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte PlayerIndex = 0;
            public const byte HoleNumber = 1;
            public const byte GrossScore = 2;
            public const byte HandicapScore = 3;
            public const byte GameScore = 4;
            public const byte HolePutts = 5;
            public const byte Fairway = 6;
            public const byte GreenUsed = 7;
            public const byte HandicapAllottedStrokes = 8;
            public const byte PenaltyStrokes = 9;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            /// <summary>
            /// Marks an unused or unknown field number and is not a real field of this message.
            /// </summary>
            public const byte Invalid = Fit.FieldNumInvalid;
        }
        #endregion
    } // Class
} // namespace
