using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the SwimDebugEvent profile message.
    /// </summary>
    public class SwimDebugEventMesg : Mesg
    {
        #region SubField Enums
        /// <summary>
        /// Subfield indexes for field 5 (Data). Each accessor below passes one of these numbers to
        /// pick how field 5 is read.
        /// </summary>
        static class DataSubfield
        {


            /// <summary>
            /// Indexes 0 to 9 are positions among Data's subfields and must keep this order to
            /// match the profile.
            /// </summary>
            public static ushort PoolLength = 0; // Subfield of Data
            public static ushort TurnScore = 1; // Subfield of Data
            public static ushort CoreIndex = 2; // Subfield of Data
            public static ushort StrokeCountX = 3; // Subfield of Data
            public static ushort StrokeCountY = 4; // Subfield of Data
            public static ushort PushoffIndex = 5; // Subfield of Data
            public static ushort XzYPowerRatio = 6; // Subfield of Data
            public static ushort Power3d = 7; // Subfield of Data
            public static ushort Power1dRatios = 8; // Subfield of Data
            public static ushort LastCrossRatio = 9; // Subfield of Data

            /// <summary>
            /// Subfields equals the number of entries above: 10 subfields, indexes 0 to 9.
            /// </summary>
            public static ushort Subfields = 10; // Subfield of Data
            /// <summary>
            /// Active and MainField reuse the shared Fit constants, so they never collide with
            /// indexes 0 to 9.
            /// </summary>
            public static ushort Active = Fit.SubfieldIndexActiveSubfield;
            public static ushort MainField = Fit.SubfieldIndexMainField;
        }
        #endregion


        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="SwimDebugEventMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Data8 is field 4 and Data is field 5. All subfield accessors use field 5.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte Type = 0;
            public const byte FractionalTimestamp = 1;
            public const byte ActualEventTimestamp = 2;
            public const byte ActualEventFractionalTimestamp = 3;
            public const byte Data8 = 4;
            public const byte Data = 5;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition stored under this global number.
        /// </summary>
        public SwimDebugEventMesg() : base(Profile.GetMesg(89))
        {
        }

        /// <summary>
        /// Typed view over an already decoded generic Mesg.
        /// </summary>
        public SwimDebugEventMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        /// <summary>
        /// Retrieves the Timestamp field</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // The raw 32-bit count becomes a DateTime the same way as in the other message
            // classes.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set Timestamp field</summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Type field</summary>
        /// <returns>Returns nullable SwimDebugEventType enum representing the Type field</returns>
        public SwimDebugEventType? GetType()
        {
            object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // A direct cast to SwimDebugEventType. Null gives a null enum.
            SwimDebugEventType? value = val != null ? (SwimDebugEventType)val : (SwimDebugEventType?)null;
            return value;
        }

        /// <summary>
        /// Set Type field</summary>
        /// <param name="type_">Nullable field value to be set</param>
        public void SetType(SwimDebugEventType? type_)
        {
            SetFieldValue(0, 0, type_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the FractionalTimestamp field
        /// Units: seconds
        /// Comment: Fractional timestamp of message arrival</summary>
        /// <returns>Returns nullable float representing the FractionalTimestamp field</returns>
        public float? GetFractionalTimestamp()
        {
            // This fractional time is separate from Timestamp at field 253 and is read as float
            // seconds.
            object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set FractionalTimestamp field
        /// Units: seconds
        /// Comment: Fractional timestamp of message arrival</summary>
        /// <param name="fractionalTimestamp_">Nullable field value to be set</param>
        public void SetFractionalTimestamp(float? fractionalTimestamp_)
        {
            SetFieldValue(1, 0, fractionalTimestamp_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the ActualEventTimestamp field
        /// Comment: Timestamp of the event associated with the message</summary>
        /// <returns>Returns DateTime representing the ActualEventTimestamp field</returns>
        public DateTime GetActualEventTimestamp()
        {
            // A second timestamp field, for the event, separate from the message's own Timestamp
            // at field 253.
            object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return TimestampToDateTime(Convert.ToUInt32(val));
        }

        /// <summary>
        /// Set ActualEventTimestamp field
        /// Comment: Timestamp of the event associated with the message</summary>
        /// <param name="actualEventTimestamp_">Nullable field value to be set</param>
        public void SetActualEventTimestamp(DateTime actualEventTimestamp_)
        {
            // Stored as the raw value from GetTimeStamp, matching GetActualEventTimestamp.
            SetFieldValue(2, 0, actualEventTimestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the ActualEventFractionalTimestamp field
        /// Units: seconds
        /// Comment: Fractional timestamp of the event associated with the message</summary>
        /// <returns>Returns nullable float representing the ActualEventFractionalTimestamp field</returns>
        public float? GetActualEventFractionalTimestamp()
        {
            object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToSingle(val);
        }

        /// <summary>
        /// Set ActualEventFractionalTimestamp field
        /// Units: seconds
        /// Comment: Fractional timestamp of the event associated with the message</summary>
        /// <param name="actualEventFractionalTimestamp_">Nullable field value to be set</param>
        public void SetActualEventFractionalTimestamp(float? actualEventFractionalTimestamp_)
        {
            SetFieldValue(3, 0, actualEventFractionalTimestamp_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Data8 field
        /// Comment: bit 0: alt_sign, bit 1: strokeSync, bit 2:events 3 and 18 in same session, bit 3: gyroStaleData, bit 4: compass_flip_incline, bit 5: compass_flip_polarity(rollover), bit 6: compass_flipped_incline_polarity, bit 7: compass_dont_flip</summary>
        /// <returns>Returns nullable byte representing the Data8 field</returns>
        public byte? GetData8()
        {
            // Data8 is an 8-bit bit mask. Bit 0 is the least significant, so a value of 3 sets
            // bits 0 and 1.
            object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Data8 field
        /// Comment: bit 0: alt_sign, bit 1: strokeSync, bit 2:events 3 and 18 in same session, bit 3: gyroStaleData, bit 4: compass_flip_incline, bit 5: compass_flip_polarity(rollover), bit 6: compass_flipped_incline_polarity, bit 7: compass_dont_flip</summary>
        /// <param name="data8_">Nullable field value to be set</param>
        public void SetData8(byte? data8_)
        {
            SetFieldValue(4, 0, data8_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Data field
        /// Comment: Swim debug message data</summary>
        /// <returns>Returns nullable uint representing the Data field</returns>
        public uint? GetData()
        {
            // Reads field 5 through the main field index, as a plain uint with no subfield
            // applied.
            object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // Convert.ToUInt32 throws OverflowException for negative values.
            return Convert.ToUInt32(val);
        }

        ///<summary>
        /// Set Data field
        /// Comment: Swim debug message data</summary>
        /// <param name="data_">Nullable field value to be set</param>
        public void SetData(uint? data_)
        {
            // Writes field 5 through the main field index. The subfield setters below use the same
            // field and element.
            SetFieldValue(5, 0, data_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the PoolLength field
        /// Units: cm</summary>
        /// <returns>Returns nullable byte representing the PoolLength subfield</returns>
        public byte? GetPoolLength()
        {
            // Same field 5, element 0 as GetData, but read through the PoolLength subfield index.
            object val = GetFieldValue(5, 0, SwimDebugEventMesg.DataSubfield.PoolLength);
            if(val == null)
            {
                return null;
            }
            // PoolLength comes back as a byte in cm, so values above 255 make Convert throw
            // OverflowException.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set PoolLength field
        /// Units: cm</summary>
        /// <param name="poolLength">Nullable field value to be set</param>
        public void SetPoolLength(byte? poolLength)
        {
            // Writes field 5, element 0 through the PoolLength subfield index.
            SetFieldValue(5, 0, poolLength, SwimDebugEventMesg.DataSubfield.PoolLength);
        }
        /// <summary>
        /// Retrieves the TurnScore field</summary>
        /// <returns>Returns nullable uint representing the TurnScore subfield</returns>
        public uint? GetTurnScore()
        {
            // TurnScore uses subfield index 1 of field 5.
            object val = GetFieldValue(5, 0, SwimDebugEventMesg.DataSubfield.TurnScore);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set TurnScore field</summary>
        /// <param name="turnScore">Nullable field value to be set</param>
        public void SetTurnScore(uint? turnScore)
        {
            SetFieldValue(5, 0, turnScore, SwimDebugEventMesg.DataSubfield.TurnScore);
        }
        /// <summary>
        /// Retrieves the CoreIndex field
        /// Comment: scaling of core_score in spec of this message, see SetStrokeCountX() for algorithm info</summary>
        /// <returns>Returns nullable uint representing the CoreIndex subfield</returns>
        public uint? GetCoreIndex()
        {
            // CoreIndex uses subfield index 2 of field 5.
            object val = GetFieldValue(5, 0, SwimDebugEventMesg.DataSubfield.CoreIndex);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set CoreIndex field
        /// Comment: scaling of core_score in spec of this message, see SetStrokeCountX() for algorithm info</summary>
        /// <param name="coreIndex">Nullable field value to be set</param>
        public void SetCoreIndex(uint? coreIndex)
        {
            SetFieldValue(5, 0, coreIndex, SwimDebugEventMesg.DataSubfield.CoreIndex);
        }
        /// <summary>
        /// Retrieves the StrokeCountX field
        /// Units: 100/ms
        /// Comment: algorithm: event 1(high_sta)is sent if signalSTA &gt; noiseSTA*HighThreshold or noiseSTA &gt; 2000, where signalSTA is less recent value, noiseSTA is more recent value, this is the HIGH stroke phase(energy peak). Event 2(low_sta) is sent if signalSTA &lt; noiseSTA*Lowthreshold or noiseSTA &lt; 200, this is the LOW stroke phase(energy valley). Event 3(new_sta_time) is sent after event 1, whenever newSta &gt; 0.65*maxSta. newSta is the maximum energy register value during the HIGH phase of the stroke, or bewteen the time stamps of event 1 and 2. This indicates a high energy interval at the end of the stroke phase. Event 4(detect_time) gives the timestamps of HIGH and LOW epoch, detection states and confirmation states, STA values, and count_confirm value(integer between 80 and 120). Event 5 (high_alt_sta) and event 6(low_alt_sta) are the same as event 4, except those two events reports the alt axis STA, and irrelavant to strokes.</summary>
        /// <returns>Returns nullable uint representing the StrokeCountX subfield</returns>
        public uint? GetStrokeCountX()
        {
            // StrokeCountX uses subfield index 3 of field 5.
            object val = GetFieldValue(5, 0, SwimDebugEventMesg.DataSubfield.StrokeCountX);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set StrokeCountX field
        /// Units: 100/ms
        /// Comment: algorithm: event 1(high_sta)is sent if signalSTA &gt; noiseSTA*HighThreshold or noiseSTA &gt; 2000, where signalSTA is less recent value, noiseSTA is more recent value, this is the HIGH stroke phase(energy peak). Event 2(low_sta) is sent if signalSTA &lt; noiseSTA*Lowthreshold or noiseSTA &lt; 200, this is the LOW stroke phase(energy valley). Event 3(new_sta_time) is sent after event 1, whenever newSta &gt; 0.65*maxSta. newSta is the maximum energy register value during the HIGH phase of the stroke, or bewteen the time stamps of event 1 and 2. This indicates a high energy interval at the end of the stroke phase. Event 4(detect_time) gives the timestamps of HIGH and LOW epoch, detection states and confirmation states, STA values, and count_confirm value(integer between 80 and 120). Event 5 (high_alt_sta) and event 6(low_alt_sta) are the same as event 4, except those two events reports the alt axis STA, and irrelavant to strokes.</summary>
        /// <param name="strokeCountX">Nullable field value to be set</param>
        public void SetStrokeCountX(uint? strokeCountX)
        {
            SetFieldValue(5, 0, strokeCountX, SwimDebugEventMesg.DataSubfield.StrokeCountX);
        }
        /// <summary>
        /// Retrieves the StrokeCountY field
        /// Units: 32768/ms
        /// Comment: spec of the last 4 digits of strokeCount, see above for algorithm info</summary>
        /// <returns>Returns nullable uint representing the StrokeCountY subfield</returns>
        public uint? GetStrokeCountY()
        {
            // StrokeCountY uses subfield index 4 of field 5. Its doc comment gives a different
            // unit from StrokeCountX.
            object val = GetFieldValue(5, 0, SwimDebugEventMesg.DataSubfield.StrokeCountY);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set StrokeCountY field
        /// Units: 32768/ms
        /// Comment: spec of the last 4 digits of strokeCount, see above for algorithm info</summary>
        /// <param name="strokeCountY">Nullable field value to be set</param>
        public void SetStrokeCountY(uint? strokeCountY)
        {
            SetFieldValue(5, 0, strokeCountY, SwimDebugEventMesg.DataSubfield.StrokeCountY);
        }
        /// <summary>
        /// Retrieves the PushoffIndex field
        /// Units: 100/ms
        /// Comment: the 1st data field of turn debug message, scaling of pushoff_score in spec of this message. Turn detection algorithm: filter(non-stroke) and flipturn detection(see code to view details)</summary>
        /// <returns>Returns nullable uint representing the PushoffIndex subfield</returns>
        public uint? GetPushoffIndex()
        {
            // PushoffIndex uses subfield index 5 of field 5.
            object val = GetFieldValue(5, 0, SwimDebugEventMesg.DataSubfield.PushoffIndex);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set PushoffIndex field
        /// Units: 100/ms
        /// Comment: the 1st data field of turn debug message, scaling of pushoff_score in spec of this message. Turn detection algorithm: filter(non-stroke) and flipturn detection(see code to view details)</summary>
        /// <param name="pushoffIndex">Nullable field value to be set</param>
        public void SetPushoffIndex(uint? pushoffIndex)
        {
            SetFieldValue(5, 0, pushoffIndex, SwimDebugEventMesg.DataSubfield.PushoffIndex);
        }
        /// <summary>
        /// Retrieves the XzYPowerRatio field
        /// Comment: algorithm: Y axis is the forward direction for flip turns. If the Y axis linAcc has high enough amplitude, and it is the right direction, we are likely seeing a turn. We define the filter to determine if Y axis (forward) has the larger amplitude compared to X and Z axes. And the filter requires also a minimum amplitude, and if the amp is bigger then correct direction is tracked.</summary>
        /// <returns>Returns nullable uint representing the XzYPowerRatio subfield</returns>
        public uint? GetXzYPowerRatio()
        {
            // XzYPowerRatio uses subfield index 6 of field 5.
            object val = GetFieldValue(5, 0, SwimDebugEventMesg.DataSubfield.XzYPowerRatio);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set XzYPowerRatio field
        /// Comment: algorithm: Y axis is the forward direction for flip turns. If the Y axis linAcc has high enough amplitude, and it is the right direction, we are likely seeing a turn. We define the filter to determine if Y axis (forward) has the larger amplitude compared to X and Z axes. And the filter requires also a minimum amplitude, and if the amp is bigger then correct direction is tracked.</summary>
        /// <param name="xzYPowerRatio">Nullable field value to be set</param>
        public void SetXzYPowerRatio(uint? xzYPowerRatio)
        {
            SetFieldValue(5, 0, xzYPowerRatio, SwimDebugEventMesg.DataSubfield.XzYPowerRatio);
        }
        /// <summary>
        /// Retrieves the Power3d field
        /// Units: 100/ms
        /// Comment: D = 1000*X^2+10*Y^2+16*Z^2</summary>
        /// <returns>Returns nullable uint representing the Power3d subfield</returns>
        public uint? GetPower3d()
        {
            // Power3d uses subfield index 7. In its doc formula, X=1, Y=2, Z=3 gives D = 1000 + 40
            // + 144 = 1184.
            object val = GetFieldValue(5, 0, SwimDebugEventMesg.DataSubfield.Power3d);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set Power3d field
        /// Units: 100/ms
        /// Comment: D = 1000*X^2+10*Y^2+16*Z^2</summary>
        /// <param name="power3d">Nullable field value to be set</param>
        public void SetPower3d(uint? power3d)
        {
            SetFieldValue(5, 0, power3d, SwimDebugEventMesg.DataSubfield.Power3d);
        }
        /// <summary>
        /// Retrieves the Power1dRatios field
        /// Comment: filterED energy register of 3 axis. D = 1000*max(x, y)/max(y, z)</summary>
        /// <returns>Returns nullable uint representing the Power1dRatios subfield</returns>
        public uint? GetPower1dRatios()
        {
            // Power1dRatios uses subfield index 8. In its doc formula, x=2, y=4, z=8 gives D =
            // 1000*4/8 = 500.
            object val = GetFieldValue(5, 0, SwimDebugEventMesg.DataSubfield.Power1dRatios);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set Power1dRatios field
        /// Comment: filterED energy register of 3 axis. D = 1000*max(x, y)/max(y, z)</summary>
        /// <param name="power1dRatios">Nullable field value to be set</param>
        public void SetPower1dRatios(uint? power1dRatios)
        {
            SetFieldValue(5, 0, power1dRatios, SwimDebugEventMesg.DataSubfield.Power1dRatios);
        }
        /// <summary>
        /// Retrieves the LastCrossRatio field
        /// Comment: in swim UI, when gps not connected, the compass is often flipped to incline the wrong way, it is an producer defect that only appears when gps is not available. Therefore additional detection wquired to guarrantee correct direction.
        /// algorithm: Measures X component of orientation vector over a full stroke cycle: 4 * (low_sta to high_sta),4th data fiels that measures a third of a stroke..</summary>
        /// <returns>Returns nullable uint representing the LastCrossRatio subfield</returns>
        public uint? GetLastCrossRatio()
        {
            // LastCrossRatio uses subfield index 9, the last index below DataSubfield.Subfields.
            object val = GetFieldValue(5, 0, SwimDebugEventMesg.DataSubfield.LastCrossRatio);
            if(val == null)
            {
                return null;
            }
            return Convert.ToUInt32(val);
        }

        /// <summary>
        /// Set LastCrossRatio field
        /// Comment: in swim UI, when gps not connected, the compass is often flipped to incline the wrong way, it is an producer defect that only appears when gps is not available. Therefore additional detection wquired to guarrantee correct direction.
        /// algorithm: Measures X component of orientation vector over a full stroke cycle: 4 * (low_sta to high_sta),4th data fiels that measures a third of a stroke..</summary>
        /// <param name="lastCrossRatio">Nullable field value to be set</param>
        public void SetLastCrossRatio(uint? lastCrossRatio)
        {
            SetFieldValue(5, 0, lastCrossRatio, SwimDebugEventMesg.DataSubfield.LastCrossRatio);
        }
        /// <summary>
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
