using System;

namespace Dynastream.Fit
{
/// <summary>
/// Implements the TrainingSettings profile message.
/// </summary>
public class TrainingSettingsMesg : Mesg
{
    #region Fields
    #endregion

    /// <summary>
    /// sentinal value for unneeded subfields.
    /// set as active subfield to avoid setting unneeded Mesg/Fields.
    /// </summary>
    static class DataRecordingValueSubfield
    {
        /// <summary>
        /// Subfield index 0 of field 10 reads and writes the same stored data as
        /// DataRecordingDistance, only through a different subfield definition.
        /// </summary>
        public static ushort DataRecordingTime = 0;
        /// <summary>
        /// Subfield index 1 of field 10 shares its stored data with DataRecordingTime, so setting
        /// one replaces what the other returns.
        /// </summary>
        public static ushort DataRecordingDistance = 1;
        /// <summary>
        /// This is the count of real subfields, so valid subfield indices for field 10 are 0 and 1
        /// only.
        /// </summary>
        public static ushort Subfields = 2;
        /// <summary>
        /// Both sentinels sit at the top of the ushort range, so neither can collide with the real
        /// subfield indices 0 and 1.
        /// </summary>
        public static ushort Active = 0xFFFE;
        /// <summary>
        /// These members are static but not readonly, so any code in the class can reassign them;
        /// every accessor that uses them would then pick a different subfield.
        /// </summary>
        public static ushort MainField = 0xFFFF;
    };

    /// <summary>
    /// Field Numbers for <see cref="TrainingSettingsMesg"/>
    /// </summary>
    public sealed class FieldDefNum
    {
        /// <summary>
        /// These numbers are what the file format stores to identify a field. The accessors below
        /// pass the same numbers as bare literals, so a change here must be repeated in the
        /// matching Get/Set pair.
        /// </summary>
        public const byte MessageIndex = 254;
        public const byte VirtualpartnerOn = 1;
        public const byte VirtualpartnerSpeed = 2;
        public const byte AutolapTrigger = 3;
        public const byte AutolapDistance = 4;
        public const byte AutolapPositionLat = 5;
        public const byte AutolapPositionLong = 6;
        public const byte AutopauseMode = 7;
        public const byte AutopauseSpeed = 8;
        public const byte DataRecordingInterval = 9;
        public const byte DataRecordingValue = 10;
        public const byte NumTrainingPages = 11;
        public const byte NonZeroAvgPower = 12;
        public const byte NonZeroAvgCadence = 13;
        public const byte DisplayPace = 14;
        public const byte Autoscroll = 15;
        public const byte DefaultTrainingPages = 16;
        public const byte AutoStartPrompt = 17;
        public const byte AutoStartMode = 18;
        public const byte AutoStartDelay = 19;
        public const byte VirtualpartnerAlert = 20;
        public const byte VirtualracerAlert = 21;
        public const byte PoolLength = 22;
        public const byte ManualLapEnabled = 23;
        public const byte ExtendedTimeoutEnabled = 24;
        public const byte AutoShutdown = 25;
        public const byte AutoShutdownTimePeriod = 26;
        public const byte GpsMode = 27;
        public const byte StrokeDetectionEnabled = 28;
        public const byte PoolLengthUnit = 29;
        public const byte TargetMode = 30;
        public const byte TargetDistance = 31;
        public const byte TargetSpeed = 32;
        public const byte TargetTime = 33;
        public const byte TargetUnits = 34;
        public const byte ThreeDSpeed = 35;
        public const byte ThreeDDistance = 36;
        public const byte AutoClimbEnabled = 37;
        public const byte AutoClimbRunScreen = 38;
        public const byte AutoClimbClimbScreen = 39;
        public const byte AutoClimbInvertColors = 40;
        public const byte AutoClimbTargetRate = 41;
        public const byte AutoClimbSwitchTime = 42;
        public const byte DisplayNauticalDistance = 43;
        public const byte DisplayNauticalSpeed = 44;
        public const byte AltimeterSource = 45;
        public const byte LapKeyEnabled = 46;
        public const byte FlightTimer = 47;
        public const byte AutoFly = 48;
        public const byte TimeDatePageEnabled = 49;
        public const byte WorkoutAlertsEnabled = 50;
        public const byte AutoStartTimer = 51;
        public const byte AutoStartTimerSpeed = 52;
        public const byte SegmentAlertsEnabled = 53;
        public const byte AutolapTime = 54;
        public const byte ProximityAlertsEnabled = 55;
        public const byte SegmentPage = 56;
        public const byte CountdownStartEnabled = 57;
        public const byte SegmentPageAutoPush = 58;
        public const byte NearbySegmentsEnabled = 59;
        public const byte RepcountEnabled = 60;
        public const byte TouchSensitivity = 61;
        public const byte SegmentAutoEffortEnabled = 62;
        public const byte ClimbProEnabled = 63;
        public const byte ClimbProDisplayField = 64;
        public const byte EditWeightEnabled = 65;
        public const byte AutoClimbMode = 66;
        public const byte TrackNutritionConsumption = 67;
        public const byte SailPreRaceTimerTime = 68;
        public const byte HydrationBottleSize = 69;
        public const byte HydrationPreferredUnits = 70;
        public const byte SwimPacingAlertUnits = 71;
        public const byte AutoRestEnabled = 72;
        public const byte AutolapPolylineLat = 73;
        public const byte AutolapPolylineLong = 74;
        public const byte AutoStartTimerTrigger = 75;
        public const byte IncidentDetectionEnabled = 76;
        /// <summary>
        /// Checksum and Pad use the high range 251–254 together with MessageIndex, apart from the
        /// ordinary settings numbered 1–76.
        /// </summary>
        public const byte Checksum = 252;
        public const byte Pad = 251;
        /// <summary>
        /// This is the shared "no field" marker, used so a lookup can report a miss without
        /// throwing.
        /// </summary>
        public const byte Invalid = Fit.FieldNumInvalid;
    };
    #region Constructors
    /// <summary>
    /// The field layout comes from the profile entry for TrainingSettings, so every number used
    /// below must exist in that entry for Get/Set to find it.
    /// </summary>
    public TrainingSettingsMesg() : base(Profile.GetMesg(MesgNum.TrainingSettings))
    {
    }

    /// <summary>
    /// This wraps an already decoded generic message, for example one read from a file, so its
    /// values become reachable through the typed accessors.
    /// </summary>
    public TrainingSettingsMesg(Mesg mesg) : base(mesg)
    {
    }
    #endregion // Constructors

    #region Methods

    ///<summary>
    /// Retrieves the MessageIndex field
    ///</summary>
    ///<returns>
    /// Returns nullable ushort representing the MessageIndex field
    /// Comment: Index for setting0, setting1 or setting2 message
    /// Units: index
    ///</returns>
    public ushort? GetMessageIndex()
    {
        // Index 0 is used because this field holds a single value. A null result means the field
        // is absent from the message.
        Object val = GetFieldValue(254, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            // Convert.ToUInt16 throws OverflowException when the stored value is outside 0–65535,
            // for example a negative number or 70000.
            return Convert.ToUInt16(val);
        }
    }

    ///<summary>
    /// Set MessageIndex field
    /// Comment: Index for setting0, setting1 or setting2 message
    /// Units: index
    ///</summary>
    /// <param name="messageIndex_"> Nullable field value to be set</param>
    public void SetMessageIndex(ushort? messageIndex_)
    {
        // Passing null hands a null value to the base setter; what that does to the stored field
        // is decided there.
        SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the VirtualpartnerOn field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the VirtualpartnerOn field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetVirtualpartnerOn()
    {
        Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
        // This is an unboxing cast. A null object gives a null result. A boxed object of a
        // different underlying numeric type throws InvalidCastException instead of being
        // converted.
        return (Bool?)val;
    }

    /// <summary>
    /// Set VirtualpartnerOn field
    /// <param name="virtualpartnerOn_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetVirtualpartnerOn(Bool? virtualpartnerOn_)
    {
        SetFieldValue(1, 0, virtualpartnerOn_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the VirtualpartnerSpeed field
    ///</summary>
    ///<returns>
    /// Returns nullable float representing the VirtualpartnerSpeed field
    /// Units: mm/s
    ///</returns>
    public float? GetVirtualpartnerSpeed()
    {
        Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            // Convert.ToSingle narrows a stored double to float, so values beyond about 7
            // significant digits lose precision.
            return Convert.ToSingle(val);
        }
    }

    /// <summary>
    /// Set VirtualpartnerSpeed field
    /// <param name="virtualpartnerSpeed_"> Nullable field value to be set</param>
    /// Units: mm/s
    /// </summary>
    public void SetVirtualpartnerSpeed(float? virtualpartnerSpeed_)
    {
        SetFieldValue(2, 0, virtualpartnerSpeed_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutolapTrigger field
    ///</summary>
    ///<returns>
    /// Returns nullable AutolapTrigger representing the AutolapTrigger field
    /// Units: [0, 4]
    ///</returns>
    public AutolapTrigger? GetAutolapTrigger()
    {
        Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
        // An unboxing cast does no range check, so a stored number outside the listed range still
        // comes back as an undefined AutolapTrigger value.
        return (AutolapTrigger?)val;
    }

    /// <summary>
    /// Set AutolapTrigger field
    /// <param name="autolapTrigger_"> Nullable field value to be set</param>
    /// Units: [0, 4]
    /// </summary>
    public void SetAutolapTrigger(AutolapTrigger? autolapTrigger_)
    {
        SetFieldValue(3, 0, autolapTrigger_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutolapDistance field
    ///</summary>
    ///<returns>
    /// Returns nullable float representing the AutolapDistance field
    /// Units: m
    ///</returns>
    public float? GetAutolapDistance()
    {
        Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            return Convert.ToSingle(val);
        }
    }

    /// <summary>
    /// Set AutolapDistance field
    /// <param name="autolapDistance_"> Nullable field value to be set</param>
    /// Units: m
    /// </summary>
    public void SetAutolapDistance(float? autolapDistance_)
    {
        SetFieldValue(4, 0, autolapDistance_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutolapPositionLat field
    ///</summary>
    ///<returns>
    /// Returns nullable int representing the AutolapPositionLat field
    /// Units: semicircles
    ///</returns>
    public int? GetAutolapPositionLat()
    {
        // This position is stored in semicircles, where 2^31 semicircles equal 180 degrees. For
        // example, 1073741824 means 90 degrees, and degrees = value * 180 / 2147483648.
        Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            // If the stored object is a double, Convert.ToInt32 rounds to the nearest integer,
            // with halves going to even (2.5 gives 2). It throws OverflowException outside the int
            // range.
            return Convert.ToInt32(val);
        }
    }

    /// <summary>
    /// Set AutolapPositionLat field
    /// <param name="autolapPositionLat_"> Nullable field value to be set</param>
    /// Units: semicircles
    /// </summary>
    public void SetAutolapPositionLat(int? autolapPositionLat_)
    {
        SetFieldValue(5, 0, autolapPositionLat_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutolapPositionLong field
    ///</summary>
    ///<returns>
    /// Returns nullable int representing the AutolapPositionLong field
    /// Units: semicircles
    ///</returns>
    public int? GetAutolapPositionLong()
    {
        // This uses the same semicircle scale as the latitude: -1073741824 means -90 degrees.
        Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            return Convert.ToInt32(val);
        }
    }

    /// <summary>
    /// Set AutolapPositionLong field
    /// <param name="autolapPositionLong_"> Nullable field value to be set</param>
    /// Units: semicircles
    /// </summary>
    public void SetAutolapPositionLong(int? autolapPositionLong_)
    {
        SetFieldValue(6, 0, autolapPositionLong_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutopauseMode field
    ///</summary>
    ///<returns>
    /// Returns nullable AutoPause representing the AutopauseMode field
    /// Units: [0, 4]
    ///</returns>
    public AutoPause? GetAutopauseMode()
    {
        Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
        return (AutoPause?)val;
    }

    /// <summary>
    /// Set AutopauseMode field
    /// <param name="autopauseMode_"> Nullable field value to be set</param>
    /// Units: [0, 4]
    /// </summary>
    public void SetAutopauseMode(AutoPause? autopauseMode_)
    {
        SetFieldValue(7, 0, autopauseMode_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutopauseSpeed field
    ///</summary>
    ///<returns>
    /// Returns nullable float representing the AutopauseSpeed field
    /// Units: m/s
    ///</returns>
    public float? GetAutopauseSpeed()
    {
        Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            return Convert.ToSingle(val);
        }
    }

    /// <summary>
    /// Set AutopauseSpeed field
    /// <param name="autopauseSpeed_"> Nullable field value to be set</param>
    /// Units: m/s
    /// </summary>
    public void SetAutopauseSpeed(float? autopauseSpeed_)
    {
        SetFieldValue(8, 0, autopauseSpeed_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the DataRecordingInterval field
    ///</summary>
    ///<returns>
    /// Returns nullable RecordTime representing the DataRecordingInterval field
    /// Units: [0, 3]
    ///</returns>
    public RecordTime? GetDataRecordingInterval()
    {
        Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
        return (RecordTime?)val;
    }

    /// <summary>
    /// Set DataRecordingInterval field
    /// <param name="dataRecordingInterval_"> Nullable field value to be set</param>
    /// Units: [0, 3]
    /// </summary>
    public void SetDataRecordingInterval(RecordTime? dataRecordingInterval_)
    {
        SetFieldValue(9, 0, dataRecordingInterval_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the DataRecordingValue field
    ///</summary>
    ///<returns>
    /// Returns nullable ushort representing the DataRecordingValue field
    /// </returns>
    public ushort? GetDataRecordingValue()
    {
        // This reads field 10 through its main definition. The subfield accessors below read the
        // same field 10 data, only through a chosen subfield.
        Object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            return Convert.ToUInt16(val);
        }
    }

    /// <summary>
    /// Set DataRecordingValue field
    /// <param name="dataRecordingValue_"> Nullable field value to be set</param>
    /// </summary>
    public void SetDataRecordingValue(ushort? dataRecordingValue_)
    {
        // Writing through the main definition leaves subfield selection to the base class; the
        // time or distance setters below pick a subfield explicitly.
        SetFieldValue(10, 0, dataRecordingValue_, Fit.SubfieldIndexMainField);
    }
    
    public ushort? GetDataRecordingTime()
    {
        // DataRecordingTime is passed as the subfield index, so the result follows that subfield's
        // definition rather than the main field's.
        Object val = GetFieldValue(10, 0, DataRecordingValueSubfield.DataRecordingTime);
        if(val == null)
        {
            return null;
        }
        else
        {
            return Convert.ToUInt16(val);
        }
    }

    public void SetDataRecordingTime(ushort? dataRecordingTime)
    {
        // This writes field 10, so any value previously set through SetDataRecordingValue or
        // SetDataRecordingDistance is replaced.
        SetFieldValue(10, 0, dataRecordingTime, DataRecordingValueSubfield.DataRecordingTime);
    }

    public ushort? GetDataRecordingDistance()
    {
        // DataRecordingDistance is passed as the subfield index.
        Object val = GetFieldValue(10, 0, DataRecordingValueSubfield.DataRecordingDistance);
        if(val == null)
        {
            return null;
        }
        else
        {
            return Convert.ToUInt16(val);
        }
    }

    public void SetDataRecordingDistance(ushort? dataRecordingDistance)
    {
        // This shares field 10 with SetDataRecordingTime and SetDataRecordingValue, so the last of
        // the three setters called decides the stored value.
        SetFieldValue(10, 0, dataRecordingDistance, DataRecordingValueSubfield.DataRecordingDistance);
    }

    ///<summary>
    /// Retrieves the NumTrainingPages field
    ///</summary>
    ///<returns>
    /// Returns nullable byte representing the NumTrainingPages field
    /// Comment: Per training page
    /// Units: value
    ///</returns>
    public byte? GetNumTrainingPages()
    {
        Object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            // Convert.ToByte throws OverflowException for values outside 0–255.
            return Convert.ToByte(val);
        }
    }

    /// <summary>
    /// Set NumTrainingPages field
    /// Comment: Per training page
    /// <param name="numTrainingPages_"> Nullable field value to be set</param>
    /// Units: value
    /// </summary>
    public void SetNumTrainingPages(byte? numTrainingPages_)
    {
        SetFieldValue(11, 0, numTrainingPages_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the NonZeroAvgPower field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the NonZeroAvgPower field
    /// Comment: Exclude pauses
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetNonZeroAvgPower()
    {
        Object val = GetFieldValue(12, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set NonZeroAvgPower field
    /// Comment: Exclude pauses
    /// <param name="nonZeroAvgPower_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetNonZeroAvgPower(Bool? nonZeroAvgPower_)
    {
        SetFieldValue(12, 0, nonZeroAvgPower_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the NonZeroAvgCadence field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the NonZeroAvgCadence field
    /// Comment: Exclude pauses
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetNonZeroAvgCadence()
    {
        Object val = GetFieldValue(13, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set NonZeroAvgCadence field
    /// Comment: Exclude pauses
    /// <param name="nonZeroAvgCadence_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetNonZeroAvgCadence(Bool? nonZeroAvgCadence_)
    {
        SetFieldValue(13, 0, nonZeroAvgCadence_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the DisplayPace field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the DisplayPace field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetDisplayPace()
    {
        Object val = GetFieldValue(14, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set DisplayPace field
    /// <param name="displayPace_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetDisplayPace(Bool? displayPace_)
    {
        SetFieldValue(14, 0, displayPace_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Autoscroll field
    ///</summary>
    ///<returns>
    /// Returns nullable Autoscroll representing the Autoscroll field
    /// Units: [0, 2]
    ///</returns>
    public Autoscroll? GetAutoscroll()
    {
        Object val = GetFieldValue(15, 0, Fit.SubfieldIndexMainField);
        return (Autoscroll?)val;
    }

    /// <summary>
    /// Set Autoscroll field
    /// <param name="autoscroll_"> Nullable field value to be set</param>
    /// Units: [0, 2]
    /// </summary>
    public void SetAutoscroll(Autoscroll? autoscroll_)
    {
        SetFieldValue(15, 0, autoscroll_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the DefaultTrainingPages field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the DefaultTrainingPages field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetDefaultTrainingPages()
    {
        Object val = GetFieldValue(16, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set DefaultTrainingPages field
    /// <param name="defaultTrainingPages_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetDefaultTrainingPages(Bool? defaultTrainingPages_)
    {
        SetFieldValue(16, 0, defaultTrainingPages_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutoStartPrompt field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the AutoStartPrompt field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetAutoStartPrompt()
    {
        Object val = GetFieldValue(17, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set AutoStartPrompt field
    /// <param name="autoStartPrompt_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetAutoStartPrompt(Bool? autoStartPrompt_)
    {
        SetFieldValue(17, 0, autoStartPrompt_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutoStartMode field
    ///</summary>
    ///<returns>
    /// Returns nullable AutoStart representing the AutoStartMode field
    /// Units: [0, 3]
    ///</returns>
    public AutoStart? GetAutoStartMode()
    {
        Object val = GetFieldValue(18, 0, Fit.SubfieldIndexMainField);
        return (AutoStart?)val;
    }

    /// <summary>
    /// Set AutoStartMode field
    /// <param name="autoStartMode_"> Nullable field value to be set</param>
    /// Units: [0, 3]
    /// </summary>
    public void SetAutoStartMode(AutoStart? autoStartMode_)
    {
        SetFieldValue(18, 0, autoStartMode_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutoStartDelay field
    ///</summary>
    ///<returns>
    /// Returns nullable ushort representing the AutoStartDelay field
    /// Units: s
    ///</returns>
    public ushort? GetAutoStartDelay()
    {
        Object val = GetFieldValue(19, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            return Convert.ToUInt16(val);
        }
    }

    /// <summary>
    /// Set AutoStartDelay field
    /// <param name="autoStartDelay_"> Nullable field value to be set</param>
    /// Units: s
    /// </summary>
    public void SetAutoStartDelay(ushort? autoStartDelay_)
    {
        SetFieldValue(19, 0, autoStartDelay_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the VirtualpartnerAlert field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the VirtualpartnerAlert field
    /// Comment: Link to tone settings
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetVirtualpartnerAlert()
    {
        Object val = GetFieldValue(20, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set VirtualpartnerAlert field
    /// Comment: Link to tone settings
    /// <param name="virtualpartnerAlert_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetVirtualpartnerAlert(Bool? virtualpartnerAlert_)
    {
        SetFieldValue(20, 0, virtualpartnerAlert_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the VirtualracerAlert field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the VirtualracerAlert field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetVirtualracerAlert()
    {
        Object val = GetFieldValue(21, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set VirtualracerAlert field
    /// <param name="virtualracerAlert_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetVirtualracerAlert(Bool? virtualracerAlert_)
    {
        SetFieldValue(21, 0, virtualracerAlert_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the PoolLength field
    ///</summary>
    ///<returns>
    /// Returns nullable float representing the PoolLength field
    /// Units: m
    ///</returns>
    public float? GetPoolLength()
    {
        Object val = GetFieldValue(22, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            return Convert.ToSingle(val);
        }
    }

    /// <summary>
    /// Set PoolLength field
    /// <param name="poolLength_"> Nullable field value to be set</param>
    /// Units: m
    /// </summary>
    public void SetPoolLength(float? poolLength_)
    {
        SetFieldValue(22, 0, poolLength_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the ManualLapEnabled field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the ManualLapEnabled field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetManualLapEnabled()
    {
        Object val = GetFieldValue(23, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set ManualLapEnabled field
    /// <param name="manualLapEnabled_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetManualLapEnabled(Bool? manualLapEnabled_)
    {
        SetFieldValue(23, 0, manualLapEnabled_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the ExtendedTimeoutEnabled field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the ExtendedTimeoutEnabled field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetExtendedTimeoutEnabled()
    {
        Object val = GetFieldValue(24, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set ExtendedTimeoutEnabled field
    /// <param name="extendedTimeoutEnabled_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetExtendedTimeoutEnabled(Bool? extendedTimeoutEnabled_)
    {
        SetFieldValue(24, 0, extendedTimeoutEnabled_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutoShutdown field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the AutoShutdown field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetAutoShutdown()
    {
        Object val = GetFieldValue(25, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set AutoShutdown field
    /// <param name="autoShutdown_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetAutoShutdown(Bool? autoShutdown_)
    {
        SetFieldValue(25, 0, autoShutdown_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutoShutdownTimePeriod field
    ///</summary>
    ///<returns>
    /// Returns nullable ushort representing the AutoShutdownTimePeriod field
    /// Units: s
    ///</returns>
    public ushort? GetAutoShutdownTimePeriod()
    {
        Object val = GetFieldValue(26, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            return Convert.ToUInt16(val);
        }
    }

    /// <summary>
    /// Set AutoShutdownTimePeriod field
    /// <param name="autoShutdownTimePeriod_"> Nullable field value to be set</param>
    /// Units: s
    /// </summary>
    public void SetAutoShutdownTimePeriod(ushort? autoShutdownTimePeriod_)
    {
        SetFieldValue(26, 0, autoShutdownTimePeriod_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the GpsMode field
    ///</summary>
    ///<returns>
    /// Returns nullable GpsMode representing the GpsMode field
    /// Units: [0, 3]
    ///</returns>
    public GpsMode? GetGpsMode()
    {
        Object val = GetFieldValue(27, 0, Fit.SubfieldIndexMainField);
        return (GpsMode?)val;
    }

    /// <summary>
    /// Set GpsMode field
    /// <param name="gpsMode_"> Nullable field value to be set</param>
    /// Units: [0, 3]
    /// </summary>
    public void SetGpsMode(GpsMode? gpsMode_)
    {
        SetFieldValue(27, 0, gpsMode_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the StrokeDetectionEnabled field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the StrokeDetectionEnabled field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetStrokeDetectionEnabled()
    {
        Object val = GetFieldValue(28, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set StrokeDetectionEnabled field
    /// <param name="strokeDetectionEnabled_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetStrokeDetectionEnabled(Bool? strokeDetectionEnabled_)
    {
        SetFieldValue(28, 0, strokeDetectionEnabled_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the PoolLengthUnit field
    ///</summary>
    ///<returns>
    /// Returns nullable DisplayMeasure representing the PoolLengthUnit field
    /// Comment: Metric units are used for the pool_length message regardless of this settings
    /// Units: [0, 1]
    ///</returns>
    public DisplayMeasure? GetPoolLengthUnit()
    {
        Object val = GetFieldValue(29, 0, Fit.SubfieldIndexMainField);
        return (DisplayMeasure?)val;
    }

    /// <summary>
    /// Set PoolLengthUnit field
    /// Comment: Metric units are used for the pool_length message regardless of this settings
    /// <param name="poolLengthUnit_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetPoolLengthUnit(DisplayMeasure? poolLengthUnit_)
    {
        SetFieldValue(29, 0, poolLengthUnit_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the TargetMode field
    ///</summary>
    ///<returns>
    /// Returns nullable TargetMode representing the TargetMode field
    /// Units: [0, 1]
    ///</returns>
    public TargetMode? GetTargetMode()
    {
        Object val = GetFieldValue(30, 0, Fit.SubfieldIndexMainField);
        return (TargetMode?)val;
    }

    /// <summary>
    /// Set TargetMode field
    /// <param name="targetMode_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetTargetMode(TargetMode? targetMode_)
    {
        SetFieldValue(30, 0, targetMode_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the TargetDistance field
    ///</summary>
    ///<returns>
    /// Returns nullable float representing the TargetDistance field
    /// Units: m
    ///</returns>
    public float? GetTargetDistance()
    {
        Object val = GetFieldValue(31, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            return Convert.ToSingle(val);
        }
    }

    /// <summary>
    /// Set TargetDistance field
    /// <param name="targetDistance_"> Nullable field value to be set</param>
    /// Units: m
    /// </summary>
    public void SetTargetDistance(float? targetDistance_)
    {
        SetFieldValue(31, 0, targetDistance_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the TargetSpeed field
    ///</summary>
    ///<returns>
    /// Returns nullable float representing the TargetSpeed field
    /// Units: m/s
    ///</returns>
    public float? GetTargetSpeed()
    {
        Object val = GetFieldValue(32, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            return Convert.ToSingle(val);
        }
    }

    /// <summary>
    /// Set TargetSpeed field
    /// <param name="targetSpeed_"> Nullable field value to be set</param>
    /// Units: m/s
    /// </summary>
    public void SetTargetSpeed(float? targetSpeed_)
    {
        SetFieldValue(32, 0, targetSpeed_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the TargetTime field
    ///</summary>
    ///<returns>
    /// Returns nullable uint representing the TargetTime field
    /// Units: s
    ///</returns>
    public uint? GetTargetTime()
    {
        Object val = GetFieldValue(33, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            // Convert.ToUInt32 throws OverflowException for negative stored values.
            return Convert.ToUInt32(val);
        }
    }

    /// <summary>
    /// Set TargetTime field
    /// <param name="targetTime_"> Nullable field value to be set</param>
    /// Units: s
    /// </summary>
    public void SetTargetTime(uint? targetTime_)
    {
        SetFieldValue(33, 0, targetTime_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the TargetUnits field
    ///</summary>
    ///<returns>
    /// Returns nullable DisplayMeasure representing the TargetUnits field
    /// Units: [0, 1]
    ///</returns>
    public DisplayMeasure? GetTargetUnits()
    {
        Object val = GetFieldValue(34, 0, Fit.SubfieldIndexMainField);
        return (DisplayMeasure?)val;
    }

    /// <summary>
    /// Set TargetUnits field
    /// <param name="targetUnits_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetTargetUnits(DisplayMeasure? targetUnits_)
    {
        SetFieldValue(34, 0, targetUnits_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the ThreeDSpeed field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the ThreeDSpeed field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetThreeDSpeed()
    {
        Object val = GetFieldValue(35, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set ThreeDSpeed field
    /// <param name="threeDSpeed_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetThreeDSpeed(Bool? threeDSpeed_)
    {
        SetFieldValue(35, 0, threeDSpeed_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the ThreeDDistance field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the ThreeDDistance field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetThreeDDistance()
    {
        Object val = GetFieldValue(36, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set ThreeDDistance field
    /// <param name="threeDDistance_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetThreeDDistance(Bool? threeDDistance_)
    {
        SetFieldValue(36, 0, threeDDistance_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutoClimbEnabled field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the AutoClimbEnabled field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetAutoClimbEnabled()
    {
        Object val = GetFieldValue(37, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set AutoClimbEnabled field
    /// <param name="autoClimbEnabled_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetAutoClimbEnabled(Bool? autoClimbEnabled_)
    {
        SetFieldValue(37, 0, autoClimbEnabled_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutoClimbRunScreen field
    ///</summary>
    ///<returns>
    /// Returns nullable byte representing the AutoClimbRunScreen field
    /// Units: value
    ///</returns>
    public byte? GetAutoClimbRunScreen()
    {
        Object val = GetFieldValue(38, 0, Fit.SubfieldIndexMainField);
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
    /// Set AutoClimbRunScreen field
    /// <param name="autoClimbRunScreen_"> Nullable field value to be set</param>
    /// Units: value
    /// </summary>
    public void SetAutoClimbRunScreen(byte? autoClimbRunScreen_)
    {
        SetFieldValue(38, 0, autoClimbRunScreen_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutoClimbClimbScreen field
    ///</summary>
    ///<returns>
    /// Returns nullable byte representing the AutoClimbClimbScreen field
    /// Units: value
    ///</returns>
    public byte? GetAutoClimbClimbScreen()
    {
        Object val = GetFieldValue(39, 0, Fit.SubfieldIndexMainField);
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
    /// Set AutoClimbClimbScreen field
    /// <param name="autoClimbClimbScreen_"> Nullable field value to be set</param>
    /// Units: value
    /// </summary>
    public void SetAutoClimbClimbScreen(byte? autoClimbClimbScreen_)
    {
        SetFieldValue(39, 0, autoClimbClimbScreen_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutoClimbInvertColors field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the AutoClimbInvertColors field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetAutoClimbInvertColors()
    {
        Object val = GetFieldValue(40, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set AutoClimbInvertColors field
    /// <param name="autoClimbInvertColors_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetAutoClimbInvertColors(Bool? autoClimbInvertColors_)
    {
        SetFieldValue(40, 0, autoClimbInvertColors_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutoClimbTargetRate field
    ///</summary>
    ///<returns>
    /// Returns nullable float representing the AutoClimbTargetRate field
    /// Units: ft/hr
    ///</returns>
    public float? GetAutoClimbTargetRate()
    {
        Object val = GetFieldValue(41, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            return Convert.ToSingle(val);
        }
    }

    /// <summary>
    /// Set AutoClimbTargetRate field
    /// <param name="autoClimbTargetRate_"> Nullable field value to be set</param>
    /// Units: ft/hr
    /// </summary>
    public void SetAutoClimbTargetRate(float? autoClimbTargetRate_)
    {
        SetFieldValue(41, 0, autoClimbTargetRate_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutoClimbSwitchTime field
    ///</summary>
    ///<returns>
    /// Returns nullable byte representing the AutoClimbSwitchTime field
    /// Comment: Threshold of a devices equivalent ft/h the device will auto climb if sustained
    /// Units: min
    ///</returns>
    public byte? GetAutoClimbSwitchTime()
    {
        Object val = GetFieldValue(42, 0, Fit.SubfieldIndexMainField);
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
    /// Set AutoClimbSwitchTime field
    /// Comment: Threshold of a devices equivalent ft/h the device will auto climb if sustained
    /// <param name="autoClimbSwitchTime_"> Nullable field value to be set</param>
    /// Units: min
    /// </summary>
    public void SetAutoClimbSwitchTime(byte? autoClimbSwitchTime_)
    {
        SetFieldValue(42, 0, autoClimbSwitchTime_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the DisplayNauticalDistance field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the DisplayNauticalDistance field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetDisplayNauticalDistance()
    {
        Object val = GetFieldValue(43, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set DisplayNauticalDistance field
    /// <param name="displayNauticalDistance_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetDisplayNauticalDistance(Bool? displayNauticalDistance_)
    {
        SetFieldValue(43, 0, displayNauticalDistance_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the DisplayNauticalSpeed field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the DisplayNauticalSpeed field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetDisplayNauticalSpeed()
    {
        Object val = GetFieldValue(44, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set DisplayNauticalSpeed field
    /// <param name="displayNauticalSpeed_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetDisplayNauticalSpeed(Bool? displayNauticalSpeed_)
    {
        SetFieldValue(44, 0, displayNauticalSpeed_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AltimeterSource field
    ///</summary>
    ///<returns>
    /// Returns nullable AltimeterSource representing the AltimeterSource field
    /// Units: [0, 2]
    ///</returns>
    public AltimeterSource? GetAltimeterSource()
    {
        Object val = GetFieldValue(45, 0, Fit.SubfieldIndexMainField);
        return (AltimeterSource?)val;
    }

    /// <summary>
    /// Set AltimeterSource field
    /// <param name="altimeterSource_"> Nullable field value to be set</param>
    /// Units: [0, 2]
    /// </summary>
    public void SetAltimeterSource(AltimeterSource? altimeterSource_)
    {
        SetFieldValue(45, 0, altimeterSource_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the LapKeyEnabled field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the LapKeyEnabled field
    /// Comment: Allow devices lap trigger button to be used to capture a manual lap
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetLapKeyEnabled()
    {
        Object val = GetFieldValue(46, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set LapKeyEnabled field
    /// Comment: Allow devices lap trigger button to be used to capture a manual lap
    /// <param name="lapKeyEnabled_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetLapKeyEnabled(Bool? lapKeyEnabled_)
    {
        SetFieldValue(46, 0, lapKeyEnabled_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the FlightTimer field
    ///</summary>
    ///<returns>
    /// Returns nullable FlightTimer representing the FlightTimer field
    /// Units: [0, 1]
    ///</returns>
    public FlightTimer? GetFlightTimer()
    {
        Object val = GetFieldValue(47, 0, Fit.SubfieldIndexMainField);
        return (FlightTimer?)val;
    }

    /// <summary>
    /// Set FlightTimer field
    /// <param name="flightTimer_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetFlightTimer(FlightTimer? flightTimer_)
    {
        SetFieldValue(47, 0, flightTimer_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutoFly field
    ///</summary>
    ///<returns>
    /// Returns nullable AutoFly representing the AutoFly field
    /// Units: [0, 2]
    ///</returns>
    public AutoFly? GetAutoFly()
    {
        Object val = GetFieldValue(48, 0, Fit.SubfieldIndexMainField);
        return (AutoFly?)val;
    }

    /// <summary>
    /// Set AutoFly field
    /// <param name="autoFly_"> Nullable field value to be set</param>
    /// Units: [0, 2]
    /// </summary>
    public void SetAutoFly(AutoFly? autoFly_)
    {
        SetFieldValue(48, 0, autoFly_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the TimeDatePageEnabled field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the TimeDatePageEnabled field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetTimeDatePageEnabled()
    {
        Object val = GetFieldValue(49, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set TimeDatePageEnabled field
    /// <param name="timeDatePageEnabled_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetTimeDatePageEnabled(Bool? timeDatePageEnabled_)
    {
        SetFieldValue(49, 0, timeDatePageEnabled_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the WorkoutAlertsEnabled field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the WorkoutAlertsEnabled field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetWorkoutAlertsEnabled()
    {
        Object val = GetFieldValue(50, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set WorkoutAlertsEnabled field
    /// <param name="workoutAlertsEnabled_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetWorkoutAlertsEnabled(Bool? workoutAlertsEnabled_)
    {
        SetFieldValue(50, 0, workoutAlertsEnabled_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutoStartTimer field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the AutoStartTimer field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetAutoStartTimer()
    {
        Object val = GetFieldValue(51, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set AutoStartTimer field
    /// <param name="autoStartTimer_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetAutoStartTimer(Bool? autoStartTimer_)
    {
        SetFieldValue(51, 0, autoStartTimer_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutoStartTimerSpeed field
    ///</summary>
    ///<returns>
    /// Returns nullable float representing the AutoStartTimerSpeed field
    /// Units: m/s
    ///</returns>
    public float? GetAutoStartTimerSpeed()
    {
        Object val = GetFieldValue(52, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            return Convert.ToSingle(val);
        }
    }

    /// <summary>
    /// Set AutoStartTimerSpeed field
    /// <param name="autoStartTimerSpeed_"> Nullable field value to be set</param>
    /// Units: m/s
    /// </summary>
    public void SetAutoStartTimerSpeed(float? autoStartTimerSpeed_)
    {
        SetFieldValue(52, 0, autoStartTimerSpeed_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the SegmentAlertsEnabled field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the SegmentAlertsEnabled field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetSegmentAlertsEnabled()
    {
        Object val = GetFieldValue(53, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set SegmentAlertsEnabled field
    /// <param name="segmentAlertsEnabled_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetSegmentAlertsEnabled(Bool? segmentAlertsEnabled_)
    {
        SetFieldValue(53, 0, segmentAlertsEnabled_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutolapTime field
    ///</summary>
    ///<returns>
    /// Returns nullable float representing the AutolapTime field
    /// Units: Seconds
    ///</returns>
    public float? GetAutolapTime()
    {
        Object val = GetFieldValue(54, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            return Convert.ToSingle(val);
        }
    }

    /// <summary>
    /// Set AutolapTime field
    /// <param name="autolapTime_"> Nullable field value to be set</param>
    /// Units: Seconds
    /// </summary>
    public void SetAutolapTime(float? autolapTime_)
    {
        SetFieldValue(54, 0, autolapTime_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the ProximityAlertsEnabled field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the ProximityAlertsEnabled field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetProximityAlertsEnabled()
    {
        Object val = GetFieldValue(55, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set ProximityAlertsEnabled field
    /// <param name="proximityAlertsEnabled_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetProximityAlertsEnabled(Bool? proximityAlertsEnabled_)
    {
        SetFieldValue(55, 0, proximityAlertsEnabled_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the SegmentPage field
    ///</summary>
    ///<returns>
    /// Returns nullable SegmentPageType representing the SegmentPage field
    /// Comment: Within segment sub-5K, segments fetch, open workout, look at elevation profile
    /// Units: [0, 1]
    ///</returns>
    public SegmentPageType? GetSegmentPage()
    {
        Object val = GetFieldValue(56, 0, Fit.SubfieldIndexMainField);
        return (SegmentPageType?)val;
    }

    /// <summary>
    /// Set SegmentPage field
    /// Comment: Within segment sub-5K, segments fetch, open workout, look at elevation profile
    /// <param name="segmentPage_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetSegmentPage(SegmentPageType? segmentPage_)
    {
        SetFieldValue(56, 0, segmentPage_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the CountdownStartEnabled field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the CountdownStartEnabled field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetCountdownStartEnabled()
    {
        Object val = GetFieldValue(57, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set CountdownStartEnabled field
    /// <param name="countdownStartEnabled_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetCountdownStartEnabled(Bool? countdownStartEnabled_)
    {
        SetFieldValue(57, 0, countdownStartEnabled_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the SegmentPageAutoPush field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the SegmentPageAutoPush field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetSegmentPageAutoPush()
    {
        Object val = GetFieldValue(58, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set SegmentPageAutoPush field
    /// <param name="segmentPageAutoPush_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetSegmentPageAutoPush(Bool? segmentPageAutoPush_)
    {
        SetFieldValue(58, 0, segmentPageAutoPush_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the NearbySegmentsEnabled field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the NearbySegmentsEnabled field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetNearbySegmentsEnabled()
    {
        Object val = GetFieldValue(59, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set NearbySegmentsEnabled field
    /// <param name="nearbySegmentsEnabled_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetNearbySegmentsEnabled(Bool? nearbySegmentsEnabled_)
    {
        SetFieldValue(59, 0, nearbySegmentsEnabled_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the RepcountEnabled field
    ///</summary>
    ///<returns>
    /// Returns nullable RepCountEnabled representing the RepcountEnabled field
    /// Units: [0, 3]
    ///</returns>
    public RepCountEnabled? GetRepcountEnabled()
    {
        Object val = GetFieldValue(60, 0, Fit.SubfieldIndexMainField);
        return (RepCountEnabled?)val;
    }

    /// <summary>
    /// Set RepcountEnabled field
    /// <param name="repcountEnabled_"> Nullable field value to be set</param>
    /// Units: [0, 3]
    /// </summary>
    public void SetRepcountEnabled(RepCountEnabled? repcountEnabled_)
    {
        SetFieldValue(60, 0, repcountEnabled_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the TouchSensitivity field
    ///</summary>
    ///<returns>
    /// Returns nullable TouchSensitivityType representing the TouchSensitivity field
    /// Units: [0, 2]
    ///</returns>
    public TouchSensitivityType? GetTouchSensitivity()
    {
        Object val = GetFieldValue(61, 0, Fit.SubfieldIndexMainField);
        return (TouchSensitivityType?)val;
    }

    /// <summary>
    /// Set TouchSensitivity field
    /// <param name="touchSensitivity_"> Nullable field value to be set</param>
    /// Units: [0, 2]
    /// </summary>
    public void SetTouchSensitivity(TouchSensitivityType? touchSensitivity_)
    {
        SetFieldValue(61, 0, touchSensitivity_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the SegmentAutoEffortEnabled field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the SegmentAutoEffortEnabled field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetSegmentAutoEffortEnabled()
    {
        Object val = GetFieldValue(62, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set SegmentAutoEffortEnabled field
    /// <param name="segmentAutoEffortEnabled_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetSegmentAutoEffortEnabled(Bool? segmentAutoEffortEnabled_)
    {
        SetFieldValue(62, 0, segmentAutoEffortEnabled_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the ClimbProEnabled field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the ClimbProEnabled field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetClimbProEnabled()
    {
        Object val = GetFieldValue(63, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set ClimbProEnabled field
    /// <param name="climbProEnabled_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetClimbProEnabled(Bool? climbProEnabled_)
    {
        SetFieldValue(63, 0, climbProEnabled_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the ClimbProDisplayField field
    ///</summary>
    ///<returns>
    /// Returns nullable Int representing the ClimbProDisplayField field
    /// Units: [0, 2]
    ///</returns>
    public ushort? GetClimbProDisplayField()
    {
        Object val = GetFieldValue(64, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            // The value is returned as a ushort, so a stored value above 65535 or below 0 throws
            // OverflowException here.
            return Convert.ToUInt16(val);
        }
    }

    /// <summary>
    /// Set ClimbProDisplayField field
    /// <param name="climbProDisplayField_"> Nullable field value to be set</param>
    /// Units: [0, 2]
    /// </summary>
    public void SetClimbProDisplayField(ushort? climbProDisplayField_)
    {
        SetFieldValue(64, 0, climbProDisplayField_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the EditWeightEnabled field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the EditWeightEnabled field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetEditWeightEnabled()
    {
        Object val = GetFieldValue(65, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set EditWeightEnabled field
    /// <param name="editWeightEnabled_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetEditWeightEnabled(Bool? editWeightEnabled_)
    {
        SetFieldValue(65, 0, editWeightEnabled_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutoClimbMode field
    ///</summary>
    ///<returns>
    /// Returns nullable AutoClimbMode representing the AutoClimbMode field
    /// Comment: Only used if climb pro is enabled
    /// Units: [0, 1]
    ///</returns>
    public AutoClimbMode? GetAutoClimbMode()
    {
        Object val = GetFieldValue(66, 0, Fit.SubfieldIndexMainField);
        return (AutoClimbMode?)val;
    }

    /// <summary>
    /// Set AutoClimbMode field
    /// Comment: Only used if climb pro is enabled
    /// <param name="autoClimbMode_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetAutoClimbMode(AutoClimbMode? autoClimbMode_)
    {
        SetFieldValue(66, 0, autoClimbMode_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the TrackNutritionConsumption field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the TrackNutritionConsumption field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetTrackNutritionConsumption()
    {
        Object val = GetFieldValue(67, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set TrackNutritionConsumption field
    /// <param name="trackNutritionConsumption_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetTrackNutritionConsumption(Bool? trackNutritionConsumption_)
    {
        SetFieldValue(67, 0, trackNutritionConsumption_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the SailPreRaceTimerTime field
    ///</summary>
    ///<returns>
    /// Returns nullable Int representing the SailPreRaceTimerTime field
    /// Units: s
    ///</returns>
    public int? GetSailPreRaceTimerTime()
    {
        Object val = GetFieldValue(68, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            // A negative time is representable because the return type is a signed int.
            return Convert.ToInt32(val);
        }
    }

    /// <summary>
    /// Set SailPreRaceTimerTime field
    /// <param name="sailPreRaceTimerTime_"> Nullable field value to be set</param>
    /// Units: s
    /// </summary>
    public void SetSailPreRaceTimerTime(int? sailPreRaceTimerTime_)
    {
        SetFieldValue(68, 0, sailPreRaceTimerTime_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the HydrationBottleSize field
    ///</summary>
    ///<returns>
    /// Returns nullable Int representing the HydrationBottleSize field
    /// Units: ml
    ///</returns>
    public ushort? GetHydrationBottleSize()
    {
        Object val = GetFieldValue(69, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            return Convert.ToUInt16(val);
        }
    }

    /// <summary>
    /// Set HydrationBottleSize field
    /// <param name="hydrationBottleSize_"> Nullable field value to be set</param>
    /// Units: ml
    /// </summary>
    public void SetHydrationBottleSize(ushort? hydrationBottleSize_)
    {
        SetFieldValue(69, 0, hydrationBottleSize_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the HydrationPreferredUnits field
    ///</summary>
    ///<returns>
    /// Returns nullable HydrationUnits representing the HydrationPreferredUnits field
    /// Units: [0, 1]
    ///</returns>
    public HydrationUnits? GetHydrationPreferredUnits()
    {
        Object val = GetFieldValue(70, 0, Fit.SubfieldIndexMainField);
        return (HydrationUnits?)val;
    }

    /// <summary>
    /// Set HydrationPreferredUnits field
    /// <param name="hydrationPreferredUnits_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetHydrationPreferredUnits(HydrationUnits? hydrationPreferredUnits_)
    {
        SetFieldValue(70, 0, hydrationPreferredUnits_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the SwimPacingAlertUnits field
    ///</summary>
    ///<returns>
    /// Returns nullable DisplayMeasure representing the SwimPacingAlertUnits field
    /// Comment: CSS pacing zone bar width based on time or distance
    /// Units: [0, 1]
    ///</returns>
    public DisplayMeasure? GetSwimPacingAlertUnits()
    {
        Object val = GetFieldValue(71, 0, Fit.SubfieldIndexMainField);
        return (DisplayMeasure?)val;
    }

    /// <summary>
    /// Set SwimPacingAlertUnits field
    /// Comment: CSS pacing zone bar width based on time or distance
    /// <param name="swimPacingAlertUnits_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetSwimPacingAlertUnits(DisplayMeasure? swimPacingAlertUnits_)
    {
        SetFieldValue(71, 0, swimPacingAlertUnits_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutoRestEnabled field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the AutoRestEnabled field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetAutoRestEnabled()
    {
        Object val = GetFieldValue(72, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set AutoRestEnabled field
    /// <param name="autoRestEnabled_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetAutoRestEnabled(Bool? autoRestEnabled_)
    {
        SetFieldValue(72, 0, autoRestEnabled_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the number of AutolapPolylineLat values
    ///</summary>
    ///<returns>
    /// Returns the number of values in the AutolapPolylineLat field
    ///</returns>
    public int GetNumAutolapPolylineLat()
    {
        // Latitude and longitude points live in two separate array fields, 73 and 74. Nothing here
        // keeps their counts equal, so check both before pairing them by index.
        return GetNumFieldValues(73, Fit.SubfieldIndexMainField);
    }

    ///<summary>
    /// Retrieves a Int representing one of the AutolapPolylineLat field
    ///</summary>
    /// <param name="index"> </param>
    ///<returns>
    /// Returns nullable Int representing the AutolapPolylineLat field
    /// Units: semicircles
    ///</returns>
    public int? GetAutolapPolylineLat(int index)
    {
        // The index selects one element of the array field. A null result may mean the element is
        // missing, not only that the whole field is absent.
        Object val = GetFieldValue(73, index, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            return Convert.ToInt32(val);
        }
    }

    /// <summary>
    /// Set AutolapPolylineLat field
    /// <param name="autolapPolylineLat_"> Nullable field value to be set</param>
    /// Units: semicircles
    /// <param name="index"></param>
    /// </summary>
    public void SetAutolapPolylineLat(int index, int? autolapPolylineLat_)
    {
        // Latitude element i pairs with longitude element i. Set both at the same index so the two
        // arrays stay aligned.
        SetFieldValue(73, index, autolapPolylineLat_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the number of AutolapPolylineLong values
    ///</summary>
    ///<returns>
    /// Returns the number of values in the AutolapPolylineLong field
    ///</returns>
    public int GetNumAutolapPolylineLong()
    {
        // This count can differ from GetNumAutolapPolylineLat, so iterate up to the smaller of the
        // two when building points.
        return GetNumFieldValues(74, Fit.SubfieldIndexMainField);
    }

    ///<summary>
    /// Retrieves a Int representing one of the AutolapPolylineLong field
    ///</summary>
    /// <param name="index"> </param>
    ///<returns>
    /// Returns nullable Int representing the AutolapPolylineLong field
    /// Units: semicircles
    ///</returns>
    public int? GetAutolapPolylineLong(int index)
    {
        // Longitude element i is read from field 74, separately from latitude element i in field
        // 73.
        Object val = GetFieldValue(74, index, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            return Convert.ToInt32(val);
        }
    }

    /// <summary>
    /// Set AutolapPolylineLong field
    /// <param name="autolapPolylineLong_"> Nullable field value to be set</param>
    /// Units: semicircles
    /// <param name="index"></param>
    /// </summary>
    public void SetAutolapPolylineLong(int index, int? autolapPolylineLong_)
    {
        // Writing longitude at an index does not touch field 73, so latitude at that index must be
        // set on its own.
        SetFieldValue(74, index, autolapPolylineLong_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AutoStartTimerTrigger field
    ///</summary>
    ///<returns>
    /// Returns nullable AutoStartTimerTrigger representing the AutoStartTimerTrigger field
    /// Units: [0, 1]
    ///</returns>
    public AutoStartTimerTrigger? GetAutoStartTimerTrigger()
    {
        Object val = GetFieldValue(75, 0, Fit.SubfieldIndexMainField);
        return (AutoStartTimerTrigger?)val;
    }

    /// <summary>
    /// Set AutoStartTimerTrigger field
    /// <param name="autoStartTimerTrigger_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetAutoStartTimerTrigger(AutoStartTimerTrigger? autoStartTimerTrigger_)
    {
        SetFieldValue(75, 0, autoStartTimerTrigger_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the IncidentDetectionEnabled field
    ///</summary>
    ///<returns>
    /// Returns nullable Bool representing the IncidentDetectionEnabled field
    /// Units: [0, 1]
    ///</returns>
    public Bool? GetIncidentDetectionEnabled()
    {
        Object val = GetFieldValue(76, 0, Fit.SubfieldIndexMainField);
        return (Bool?)val;
    }

    /// <summary>
    /// Set IncidentDetectionEnabled field
    /// <param name="incidentDetectionEnabled_"> Nullable field value to be set</param>
    /// Units: [0, 1]
    /// </summary>
    public void SetIncidentDetectionEnabled(Bool? incidentDetectionEnabled_)
    {
        SetFieldValue(76, 0, incidentDetectionEnabled_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Checksum field
    ///</summary>
    ///<returns>
    /// Returns nullable byte representing the Checksum field
    /// Comment: Indicates integrity of training file data
    /// Units: value
    ///</returns>
    public byte? GetChecksum()
    {
        // Field 252 is a single byte, so any value outside 0–255 throws in Convert.ToByte below.
        Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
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
    /// Comment: Indicates integrity of training file data
    /// <param name="checksum_"> Nullable field value to be set</param>
    /// Units: value
    /// </summary>
    public void SetChecksum(byte? checksum_)
    {
        // This stores whatever byte is given. No checksum is computed here over the other fields.
        SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Pad field
    ///</summary>
    ///<returns>
    /// Returns nullable byte representing the Pad field
    /// Units: Fill with 0xFF
    ///</returns>
    public byte? GetPad()
    {
        // Field 251 is a single byte, so any value outside 0–255 throws in Convert.ToByte below.
        Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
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
    /// <param name="pad_"> Nullable field value to be set</param>
    /// Units: Fill with 0xFF
    /// </summary>
    public void SetPad(byte? pad_)
    {
        // Per the unit text the pad byte is meant to be 0xFF, but this setter accepts any byte as
        // given.
        SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
    }
    #endregion // Methods
} // Class
} // namespace
