using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dynastream.Fit
{
    /// <summary>
    /// RoundInfoMesg message
    /// </summary>
    public class RoundInfoMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// RoundInfoMesg default constructor
        /// </summary>
        public RoundInfoMesg() : base(Profile.GetMesg(190))
        {
        }

        /// <summary>
        /// RoundInfoMesg constructor
        /// </summary>
        /// <param name="mesg">A generic message to be copied.</param>
        public RoundInfoMesg(Mesg mesg) : base(mesg)
        {
        }

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field
        /// Units: 
        /// Comment: A timestamp will need to be created and a RoundInfo message created when starting golf teleformatics</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {

            // Field 253 must match FieldDefNum.Timestamp. The value is read as a 32-bit count and
            // passed to TimestampToDateTime for conversion.
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            // When the field is absent from the message, this getter returns null rather than a
            // default time. Callers must check for null before using the result.
            if(val == null)
            {
                return (DateTime)null;
            }
            else
            {
                // Convert.ToUInt32 accepts any numeric boxed type the field was decoded as. It
                // throws OverflowException if the stored value is negative or larger than
                // uint.MaxValue.
                return TimestampToDateTime(Convert.ToUInt32(val));
            }
        }

        /// <summary>
        /// Set Timestamp field
        /// </summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // The setter takes the raw timestamp from GetTimeStamp. The getter reverses this
            // through TimestampToDateTime, so the two must use the same epoch and units.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the MessageIndex field
        /// Units: 
        /// Comment: index will be incremented when starting a new golf round via a scorecard / on the watch.</summary>
        /// <returns>Returns nullable ushort representing the MessageIndex field</returns>
        public ushort? GetMessageIndex()
        {

            // Field 254 must match FieldDefNum.MessageIndex. Any change to one number has to be
            // made to the other.
            Object val = GetFieldValue(254, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToUInt16 throws OverflowException for stored values outside 0 to 65535.
                // A larger boxed number does not silently wrap.
                return (Convert.ToUInt16(val));
            }
        }

        /// <summary>
        /// Set MessageIndex field
        /// </summary>
        /// <param name="messageIndex_">Nullable field value to be set</param>
        public void SetMessageIndex(ushort? messageIndex_)
        {
            // Passing null clears or leaves the field unset. The getter then reports null rather
            // than 0.
            SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the GlobalCourseId field
        /// Units: 
        /// Comment: The Golf Course 8 character String Description ID</summary>
        /// <returns>Returns nullable uint representing the GlobalCourseId field</returns>
        public uint? GetGlobalCourseId()
        {

            // Field 0 holds the course id as a 32-bit unsigned number, although the profile
            // comment describes it as an 8-character string id.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToUInt32(val));
            }
        }

        /// <summary>
        /// Set GlobalCourseId field
        /// </summary>
        /// <param name="globalCourseId_">Nullable field value to be set</param>
        public void SetGlobalCourseId(uint? globalCourseId_)
        {
            SetFieldValue(0, 0, globalCourseId_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the CourseName field
        /// Units: 
        /// Comment: The name of the course. 20 character String.</summary>
        /// <returns>Returns byte[] representing the CourseName field</returns>
        public byte[] GetCourseName()
        {
            // String fields are stored with one trailing terminator byte. This getter drops
            // exactly the last byte. For example, a stored {'R','e','d',0} returns {'R','e','d'}.
            byte[] data = (byte[])(GetFieldValue(1, 0, Fit.SubfieldIndexMainField));
            if (data == null)
                return null;
            // Only one byte is removed, whatever its value. A buffer stored through the byte[]
            // setter without a terminator therefore loses its last real character.
            return data.Take(data.Length - 1).ToArray();
        }

        ///<summary>
        /// Retrieves the CourseName field
        /// Units: 
        /// Comment: The name of the course. 20 character String.</summary>
        /// <returns>Returns String representing the CourseName field</returns>
        public String GetCourseNameAsString()
        {
            // This reads the same field 1 as GetCourseName. Both getters must agree on the
            // trailing-byte convention.
            byte[] data = (byte[])(GetFieldValue(1, 0, Fit.SubfieldIndexMainField));
            if (data == null)
                return null;

            // Decoding stops one byte short of the end, so the terminator never appears in the
            // returned string. A 4-byte buffer yields a string decoded from 3 bytes.
            return Encoding.UTF8.GetString(data, 0, data.Length-1);
        }

        /// <summary>
        /// Set CourseName field
        /// </summary>
        public void SetCourseName(String courseName_)
        {
            // The string is encoded as UTF-8. A character outside ASCII takes more than one byte,
            // so a 20-character name can exceed 20 bytes.
            byte[] bytes = Encoding.UTF8.GetBytes(courseName_);
            // One extra byte is allocated for the terminator. For "Pine Hills", 10 UTF-8 bytes
            // become an 11-byte array whose last byte is 0.
            byte[] nullTermBytes = new byte[bytes.Length + 1];
            // CopyTo fills indexes 0 to Length-1 and leaves the last slot at its default value of
            // 0. That default is the terminator the getters strip.
            bytes.CopyTo(nullTermBytes, 0);

            SetFieldValue(1, 0, nullTermBytes, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set CourseName field
        /// </summary>
        public void SetCourseName(byte[] courseName_)
        {
            // The array is stored exactly as given, with no terminator added. The caller must
            // supply the trailing 0 byte, because the getters always drop the last byte.
            SetFieldValue(1, 0, courseName_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the LocalTimestamp field
        /// Units: 
        /// Comment: Returns the UTC Epoch time after adjusting for time offset (configurable in round settings).</summary>
        /// <returns>Returns nullable uint representing the LocalTimestamp field</returns>
        public uint? GetLocalTimestamp()
        {

            // Field 2 is returned as a raw uint and is not converted to DateTime. Any local offset
            // applied to it stays in the number.
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToUInt32(val));
            }
        }

        /// <summary>
        /// Set LocalTimestamp field
        /// </summary>
        /// <param name="localTimestamp_">Nullable field value to be set</param>
        public void SetLocalTimestamp(uint? localTimestamp_)
        {
            // The value is stored as given. This class does not check it against Timestamp or
            // StartTime.
            SetFieldValue(2, 0, localTimestamp_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the StartTime field
        /// Units: 
        /// Comment: When the golf round has begun, UTC time.</summary>
        /// <returns>Returns DateTime representing the StartTime field</returns>
        public DateTime GetStartTime()
        {

            // Field 3 follows the same conversion and null rule as Timestamp.
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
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
        /// Set StartTime field
        /// </summary>
        /// <param name="startTime_">Nullable field value to be set</param>
        public void SetStartTime(DateTime startTime_)
        {
            // StartTime and StopTime are independent fields. Nothing here enforces that the start
            // comes before the stop.
            SetFieldValue(3, 0, startTime_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the StopTime field
        /// Units: 
        /// Comment: When the golf round has ended, UTC time.</summary>
        /// <returns>Returns DateTime representing the StopTime field</returns>
        public DateTime GetStopTime()
        {

            // Field 4 follows the same conversion and null rule as Timestamp.
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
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
        /// Set StopTime field
        /// </summary>
        /// <param name="stopTime_">Nullable field value to be set</param>
        public void SetStopTime(DateTime stopTime_)
        {
            SetFieldValue(4, 0, stopTime_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the ScoringMethod field
        /// Units: 
        /// Comment: The selected scoring method for the round.</summary>
        /// <returns>Returns nullable GolfScoringType enum representing the ScoringMethod field</returns>
        public GolfScoringType? GetScoringMethod()
        {
            // The boxed value is cast directly to the enum. An unboxing cast succeeds only when
            // the stored object is of that enum type or its underlying type.
            Object obj = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            // A missing field gives a null enum rather than the enum's zero member.
            GolfScoringType? value = obj == null ? (GolfScoringType?)null : (GolfScoringType)obj;
            return value;
        }

        /// <summary>
        /// Set ScoringMethod field
        /// </summary>
        /// <param name="scoringMethod_">Nullable field value to be set</param>
        public void SetScoringMethod(GolfScoringType? scoringMethod_)
        {
            // A null argument leaves the scoring method unset. A value is stored as given, with no
            // check that it is a defined GolfScoringType member.
            SetFieldValue(5, 0, scoringMethod_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the UseHandicapScoring field
        /// Units: 
        /// Comment: True or False, if handicap scoring is used or not.</summary>
        /// <returns>Returns nullable Bool enum representing the UseHandicapScoring field</returns>
        public Bool? GetUseHandicapScoring()
        {
            // Bool here is the message's own enum type, not System.Boolean. A missing field
            // returns null, which is distinct from either enum value.
            Object obj = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            Bool? value = obj == null ? (Bool?)null : (Bool)obj;
            return value;
        }

        /// <summary>
        /// Set UseHandicapScoring field
        /// </summary>
        /// <param name="useHandicapScoring_">Nullable field value to be set</param>
        public void SetUseHandicapScoring(Bool? useHandicapScoring_)
        {
            SetFieldValue(6, 0, useHandicapScoring_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the UseStrokeCounting field
        /// Units: 
        /// Comment: True or False, if stroke counting is used or not.</summary>
        /// <returns>Returns nullable Bool enum representing the UseStrokeCounting field</returns>
        public Bool? GetUseStrokeCounting()
        {
            // This getter uses the same unboxing cast as UseHandicapScoring.
            Object obj = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            Bool? value = obj == null ? (Bool?)null : (Bool)obj;
            return value;
        }

        /// <summary>
        /// Set UseStrokeCounting field
        /// </summary>
        /// <param name="useStrokeCounting_">Nullable field value to be set</param>
        public void SetUseStrokeCounting(Bool? useStrokeCounting_)
        {
            SetFieldValue(7, 0, useStrokeCounting_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the OutPar field
        /// Units: 
        /// Comment: Outward par for front 9.</summary>
        /// <returns>Returns nullable byte representing the OutPar field</returns>
        public byte? GetOutPar()
        {

            // Par is held in one byte, so values run from 0 to 255. Convert.ToByte throws if the
            // stored number is outside that range.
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
        /// Set OutPar field
        /// </summary>
        /// <param name="outPar_">Nullable field value to be set</param>
        public void SetOutPar(byte? outPar_)
        {
            // OutPar, InPar and TotalPar are stored separately. Setting one does not update the
            // others or check that out plus in equals total.
            SetFieldValue(8, 0, outPar_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the InPar field
        /// Units: 
        /// Comment: Inward par for back 9.</summary>
        /// <returns>Returns nullable byte representing the InPar field</returns>
        public byte? GetInPar()
        {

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
        /// Set InPar field
        /// </summary>
        /// <param name="inPar_">Nullable field value to be set</param>
        public void SetInPar(byte? inPar_)
        {
            SetFieldValue(9, 0, inPar_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TotalPar field
        /// Units: 
        /// Comment: Total par for the round.</summary>
        /// <returns>Returns nullable byte representing the TotalPar field</returns>
        public byte? GetTotalPar()
        {

            // For example, out 36 and in 36 would normally go with total 72, but only the caller
            // keeps them consistent.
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
        /// Set TotalPar field
        /// </summary>
        /// <param name="totalPar_">Nullable field value to be set</param>
        public void SetTotalPar(byte? totalPar_)
        {
            SetFieldValue(10, 0, totalPar_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the TeeBoxUsed field
        /// Units: 
        /// Comment: The name of the
        /// color of the tee box played for this hole. 10 character String.</summary>
        /// <returns>Returns byte[] representing the TeeBoxUsed field</returns>
        public byte[] GetTeeBoxUsed()
        {
            // Field 11 uses the same trailing-terminator layout as CourseName. The last byte is
            // always dropped.
            byte[] data = (byte[])(GetFieldValue(11, 0, Fit.SubfieldIndexMainField));
            if (data == null)
                return null;
            return data.Take(data.Length - 1).ToArray();
        }

        ///<summary>
        /// Retrieves the TeeBoxUsed field
        /// Units: 
        /// Comment: The name of the
        /// color of the tee box played for this hole. 10 character String.</summary>
        /// <returns>Returns String representing the TeeBoxUsed field</returns>
        public String GetTeeBoxUsedAsString()
        {
            // Decoding skips the final byte. For example, a stored "Blue" plus terminator (5
            // bytes) returns "Blue".
            byte[] data = (byte[])(GetFieldValue(11, 0, Fit.SubfieldIndexMainField));
            if (data == null)
                return null;

            return Encoding.UTF8.GetString(data, 0, data.Length-1);
        }

        /// <summary>
        /// Set TeeBoxUsed field
        /// </summary>
        public void SetTeeBoxUsed(String teeBoxUsed_)
        {
            // The name is encoded as UTF-8 and followed by a 0 terminator. "White" becomes 6
            // bytes.
            byte[] bytes = Encoding.UTF8.GetBytes(teeBoxUsed_);
            byte[] nullTermBytes = new byte[bytes.Length + 1];
            bytes.CopyTo(nullTermBytes, 0);

            SetFieldValue(11, 0, nullTermBytes, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set TeeBoxUsed field
        /// </summary>
        public void SetTeeBoxUsed(byte[] teeBoxUsed_)
        {
            // The array is stored verbatim. Include the terminator, or the getters will cut off
            // the last character.
            SetFieldValue(11, 0, teeBoxUsed_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TeeBoxSlope field
        /// Units: 
        /// Comment: Slope for tee box played.</summary>
        /// <returns>Returns nullable byte representing the TeeBoxSlope field</returns>
        public byte? GetTeeBoxSlope()
        {

            // The slope value must fit in one byte, from 0 to 255.
            Object val = GetFieldValue(12, 0, Fit.SubfieldIndexMainField);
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
        /// Set TeeBoxSlope field
        /// </summary>
        /// <param name="teeBoxSlope_">Nullable field value to be set</param>
        public void SetTeeBoxSlope(byte? teeBoxSlope_)
        {
            SetFieldValue(12, 0, teeBoxSlope_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the DistanceWalked field
        /// Units: m
        /// Comment: </summary>
        /// <returns>Returns nullable float representing the DistanceWalked field</returns>
        public float? GetDistanceWalked()
        {

            // The value is in metres and returned as float. Convert.ToSingle converts whatever
            // numeric type was decoded, which can lose precision for large integers.
            Object val = GetFieldValue(13, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToSingle(val));
            }
        }

        /// <summary>
        /// Set DistanceWalked field
        /// </summary>
        /// <param name="distanceWalked_">Nullable field value to be set</param>
        public void SetDistanceWalked(float? distanceWalked_)
        {
            // Any scaling or offset for this field is handled inside SetFieldValue, not in this
            // method.
            SetFieldValue(13, 0, distanceWalked_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the StepsWalked field
        /// Units: 
        /// Comment: </summary>
        /// <returns>Returns nullable uint representing the StepsWalked field</returns>
        public uint? GetStepsWalked()
        {

            // The step count is held as a 32-bit unsigned number.
            Object val = GetFieldValue(14, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToUInt32(val));
            }
        }

        /// <summary>
        /// Set StepsWalked field
        /// </summary>
        /// <param name="stepsWalked_">Nullable field value to be set</param>
        public void SetStepsWalked(uint? stepsWalked_)
        {
            SetFieldValue(14, 0, stepsWalked_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the BackNineGlobalCourseId field
        /// Units: 
        /// Comment: The back nine Golf Course 8 character String Description ID</summary>
        /// <returns>Returns nullable uint representing the BackNineGlobalCourseId field</returns>
        public uint? GetBackNineGlobalCourseId()
        {

            // The back-nine course id is stored in field 15, independently of the front course id
            // in field 0.
            Object val = GetFieldValue(15, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToUInt32(val));
            }
        }

        /// <summary>
        /// Set BackNineGlobalCourseId field
        /// </summary>
        /// <param name="backNineGlobalCourseId_">Nullable field value to be set</param>
        public void SetBackNineGlobalCourseId(uint? backNineGlobalCourseId_)
        {
            SetFieldValue(15, 0, backNineGlobalCourseId_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the BackNineCourseName field
        /// Units: 
        /// Comment: The name of the back nine course. 20 character String.</summary>
        /// <returns>Returns byte[] representing the BackNineCourseName field</returns>
        public byte[] GetBackNineCourseName()
        {
            // The back-nine name follows the same terminator rule as CourseName, in field 16.
            byte[] data = (byte[])(GetFieldValue(16, 0, Fit.SubfieldIndexMainField));
            if (data == null)
                return null;
            return data.Take(data.Length - 1).ToArray();
        }

        ///<summary>
        /// Retrieves the BackNineCourseName field
        /// Units: 
        /// Comment: The name of the back nine course. 20 character String.</summary>
        /// <returns>Returns String representing the BackNineCourseName field</returns>
        public String GetBackNineCourseNameAsString()
        {
            // As with the other names, the final stored byte is excluded from the decoded string.
            byte[] data = (byte[])(GetFieldValue(16, 0, Fit.SubfieldIndexMainField));
            if (data == null)
                return null;

            return Encoding.UTF8.GetString(data, 0, data.Length-1);
        }

        /// <summary>
        /// Set BackNineCourseName field
        /// </summary>
        public void SetBackNineCourseName(String backNineCourseName_)
        {
            // The back-nine name is encoded as UTF-8, and one zero byte is appended after the
            // copy.
            byte[] bytes = Encoding.UTF8.GetBytes(backNineCourseName_);
            byte[] nullTermBytes = new byte[bytes.Length + 1];
            bytes.CopyTo(nullTermBytes, 0);

            SetFieldValue(16, 0, nullTermBytes, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set BackNineCourseName field
        /// </summary>
        public void SetBackNineCourseName(byte[] backNineCourseName_)
        {
            // The caller must include the terminator, because this setter adds none.
            SetFieldValue(16, 0, backNineCourseName_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the RoundType field
        /// Units: 
        /// Comment: These could be extended (for example - official vs. unofficial round)</summary>
        /// <returns>Returns nullable GolfRoundType enum representing the RoundType field</returns>
        public GolfRoundType? GetRoundType()
        {
            // This getter uses the same unboxing-cast and null rule as the other enum fields.
            Object obj = GetFieldValue(17, 0, Fit.SubfieldIndexMainField);
            GolfRoundType? value = obj == null ? (GolfRoundType?)null : (GolfRoundType)obj;
            return value;
        }

        /// <summary>
        /// Set RoundType field
        /// </summary>
        /// <param name="roundType_">Nullable field value to be set</param>
        public void SetRoundType(GolfRoundType? roundType_)
        {
            SetFieldValue(17, 0, roundType_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the ScorekeeperProfileId field
        /// Units: 
        /// Comment: the profile id of the user who is logging / keeping the score for this round.</summary>
        /// <returns>Returns nullable uint representing the ScorekeeperProfileId field</returns>
        public uint? GetScorekeeperProfileId()
        {

            // The profile id is a 32-bit unsigned value. Fields 18 and 19 may hold the same id
            // when players keep their own score.
            Object val = GetFieldValue(18, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToUInt32(val));
            }
        }

        /// <summary>
        /// Set ScorekeeperProfileId field
        /// </summary>
        /// <param name="scorekeeperProfileId_">Nullable field value to be set</param>
        public void SetScorekeeperProfileId(uint? scorekeeperProfileId_)
        {
            SetFieldValue(18, 0, scorekeeperProfileId_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the PlayerProfileId field
        /// Units: 
        /// Comment: The golfer we are currently keeping score for. Important for scorekeeper / caddy features.</summary>
        /// <returns>Returns nullable uint representing the PlayerProfileId field</returns>
        public uint? GetPlayerProfileId()
        {

            Object val = GetFieldValue(19, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToUInt32(val));
            }
        }

        /// <summary>
        /// Set PlayerProfileId field
        /// </summary>
        /// <param name="playerProfileId_">Nullable field value to be set</param>
        public void SetPlayerProfileId(uint? playerProfileId_)
        {
            SetFieldValue(19, 0, playerProfileId_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the PlayerCourseHandicap field
        /// Units: 
        /// Comment: The current player profile course handicap</summary>
        /// <returns>Returns nullable sbyte representing the PlayerCourseHandicap field</returns>
        public sbyte? GetPlayerCourseHandicap()
        {

            // The handicap is signed, so it can be negative (a plus handicap). Convert.ToSByte
            // throws outside the range -128 to 127.
            Object val = GetFieldValue(20, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToSByte(val));
            }
        }

        /// <summary>
        /// Set PlayerCourseHandicap field
        /// </summary>
        /// <param name="playerCourseHandicap_">Nullable field value to be set</param>
        public void SetPlayerCourseHandicap(sbyte? playerCourseHandicap_)
        {
            // A null argument leaves the handicap unset, which is distinct from a handicap of 0.
            SetFieldValue(20, 0, playerCourseHandicap_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TeeBoxRating field
        /// Units: 
        /// Comment: Rating for tee box played.</summary>
        /// <returns>Returns nullable float representing the TeeBoxRating field</returns>
        public float? GetTeeBoxRating()
        {

            // The rating is returned as float, for example 71.4. Any stored scaling is undone
            // before the value reaches this method.
            Object val = GetFieldValue(21, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToSingle(val));
            }
        }

        /// <summary>
        /// Set TeeBoxRating field
        /// </summary>
        /// <param name="teeBoxRating_">Nullable field value to be set</param>
        public void SetTeeBoxRating(float? teeBoxRating_)
        {
            SetFieldValue(21, 0, teeBoxRating_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TeeBoxType field
        /// Units: 
        /// Comment: The type of tee box played. Important for handicap metrics.</summary>
        /// <returns>Returns nullable GolfTeeBox enum representing the TeeBoxType field</returns>
        public GolfTeeBox? GetTeeBoxType()
        {
            // The same GolfTeeBox enum type is used for both the first and the second tee box.
            Object obj = GetFieldValue(22, 0, Fit.SubfieldIndexMainField);
            GolfTeeBox? value = obj == null ? (GolfTeeBox?)null : (GolfTeeBox)obj;
            return value;
        }

        /// <summary>
        /// Set TeeBoxType field
        /// </summary>
        /// <param name="teeBoxType_">Nullable field value to be set</param>
        public void SetTeeBoxType(GolfTeeBox? teeBoxType_)
        {
            SetFieldValue(22, 0, teeBoxType_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the PrivacyType field
        /// Units: 
        /// Comment: The privacy setting of the round.</summary>
        /// <returns>Returns nullable GolfRoundPrivacyType enum representing the PrivacyType field</returns>
        public GolfRoundPrivacyType? GetPrivacyType()
        {
            // A missing privacy field returns null. No default privacy value is substituted here.
            Object obj = GetFieldValue(23, 0, Fit.SubfieldIndexMainField);
            GolfRoundPrivacyType? value = obj == null ? (GolfRoundPrivacyType?)null : (GolfRoundPrivacyType)obj;
            return value;
        }

        /// <summary>
        /// Set PrivacyType field
        /// </summary>
        /// <param name="privacyType_">Nullable field value to be set</param>
        public void SetPrivacyType(GolfRoundPrivacyType? privacyType_)
        {
            SetFieldValue(23, 0, privacyType_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the ClubTrackOnPutter field
        /// Units: 
        /// Comment: Toggle for Club Tracking on the Putter</summary>
        /// <returns>Returns nullable Bool enum representing the ClubTrackOnPutter field</returns>
        public Bool? GetClubTrackOnPutter()
        {
            // This getter uses the same Bool enum handling as the other toggle fields.
            Object obj = GetFieldValue(24, 0, Fit.SubfieldIndexMainField);
            Bool? value = obj == null ? (Bool?)null : (Bool)obj;
            return value;
        }

        /// <summary>
        /// Set ClubTrackOnPutter field
        /// </summary>
        /// <param name="clubTrackOnPutter_">Nullable field value to be set</param>
        public void SetClubTrackOnPutter(Bool? clubTrackOnPutter_)
        {
            SetFieldValue(24, 0, clubTrackOnPutter_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the SecondTeeBoxUsed field
        /// Units: 
        /// Comment: The name of the
        /// color of the second tee box played for this hole. 10 character String.</summary>
        /// <returns>Returns byte[] representing the SecondTeeBoxUsed field</returns>
        public byte[] GetSecondTeeBoxUsed()
        {
            // The second tee box name uses field 25 with the same trailing-byte convention.
            byte[] data = (byte[])(GetFieldValue(25, 0, Fit.SubfieldIndexMainField));
            if (data == null)
                return null;
            return data.Take(data.Length - 1).ToArray();
        }

        ///<summary>
        /// Retrieves the SecondTeeBoxUsed field
        /// Units: 
        /// Comment: The name of the
        /// color of the second tee box played for this hole. 10 character String.</summary>
        /// <returns>Returns String representing the SecondTeeBoxUsed field</returns>
        public String GetSecondTeeBoxUsedAsString()
        {
            // The terminator byte is excluded from the decoded text.
            byte[] data = (byte[])(GetFieldValue(25, 0, Fit.SubfieldIndexMainField));
            if (data == null)
                return null;

            return Encoding.UTF8.GetString(data, 0, data.Length-1);
        }

        /// <summary>
        /// Set SecondTeeBoxUsed field
        /// </summary>
        public void SetSecondTeeBoxUsed(String secondTeeBoxUsed_)
        {
            // The string is encoded as UTF-8 and a zero terminator is appended, as in
            // SetTeeBoxUsed.
            byte[] bytes = Encoding.UTF8.GetBytes(secondTeeBoxUsed_);
            byte[] nullTermBytes = new byte[bytes.Length + 1];
            bytes.CopyTo(nullTermBytes, 0);

            SetFieldValue(25, 0, nullTermBytes, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set SecondTeeBoxUsed field
        /// </summary>
        public void SetSecondTeeBoxUsed(byte[] secondTeeBoxUsed_)
        {
            // The array is stored unchanged, so the caller supplies the terminator.
            SetFieldValue(25, 0, secondTeeBoxUsed_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the SecondTeeBoxSlope field
        /// Units: 
        /// Comment: Slope for second tee box played.</summary>
        /// <returns>Returns nullable byte representing the SecondTeeBoxSlope field</returns>
        public byte? GetSecondTeeBoxSlope()
        {

            // The second slope is a single byte, from 0 to 255, like TeeBoxSlope.
            Object val = GetFieldValue(26, 0, Fit.SubfieldIndexMainField);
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
        /// Set SecondTeeBoxSlope field
        /// </summary>
        /// <param name="secondTeeBoxSlope_">Nullable field value to be set</param>
        public void SetSecondTeeBoxSlope(byte? secondTeeBoxSlope_)
        {
            SetFieldValue(26, 0, secondTeeBoxSlope_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the SecondTeeBoxRating field
        /// Units: 
        /// Comment: Rating for second tee box played.</summary>
        /// <returns>Returns nullable float representing the SecondTeeBoxRating field</returns>
        public float? GetSecondTeeBoxRating()
        {

            // The second rating uses the same float handling as TeeBoxRating.
            Object val = GetFieldValue(27, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return (Convert.ToSingle(val));
            }
        }

        /// <summary>
        /// Set SecondTeeBoxRating field
        /// </summary>
        /// <param name="secondTeeBoxRating_">Nullable field value to be set</param>
        public void SetSecondTeeBoxRating(float? secondTeeBoxRating_)
        {
            SetFieldValue(27, 0, secondTeeBoxRating_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the SecondTeeBoxType field
        /// Units: 
        /// Comment: The type of second tee box played. Important for handicap metrics.</summary>
        /// <returns>Returns nullable GolfTeeBox enum representing the SecondTeeBoxType field</returns>
        public GolfTeeBox? GetSecondTeeBoxType()
        {
            // The second tee box type is in field 28, separate from field 22.
            Object obj = GetFieldValue(28, 0, Fit.SubfieldIndexMainField);
            GolfTeeBox? value = obj == null ? (GolfTeeBox?)null : (GolfTeeBox)obj;
            return value;
        }

        /// <summary>
        /// Set SecondTeeBoxType field
        /// </summary>
        /// <param name="secondTeeBoxType_">Nullable field value to be set</param>
        public void SetSecondTeeBoxType(GolfTeeBox? secondTeeBoxType_)
        {
            SetFieldValue(28, 0, secondTeeBoxType_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the ExcludeScorecardFromStats field
        /// Units: 
        /// Comment: Option to exclude this round from the stats calculated by the Golf app.</summary>
        /// <returns>Returns nullable Bool enum representing the ExcludeScorecardFromStats field</returns>
        public Bool? GetExcludeScorecardFromStats()
        {
            // A null result means the option was never set. It is not the same as false.
            Object obj = GetFieldValue(29, 0, Fit.SubfieldIndexMainField);
            Bool? value = obj == null ? (Bool?)null : (Bool)obj;
            return value;
        }

        /// <summary>
        /// Set ExcludeScorecardFromStats field
        /// </summary>
        /// <param name="excludeScorecardFromStats_">Nullable field value to be set</param>
        public void SetExcludeScorecardFromStats(Bool? excludeScorecardFromStats_)
        {
            SetFieldValue(29, 0, excludeScorecardFromStats_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Checksum field
        /// Units: 
        /// Comment: Integrity check of collected round data, 255 if not used</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {

            // Field 252 holds the checksum. The profile text gives 255 as the "not used" value.
            // This getter returns that value as-is and does not verify it against the round data.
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
            // The checksum is stored as given. Nothing here computes it from the other fields.
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Pad field
        /// Units: 
        /// Comment: </summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {

            // Field 251 is the pad byte. It is read and written like any other byte field.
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
                /// These constants must stay equal to the literal numbers passed to GetFieldValue
                /// and SetFieldValue above. Those calls use the literals rather than these names.
                /// </summary>
                public const byte Timestamp = 253;
                public const byte MessageIndex = 254;
                public const byte GlobalCourseId = 0;
                public const byte CourseName = 1;
                public const byte LocalTimestamp = 2;
                public const byte StartTime = 3;
                public const byte StopTime = 4;
                public const byte ScoringMethod = 5;
                public const byte UseHandicapScoring = 6;
                public const byte UseStrokeCounting = 7;
                public const byte OutPar = 8;
                public const byte InPar = 9;
                public const byte TotalPar = 10;
                public const byte TeeBoxUsed = 11;
                public const byte TeeBoxSlope = 12;
                public const byte DistanceWalked = 13;
                public const byte StepsWalked = 14;
                public const byte BackNineGlobalCourseId = 15;
                public const byte BackNineCourseName = 16;
                public const byte RoundType = 17;
                public const byte ScorekeeperProfileId = 18;
                public const byte PlayerProfileId = 19;
                public const byte PlayerCourseHandicap = 20;
                public const byte TeeBoxRating = 21;
                public const byte TeeBoxType = 22;
                public const byte PrivacyType = 23;
                public const byte ClubTrackOnPutter = 24;
                public const byte SecondTeeBoxUsed = 25;
                public const byte SecondTeeBoxSlope = 26;
                public const byte SecondTeeBoxRating = 27;
                public const byte SecondTeeBoxType = 28;
                public const byte ExcludeScorecardFromStats = 29;
                public const byte Checksum = 252;
                public const byte Pad = 251;
                /// <summary>
                /// Invalid reuses the library-wide invalid field number and does not name a real
                /// field.
                /// </summary>
                public const byte Invalid = Fit.FieldNumInvalid;
        }
        #endregion
    } // Class
} // namespace
