using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the Stride profile message.
    /// </summary>
    public class StrideMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="StrideMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Timestamp uses 253 while the rest run 0 to 20. Every accessor below hard-codes these
            /// same numbers.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte Time256 = 0;
            public const byte Duration = 1;
            public const byte Speed = 2;
            public const byte Distance = 3;
            public const byte CumDistance = 4;
            public const byte Count = 5;
            public const byte FilteredSpeed = 6;
            public const byte FilteredCadence = 7;
            public const byte FractionalTimestamp = 8;
            public const byte EventTime = 9;
            public const byte Type = 10;
            public const byte EventStatus = 11;
            public const byte TimeoutFlag = 12;
            public const byte StrideFlag = 13;
            public const byte CycleFlag = 14;
            public const byte ReservedFlag = 15;
            public const byte EventsSinceIdle = 16;
            public const byte StrideStatus = 17;
            public const byte Gear = 18;
            public const byte GlobalEventCount = 19;
            public const byte TorsoEFlag = 20;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition stored under this global number.
        /// </summary>
        public StrideMesg() : base(Profile.GetMesg(45))
        {
        }

        /// <summary>
        /// Typed view over an already decoded generic Mesg.
        /// </summary>
        public StrideMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        /// <summary>
        /// Retrieves the Timestamp field</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            // Reads the raw 32-bit timestamp at field 253, element 0.
            object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // A null field returns earlier. Otherwise the raw count becomes a DateTime through
            // TimestampToDateTime.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set Timestamp field</summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // GetTimeStamp turns the DateTime back into the raw stored count, the reverse of
            // TimestampToDateTime.
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Time256 field
        /// Units: seconds
        /// Comment: Log time, since start of session, at which stride is detected. Log time is defined as elapsed (stopped) time. Log time does not include time spent in Auto Pause mode. For multisport activities, log time does not include time spent between sports (during transitions).</summary>
        /// <returns>Returns nullable float representing the Time256 field</returns>
        public float? GetTime256()
        {
            // Any scaling to seconds happens before this point. Here the stored value only goes
            // through Convert.ToSingle.
            object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToSingle widens integer types without an overflow exception, but may lose
            // precision on very large values.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Time256 field
        /// Units: seconds
        /// Comment: Log time, since start of session, at which stride is detected. Log time is defined as elapsed (stopped) time. Log time does not include time spent in Auto Pause mode. For multisport activities, log time does not include time spent between sports (during transitions).</summary>
        /// <param name="time256_">Nullable field value to be set</param>
        public void SetTime256(float? time256_)
        {
            // The float is handed to SetFieldValue unchanged. Any conversion to the stored form is
            // not done here.
            SetFieldValue(0, 0, time256_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Duration field
        /// Units: seconds</summary>
        /// <returns>Returns nullable float representing the Duration field</returns>
        public float? GetDuration()
        {
            object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Duration is returned as float seconds.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Duration field
        /// Units: seconds</summary>
        /// <param name="duration_">Nullable field value to be set</param>
        public void SetDuration(float? duration_)
        {
            SetFieldValue(1, 0, duration_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Speed field
        /// Units: m/s</summary>
        /// <returns>Returns nullable float representing the Speed field</returns>
        public float? GetSpeed()
        {
            object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Speed is in m/s, as the doc comment states.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Speed field
        /// Units: m/s</summary>
        /// <param name="speed_">Nullable field value to be set</param>
        public void SetSpeed(float? speed_)
        {
            SetFieldValue(2, 0, speed_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Distance field
        /// Units: m</summary>
        /// <returns>Returns nullable float representing the Distance field</returns>
        public float? GetDistance()
        {
            object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Distance of this single stride, in metres.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set Distance field
        /// Units: m</summary>
        /// <param name="distance_">Nullable field value to be set</param>
        public void SetDistance(float? distance_)
        {
            SetFieldValue(3, 0, distance_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the CumDistance field
        /// Units: m
        /// Comment: Cumulative since beginning of activity.</summary>
        /// <returns>Returns nullable float representing the CumDistance field</returns>
        public float? GetCumDistance()
        {
            object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Cumulative distance since the activity began, so it should not decrease within one
            // activity.
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set CumDistance field
        /// Units: m
        /// Comment: Cumulative since beginning of activity.</summary>
        /// <param name="cumDistance_">Nullable field value to be set</param>
        public void SetCumDistance(float? cumDistance_)
        {
            SetFieldValue(4, 0, cumDistance_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Count field
        /// Units: strides
        /// Comment: Count up or count down</summary>
        /// <returns>Returns nullable ushort representing the Count field</returns>
        public ushort? GetCount()
        {
            // Count is an unsigned 16-bit value. The doc comment says it may count up or down.
            object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToUInt16 throws OverflowException for values outside 0..65535.
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set Count field
        /// Units: strides
        /// Comment: Count up or count down</summary>
        /// <param name="count_">Nullable field value to be set</param>
        public void SetCount(ushort? count_)
        {
            SetFieldValue(5, 0, count_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the FilteredSpeed field
        /// Units: m/s</summary>
        /// <returns>Returns nullable float representing the FilteredSpeed field</returns>
        public float? GetFilteredSpeed()
        {
            object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // FilteredSpeed has the same unit as Speed (m/s).
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set FilteredSpeed field
        /// Units: m/s</summary>
        /// <param name="filteredSpeed_">Nullable field value to be set</param>
        public void SetFilteredSpeed(float? filteredSpeed_)
        {
            SetFieldValue(6, 0, filteredSpeed_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the FilteredCadence field
        /// Units: steps/min</summary>
        /// <returns>Returns nullable byte representing the FilteredCadence field</returns>
        public byte? GetFilteredCadence()
        {
            object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Cadence is kept in one byte, so values must stay in 0..255 or Convert throws.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set FilteredCadence field
        /// Units: steps/min</summary>
        /// <param name="filteredCadence_">Nullable field value to be set</param>
        public void SetFilteredCadence(byte? filteredCadence_)
        {
            SetFieldValue(7, 0, filteredCadence_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the FractionalTimestamp field
        /// Units: seconds
        /// Comment: log time placeholder. If not filled, filled in from Log time(timestamp records in same packet)</summary>
        /// <returns>Returns nullable float representing the FractionalTimestamp field</returns>
        public float? GetFractionalTimestamp()
        {
            // The doc comment says this is filled from log time when empty. This getter itself
            // only returns null when it is empty.
            object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set FractionalTimestamp field
        /// Units: seconds
        /// Comment: log time placeholder. If not filled, filled in from Log time(timestamp records in same packet)</summary>
        /// <param name="fractionalTimestamp_">Nullable field value to be set</param>
        public void SetFractionalTimestamp(float? fractionalTimestamp_)
        {
            SetFieldValue(8, 0, fractionalTimestamp_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the EventTime field
        /// Units: seconds
        /// Comment: The time an event occurs.</summary>
        /// <returns>Returns nullable float representing the EventTime field</returns>
        public float? GetEventTime()
        {
            // EventTime is float seconds, read like the other time fields.
            object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set EventTime field
        /// Units: seconds
        /// Comment: The time an event occurs.</summary>
        /// <param name="eventTime_">Nullable field value to be set</param>
        public void SetEventTime(float? eventTime_)
        {
            SetFieldValue(9, 0, eventTime_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Type field</summary>
        /// <returns>Returns nullable DsiMotionEventType enum representing the Type field</returns>
        public DsiMotionEventType? GetType()
        {
            // Type is read as the DsiMotionEventType enum rather than as a number.
            object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
            // The stored object is cast straight to the enum. Null turns into a null enum instead
            // of a default member.
            DsiMotionEventType? value = val != null ? (DsiMotionEventType)val : (DsiMotionEventType?)null;
            return value;
        }

        /// <summary>
        /// Set Type field</summary>
        /// <param name="type_">Nullable field value to be set</param>
        public void SetType(DsiMotionEventType? type_)
        {
            // The nullable enum is passed through as is.
            SetFieldValue(10, 0, type_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the EventStatus field
        /// Values: directionAmbi = 0, acExamcOutlier = 1, rejectiongyroIdent = 2, alpha45 = 3, bad_turn_detection = 4, right_alpha45 = 5, marginal_overturn = 6</summary>
        /// <returns>Returns nullable byte representing the EventStatus field</returns>
        public byte? GetEventStatus()
        {
            // EventStatus is a raw byte. The codes 0 to 6 from the doc comment are not checked.
            object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set EventStatus field
        /// Values: directionAmbi = 0, acExamcOutlier = 1, rejectiongyroIdent = 2, alpha45 = 3, bad_turn_detection = 4, right_alpha45 = 5, marginal_overturn = 6</summary>
        /// <param name="eventStatus_">Nullable field value to be set</param>
        public void SetEventStatus(byte? eventStatus_)
        {
            SetFieldValue(11, 0, eventStatus_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TimeoutFlag field
        /// Values: idleTimeout = 0, walkRun= 1, lap= 2, activityChange = 3, reset = 4, fileID = 8, prolongedLowCandence=  10, prolongedLowSpeed = 11, lapwalkRun</summary>
        /// <returns>Returns nullable byte representing the TimeoutFlag field</returns>
        public byte? GetTimeoutFlag()
        {
            // TimeoutFlag is a raw byte. Codes 5 to 7 and 9 do not appear in its doc comment list.
            object val = GetFieldValue(12, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set TimeoutFlag field
        /// Values: idleTimeout = 0, walkRun= 1, lap= 2, activityChange = 3, reset = 4, fileID = 8, prolongedLowCandence=  10, prolongedLowSpeed = 11, lapwalkRun</summary>
        /// <param name="timeoutFlag_">Nullable field value to be set</param>
        public void SetTimeoutFlag(byte? timeoutFlag_)
        {
            SetFieldValue(12, 0, timeoutFlag_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the StrideFlag field
        /// Values: notStride = 0, isStride = 1</summary>
        /// <returns>Returns nullable byte representing the StrideFlag field</returns>
        public byte? GetStrideFlag()
        {
            // StrideFlag is documented as 0 or 1, but any byte is returned.
            object val = GetFieldValue(13, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set StrideFlag field
        /// Values: notStride = 0, isStride = 1</summary>
        /// <param name="strideFlag_">Nullable field value to be set</param>
        public void SetStrideFlag(byte? strideFlag_)
        {
            SetFieldValue(13, 0, strideFlag_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the CycleFlag field
        /// Values: notCycle =  0, isCycle = 1, spinOnly = 2, spinDoublesCycle = 3</summary>
        /// <returns>Returns nullable byte representing the CycleFlag field</returns>
        public byte? GetCycleFlag()
        {
            // CycleFlag codes 0 to 3 are documented. Other bytes pass through unchanged.
            object val = GetFieldValue(14, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set CycleFlag field
        /// Values: notCycle =  0, isCycle = 1, spinOnly = 2, spinDoublesCycle = 3</summary>
        /// <param name="cycleFlag_">Nullable field value to be set</param>
        public void SetCycleFlag(byte? cycleFlag_)
        {
            SetFieldValue(14, 0, cycleFlag_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the ReservedFlag field
        /// Values: notreserved = 0, isreserved = 1</summary>
        /// <returns>Returns nullable byte representing the ReservedFlag field</returns>
        public byte? GetReservedFlag()
        {
            // ReservedFlag is documented as 0 or 1. It is not checked here.
            object val = GetFieldValue(15, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set ReservedFlag field
        /// Values: notreserved = 0, isreserved = 1</summary>
        /// <param name="reservedFlag_">Nullable field value to be set</param>
        public void SetReservedFlag(byte? reservedFlag_)
        {
            SetFieldValue(15, 0, reservedFlag_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the EventsSinceIdle field
        /// Units: step event(stepTaken = 0,stepCounted = 1,newRun = 2,startStepCounting = 3,startStrideCounting = 4, missedStride = 5, stopStepCounting = 6, stopStrideCounting = 7, resumeStepCounting = 8, appFinderOnAccel = 9, appFinderOnGPS = 10) counts per idle timeout</summary>
        /// <returns>Returns nullable byte representing the EventsSinceIdle field</returns>
        public byte? GetEventsSinceIdle()
        {
            // EventsSinceIdle is a single byte, so counts above 255 cannot be stored.
            object val = GetFieldValue(16, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set EventsSinceIdle field
        /// Units: step event(stepTaken = 0,stepCounted = 1,newRun = 2,startStepCounting = 3,startStrideCounting = 4, missedStride = 5, stopStepCounting = 6, stopStrideCounting = 7, resumeStepCounting = 8, appFinderOnAccel = 9, appFinderOnGPS = 10) counts per idle timeout</summary>
        /// <param name="eventsSinceIdle_">Nullable field value to be set</param>
        public void SetEventsSinceIdle(byte? eventsSinceIdle_)
        {
            SetFieldValue(16, 0, eventsSinceIdle_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the StrideStatus field
        /// Comment: bit 0: armActionStrides, 1: landingActionStrides, 2: stepCounted, 3: oneStepAction, 4: skipOtherActions, 5: featureActiveMask, 6: glitchMask, 7: bitMaskRules, 8: turnVzNoMove, 9: turnVz45, 10 :turnVz90, 11: turnActionApplied, 12: Start_Action = 1 bit transitive_Action = 1 bit Stop_Action = 1 bit, 13:Step & Stride and Cycle duplicate activated, 14: last step only filter, 15: stepCounting needed by public.</summary>
        /// <returns>Returns nullable ushort representing the StrideStatus field</returns>
        public ushort? GetStrideStatus()
        {
            // StrideStatus is a 16-bit bit mask. Bit 0 is the least significant bit, so a value of
            // 5 sets bits 0 and 2.
            object val = GetFieldValue(17, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set StrideStatus field
        /// Comment: bit 0: armActionStrides, 1: landingActionStrides, 2: stepCounted, 3: oneStepAction, 4: skipOtherActions, 5: featureActiveMask, 6: glitchMask, 7: bitMaskRules, 8: turnVzNoMove, 9: turnVz45, 10 :turnVz90, 11: turnActionApplied, 12: Start_Action = 1 bit transitive_Action = 1 bit Stop_Action = 1 bit, 13:Step & Stride and Cycle duplicate activated, 14: last step only filter, 15: stepCounting needed by public.</summary>
        /// <param name="strideStatus_">Nullable field value to be set</param>
        public void SetStrideStatus(ushort? strideStatus_)
        {
            // Callers build the mask themselves. No bits are checked.
            SetFieldValue(17, 0, strideStatus_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Gear field
        /// Values: gear1 = 0, gear2 = 1, gear3 = 2,gear4 =3</summary>
        /// <returns>Returns nullable byte representing the Gear field</returns>
        public byte? GetGear()
        {
            // Gear codes 0 to 3 map to gear1 to gear4 according to the doc comment.
            object val = GetFieldValue(18, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Gear field
        /// Values: gear1 = 0, gear2 = 1, gear3 = 2,gear4 =3</summary>
        /// <param name="gear_">Nullable field value to be set</param>
        public void SetGear(byte? gear_)
        {
            SetFieldValue(18, 0, gear_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the GlobalEventCount field
        /// Comment: Global event count is to ensure the event is uniquely identifiable. need to be HPF reported with GlobalEventCount field to be usefule."turn (open to turn) = 0, turn (close to turn) = 1, rest &amp; turn (Start_Action) = 2, rest &amp; turn (Stop_Action) = 3, skipped stride regular = 4, skipped stride too short = 5, skipped other action = 6, skipped turn rejection = 7, skipped turn turnVzNoMove = 8, skipped turn turnVz45 = 9, skipped turn turnVz90 = 10, re-sync single leg msg = 11, re-sync start step detection = 12, re-sync starting strides = 13, re-sync cycloid = 14, regular = 15, alpha &gt; 45 degree = 16, right turn &gt; alpha &gt; 45 = 17, stair poll &gt; alpha &gt; 45 &amp; beta &gt; 45 = 18, low speed = 19, out of order stair = 20, turn by turnVelocity distance = 21, turn by turnVelocity distance (cast out same panel msg) = 22.</summary>
        /// <returns>Returns nullable ushort representing the GlobalEventCount field</returns>
        public ushort? GetGlobalEventCount()
        {
            // GlobalEventCount is an unsigned 16-bit value, so it cannot go above 65535.
            object val = GetFieldValue(19, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set GlobalEventCount field
        /// Comment: Global event count is to ensure the event is uniquely identifiable. need to be HPF reported with GlobalEventCount field to be usefule."turn (open to turn) = 0, turn (close to turn) = 1, rest &amp; turn (Start_Action) = 2, rest &amp; turn (Stop_Action) = 3, skipped stride regular = 4, skipped stride too short = 5, skipped other action = 6, skipped turn rejection = 7, skipped turn turnVzNoMove = 8, skipped turn turnVz45 = 9, skipped turn turnVz90 = 10, re-sync single leg msg = 11, re-sync start step detection = 12, re-sync starting strides = 13, re-sync cycloid = 14, regular = 15, alpha &gt; 45 degree = 16, right turn &gt; alpha &gt; 45 = 17, stair poll &gt; alpha &gt; 45 &amp; beta &gt; 45 = 18, low speed = 19, out of order stair = 20, turn by turnVelocity distance = 21, turn by turnVelocity distance (cast out same panel msg) = 22.</summary>
        /// <param name="globalEventCount_">Nullable field value to be set</param>
        public void SetGlobalEventCount(ushort? globalEventCount_)
        {
            SetFieldValue(19, 0, globalEventCount_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TorsoEFlag field
        /// Comment: original of TorsoE, which is 0 or 1.</summary>
        /// <returns>Returns nullable byte representing the TorsoEFlag field</returns>
        public byte? GetTorsoEFlag()
        {
            // TorsoEFlag is documented as 0 or 1. The getter returns whatever byte is stored.
            object val = GetFieldValue(20, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set TorsoEFlag field
        /// Comment: original of TorsoE, which is 0 or 1.</summary>
        /// <param name="torsoEFlag_">Nullable field value to be set</param>
        public void SetTorsoEFlag(byte? torsoEFlag_)
        {
            SetFieldValue(20, 0, torsoEFlag_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field</summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            // Field 252, shared Checksum number.
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Pad field</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Pad field</summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            // Field 251, shared Pad number.
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
