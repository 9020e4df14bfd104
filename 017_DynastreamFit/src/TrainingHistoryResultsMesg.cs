using System;

namespace Dynastream.Fit
{
/// <summary>
/// Implements the TrainingHistoryResults profile message.
/// </summary>
public class TrainingHistoryResultsMesg : Mesg
{
    /// <summary>
    /// Takes the field layout from the profile entry for message 232, so every field below is
    /// defined before any value is set.
    /// </summary>
    public TrainingHistoryResultsMesg() : base(Profile.GetMesg(232))
    {
    }

    /// <summary>
    /// Wraps an existing message, such as one built while decoding a file, so the typed accessors
    /// below can read its fields.
    /// </summary>
    public TrainingHistoryResultsMesg(Mesg mesg) : base(mesg)
    {
    }

    /// <summary>
    /// Field Numbers for <see cref="TrainingHistoryResultsMesg"/>
    /// </summary>
    public sealed class FieldDefNum
    {
        /// <summary>
        /// These numbers must stay equal to the literals passed to GetFieldValue and SetFieldValue
        /// below, because the accessors use the literals rather than these constants.
        /// </summary>
        public const byte Timestamp = 253;
        public const byte Sport = 0;
        public const byte SubSport = 1;
        public const byte TrainingStatus = 2;
        public const byte FitnessLevelTrend = 3;
        public const byte LoadLevelTrend = 4;
        public const byte WeeklyTrainingLoadSum = 5;
        public const byte LoadTunnelMin = 6;
        public const byte LoadTunnelMax = 7;
        public const byte LoadTunnelOverreaching = 8;
        public const byte FitnessTrendSport = 9;
        public const byte TrainingStatusFeedbackPhrase = 10;
        public const byte Checksum = 252;
        public const byte Pad = 251;
        public const byte Invalid = Fit.FieldNumInvalid;
    }

    /// <summary>
    /// Retrieves the Timestamp field </summary>
    /// <returns>Returns DateTime representing the Timestamp field</returns>
    public DateTime GetTimestamp()
    {
        // Every accessor in this class uses the main-field index, because this message declares no
        // subfields.
        Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            // The raw stored value is widened to uint before it becomes a DateTime. A stored value
            // that does not fit in uint throws OverflowException here.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }
    }

    /// <summary>
    /// Set Timestamp field </summary>
    /// <param name="timestamp_">Nullable field value to be set</param>
    public void SetTimestamp(DateTime timestamp_)
    {
        // Stores the raw timestamp number taken from the DateTime, which is the reverse of the
        // conversion in the getter.
        SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
    }

    
    /// <returns>Returns nullable Sport enum representing the Sport field</returns>
    public Sport? GetSport()
    {
        Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
        // This cast unboxes the value and does not convert it. The stored object must already be
        // the enum or its underlying type, whereas the numeric fields go through Convert and can
        // widen.
        Sport? value = (val != null) ? (Sport?)val : null;
        return value;
    }

    /// <summary>
    /// Set Sport field </summary>
    /// <param name="sport_">Nullable field value to be set</param>
    public void SetSport(Sport? sport_)
    {
        SetFieldValue(0, 0, sport_, Fit.SubfieldIndexMainField);
    }
    
    /// <returns>Returns nullable SubSport enum representing the SubSport field</returns>
    public SubSport? GetSubSport()
    {
        Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
        SubSport? value = (val != null) ? (SubSport?)val : null;
        return value;
    }

    /// <summary>
    /// Set SubSport field </summary>
    /// <param name="subSport_">Nullable field value to be set</param>
    public void SetSubSport(SubSport? subSport_)
    {
        SetFieldValue(1, 0, subSport_, Fit.SubfieldIndexMainField);
    }
    
    /// <returns>Returns nullable TrainingHistoryTrainingStatus enum representing the TrainingStatus field</returns>
    public TrainingHistoryTrainingStatus? GetTrainingStatus()
    {
        Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
        TrainingHistoryTrainingStatus? value = (val != null) ? (TrainingHistoryTrainingStatus?)val : null;
        return value;
    }

    /// <summary>
    /// Set TrainingStatus field </summary>
    /// <param name="trainingStatus_">Nullable field value to be set</param>
    public void SetTrainingStatus(TrainingHistoryTrainingStatus? trainingStatus_)
    {
        SetFieldValue(2, 0, trainingStatus_, Fit.SubfieldIndexMainField);
    }
    
    /// <returns>Returns nullable TrainingHistoryVo2maxTrend enum representing the FitnessLevelTrend field</returns>
    public TrainingHistoryVo2maxTrend? GetFitnessLevelTrend()
    {
        Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
        TrainingHistoryVo2maxTrend? value = (val != null) ? (TrainingHistoryVo2maxTrend?)val : null;
        return value;
    }

    /// <summary>
    /// Set FitnessLevelTrend field </summary>
    /// <param name="fitnessLevelTrend_">Nullable field value to be set</param>
    public void SetFitnessLevelTrend(TrainingHistoryVo2maxTrend? fitnessLevelTrend_)
    {
        SetFieldValue(3, 0, fitnessLevelTrend_, Fit.SubfieldIndexMainField);
    }
    
    /// <returns>Returns nullable TrainingHistoryTrainingLoadTrend enum representing the LoadLevelTrend field</returns>
    public TrainingHistoryTrainingLoadTrend? GetLoadLevelTrend()
    {
        Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
        TrainingHistoryTrainingLoadTrend? value = (val != null) ? (TrainingHistoryTrainingLoadTrend?)val : null;
        return value;
    }

    /// <summary>
    /// Set LoadLevelTrend field </summary>
    /// <param name="loadLevelTrend_">Nullable field value to be set</param>
    public void SetLoadLevelTrend(TrainingHistoryTrainingLoadTrend? loadLevelTrend_)
    {
        SetFieldValue(4, 0, loadLevelTrend_, Fit.SubfieldIndexMainField);
    }
    
    /// <returns>Returns nullable ushort representing the WeeklyTrainingLoadSum field</returns>
    public ushort? GetWeeklyTrainingLoadSum()
    {
        Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
        // Convert.ToUInt16 throws OverflowException for a stored value outside 0 to 65535 and does
        // not wrap it.
        ushort? value = (val != null) ? (ushort?)Convert.ToUInt16(val) : null;
        return value;
    }

    /// <summary>
    /// Set WeeklyTrainingLoadSum field </summary>
    /// <param name="weeklyTrainingLoadSum_">Nullable field value to be set</param>
    public void SetWeeklyTrainingLoadSum(ushort? weeklyTrainingLoadSum_)
    {
        SetFieldValue(5, 0, weeklyTrainingLoadSum_, Fit.SubfieldIndexMainField);
    }
    
    /// <returns>Returns nullable ushort representing the LoadTunnelMin field</returns>
    public ushort? GetLoadTunnelMin()
    {
        // The three load tunnel values are handled the same way as the weekly sum. No accessor
        // checks them against one another, so each one is stored exactly as given.
        Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
        ushort? value = (val != null) ? (ushort?)Convert.ToUInt16(val) : null;
        return value;
    }

    /// <summary>
    /// Set LoadTunnelMin field </summary>
    /// <param name="loadTunnelMin_">Nullable field value to be set</param>
    public void SetLoadTunnelMin(ushort? loadTunnelMin_)
    {
        SetFieldValue(6, 0, loadTunnelMin_, Fit.SubfieldIndexMainField);
    }
    
    /// <returns>Returns nullable ushort representing the LoadTunnelMax field</returns>
    public ushort? GetLoadTunnelMax()
    {
        Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
        ushort? value = (val != null) ? (ushort?)Convert.ToUInt16(val) : null;
        return value;
    }

    /// <summary>
    /// Set LoadTunnelMax field </summary>
    /// <param name="loadTunnelMax_">Nullable field value to be set</param>
    public void SetLoadTunnelMax(ushort? loadTunnelMax_)
    {
        SetFieldValue(7, 0, loadTunnelMax_, Fit.SubfieldIndexMainField);
    }
    
    /// <returns>Returns nullable ushort representing the LoadTunnelOverreaching field</returns>
    public ushort? GetLoadTunnelOverreaching()
    {
        Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
        ushort? value = (val != null) ? (ushort?)Convert.ToUInt16(val) : null;
        return value;
    }

    /// <summary>
    /// Set LoadTunnelOverreaching field </summary>
    /// <param name="loadTunnelOverreaching_">Nullable field value to be set</param>
    public void SetLoadTunnelOverreaching(ushort? loadTunnelOverreaching_)
    {
        SetFieldValue(8, 0, loadTunnelOverreaching_, Fit.SubfieldIndexMainField);
    }
    
    /// <returns>Returns nullable TrainingHistoryVo2maxTrendSport enum representing the FitnessTrendSport field</returns>
    public TrainingHistoryVo2maxTrendSport? GetFitnessTrendSport()
    {
        Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
        TrainingHistoryVo2maxTrendSport? value = (val != null) ? (TrainingHistoryVo2maxTrendSport?)val : null;
        return value;
    }

    /// <summary>
    /// Set FitnessTrendSport field </summary>
    /// <param name="fitnessTrendSport_">Nullable field value to be set</param>
    public void SetFitnessTrendSport(TrainingHistoryVo2maxTrendSport? fitnessTrendSport_)
    {
        SetFieldValue(9, 0, fitnessTrendSport_, Fit.SubfieldIndexMainField);
    }
    
    /// <returns>Returns nullable TrainingStatusFeedbackPhrase enum representing the TrainingStatusFeedbackPhrase field</returns>
    public TrainingStatusFeedbackPhrase? GetTrainingStatusFeedbackPhrase()
    {
        Object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
        TrainingStatusFeedbackPhrase? value = (val != null) ? (TrainingStatusFeedbackPhrase?)val : null;
        return value;
    }

    /// <summary>
    /// Set TrainingStatusFeedbackPhrase field </summary>
    /// <param name="trainingStatusFeedbackPhrase_">Nullable field value to be set</param>
    public void SetTrainingStatusFeedbackPhrase(TrainingStatusFeedbackPhrase? trainingStatusFeedbackPhrase_)
    {
        SetFieldValue(10, 0, trainingStatusFeedbackPhrase_, Fit.SubfieldIndexMainField);
    }
    
    /// <returns>Returns nullable byte representing the Checksum field</returns>
    public byte? GetChecksum()
    {
        Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
        // Convert.ToByte throws OverflowException for a value above 255.
        byte? value = (val != null) ? (byte?)Convert.ToByte(val) : null;
        return value;
    }

    /// <summary>
    /// Set Checksum field </summary>
    /// <param name="checksum_">Nullable field value to be set</param>
    public void SetChecksum(byte? checksum_)
    {
        // Checksum and pad are written like any other field, and setting them recomputes nothing
        // in this class.
        SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
    }
    
    /// <returns>Returns nullable byte representing the Pad field</returns>
    public byte? GetPad()
    {
        Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
        byte? value = (val != null) ? (byte?)Convert.ToByte(val) : null;
        return value;
    }

    /// <summary>
    /// Set Pad field </summary>
    /// <param name="pad_">Nullable field value to be set</param>
    public void SetPad(byte? pad_)
    {
        SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
    }
}
}
