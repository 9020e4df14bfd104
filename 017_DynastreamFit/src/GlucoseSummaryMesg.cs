using System;

namespace Dynastream.Fit
{
/// <summary>
/// Implements the GlucoseSummary profile message.
/// </summary>
public class GlucoseSummaryMesg : Mesg
{
    #region Fields
    #region DurationSubfield
    /// <summary>
    /// Positions in the profile's subfield list for field 1 (Duration). The four entries must keep
    /// the profile's order, because each getter below passes one of them as its subfield index.
    /// </summary>
    static class DurationSubfield
    {
        public static ushort HourlyDuration = 0;
        public static ushort DailyDuration = 1;
        public static ushort WeeklyDuration = 2;
        public static ushort MonthlyDuration = 3;
        /// <summary>
        /// Four subfields, so valid Duration indexes run from 0 to 3.
        /// </summary>
        public static ushort Subfields = 4;

        /// <summary>
        /// These are library sentinels: Active follows the reference field (here presumably Period)
        /// and MainField reads the raw value.
        /// </summary>
        public static ushort Active = Fit.SubfieldIndexActiveSubfield;
        public static ushort MainField = Fit.SubfieldIndexMainField;
    }
    #endregion
    #endregion

    /// <summary>
    /// Field numbers of the GlucoseSummary message
    /// </summary>
    public sealed class FieldDefNum
    {
        /// <summary>
        /// Field 253 holds the summary time. Period and Duration, fields 0 and 1, describe the span
        /// it covers.
        /// </summary>
        public const byte Timestamp = 253;
        public const byte Period = 0;
        public const byte Duration = 1;
        public const byte Concentration = 2;
        public const byte CarbIntake = 3;
        public const byte CalorieExpenditure = 4;
        public const byte MedicationRapid = 5;
        public const byte MedicationShort = 6;
        public const byte MedicationIntermed = 7;
        public const byte MedicationLong = 8;
        public const byte MedicationMix = 9;
        /// <summary>
        /// Checksum 252, Pad 251 and Invalid 255 are shared with the other glucose messages.
        /// </summary>
        public const byte Checksum = 252;
        public const byte Pad = 251;
        public const byte Invalid = 255;
    }

    #region Constructors
    /// <summary>
    /// Builds an empty summary from the profile entry numbered 65.
    /// </summary>
    public GlucoseSummaryMesg() : base(Profile.GetMesg(65))
    {
    }

    /// <summary>
    /// Wraps a decoded generic message as a summary.
    /// </summary>
    public GlucoseSummaryMesg(Mesg mesg) : base(mesg)
    {
    }
    #endregion // Constructors

    #region Methods
    ///<summary>
    /// Retrieves the Timestamp field
    ///</summary>
    /// <returns>Returns DateTime representing the Timestamp field</returns>
    public DateTime GetTimestamp()
    {
        Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
        // Converts the 32-bit second count in field 253 to a DateTime.
        return (val == null) ? null : TimestampToDateTime(Convert.ToUInt32(val));
    }

    /// <summary>
    /// Set Timestamp field
    /// </summary>
    /// <param name="timestamp_">
    /// timestamp_: Field value in DateTime type
    /// </param>
    public void SetTimestamp(DateTime timestamp_)
    {
        // The DateTime goes through GetTimeStamp, so only what that stored count can hold is kept.
        SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Period field value
    ///</summary>
    /// <returns>Returns nullable GlucosePeriod enum representing the Period field</returns>
    public GlucosePeriod? GetPeriod()
    {
        // Period is field 0. Its value is what selects among the Duration subfields in the
        // profile.
        Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (GlucosePeriod?)null : (GlucosePeriod)val;
    }

    /// <summary>
    /// Set Period field value
    /// </summary>
    /// <param name="period_">Nullable field value to be set</param>
    public void SetPeriod(GlucosePeriod? period_)
    {
        // Setting Period does not touch Duration. Callers must keep the two consistent.
        SetFieldValue(0, 0, period_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Duration field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the Duration field</returns>
    public ushort? GetDuration()
    {
        // Raw Duration, field 1, read with no subfield scaling.
        Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }

    /// <summary>
    /// Set Duration field value
    /// </summary>
    /// <param name="duration_">Nullable field value to be set</param>
    public void SetDuration(ushort? duration_)
    {
        // Writes the raw Duration ushort under field 1.
        SetFieldValue(1, 0, duration_, Fit.SubfieldIndexMainField);
    }
    
    // Duration is of type ushort, will return appropriate subfield value
    ///<summary>
    /// Retrieves the HourlyDuration subfield of Duration field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the Duration value applied to HourlyDuration subfield of the Duration field</returns>
    public ushort? GetHourlyDuration()
    {
        // Hourly, daily, weekly and monthly durations all read the same field 1. Only the subfield
        // index (0 to 3) changes how the value is interpreted.
        Object val = GetFieldValue(1, 0, DurationSubfield.HourlyDuration);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }
    
    /// <summary>
    /// Set Duration as HourlyDuration subfield value
    /// </summary>
    /// <param name="hourlyDuration">Subfield value to be set</param>
    public void SetHourlyDuration(ushort? hourlyDuration)
    {
        // Writes field 1 through the hourly subfield. Because all four duration setters share
        // field 1, the last one called wins.
        SetFieldValue(1, 0, (ushort?)hourlyDuration, DurationSubfield.HourlyDuration);
    }
    // Duration is of type ushort, will return appropriate subfield value
    ///<summary>
    /// Retrieves the DailyDuration subfield of Duration field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the Duration value applied to DailyDuration subfield of the Duration field</returns>
    public ushort? GetDailyDuration()
    {
        // Reads field 1 as the daily subfield, index 1.
        Object val = GetFieldValue(1, 0, DurationSubfield.DailyDuration);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }
    
    /// <summary>
    /// Set Duration as DailyDuration subfield value
    /// </summary>
    /// <param name="dailyDuration">Subfield value to be set</param>
    public void SetDailyDuration(ushort? dailyDuration)
    {
        // Writes field 1 as the daily subfield, which replaces any hourly, weekly or monthly
        // value.
        SetFieldValue(1, 0, (ushort?)dailyDuration, DurationSubfield.DailyDuration);
    }
    // Duration is of type ushort, will return appropriate subfield value
    ///<summary>
    /// Retrieves the WeeklyDuration subfield of Duration field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the Duration value applied to WeeklyDuration subfield of the Duration field</returns>
    public ushort? GetWeeklyDuration()
    {
        // Reads field 1 as the weekly subfield, index 2.
        Object val = GetFieldValue(1, 0, DurationSubfield.WeeklyDuration);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }
    
    /// <summary>
    /// Set Duration as WeeklyDuration subfield value
    /// </summary>
    /// <param name="weeklyDuration">Subfield value to be set</param>
    public void SetWeeklyDuration(ushort? weeklyDuration)
    {
        // Writes field 1 as the weekly subfield, in the same shared storage.
        SetFieldValue(1, 0, (ushort?)weeklyDuration, DurationSubfield.WeeklyDuration);
    }
    // Duration is of type ushort, will return appropriate subfield value
    ///<summary>
    /// Retrieves the MonthlyDuration subfield of Duration field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the Duration value applied to MonthlyDuration subfield of the Duration field</returns>
    public ushort? GetMonthlyDuration()
    {
        // Reads field 1 as the monthly subfield, index 3.
        Object val = GetFieldValue(1, 0, DurationSubfield.MonthlyDuration);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }
    
    /// <summary>
    /// Set Duration as MonthlyDuration subfield value
    /// </summary>
    /// <param name="monthlyDuration">Subfield value to be set</param>
    public void SetMonthlyDuration(ushort? monthlyDuration)
    {
        // Writes field 1 as the monthly subfield, in the same shared storage.
        SetFieldValue(1, 0, (ushort?)monthlyDuration, DurationSubfield.MonthlyDuration);
    }
    ///<summary>
    /// Retrieves the Concentration field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the Concentration field</returns>
    public ushort? GetConcentration()
    {
        // Concentration in the summary is field 2, not field 0 as it is in GlucoseMesg. The
        // numbers are per message, so the two must not be swapped.
        Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }

    /// <summary>
    /// Set Concentration field value
    /// </summary>
    /// <param name="concentration_">Nullable field value to be set</param>
    public void SetConcentration(ushort? concentration_)
    {
        SetFieldValue(2, 0, concentration_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the CarbIntake field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the CarbIntake field</returns>
    public ushort? GetCarbIntake()
    {
        // Carb intake is field 3, read as a ushort. Values above 65535 make Convert.ToUInt16
        // throw.
        Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }

    /// <summary>
    /// Set CarbIntake field value
    /// </summary>
    /// <param name="carbIntake_">Nullable field value to be set</param>
    public void SetCarbIntake(ushort? carbIntake_)
    {
        SetFieldValue(3, 0, carbIntake_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the CalorieExpenditure field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the CalorieExpenditure field</returns>
    public ushort? GetCalorieExpenditure()
    {
        // Calorie expenditure is field 4.
        Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }

    /// <summary>
    /// Set CalorieExpenditure field value
    /// </summary>
    /// <param name="calorieExpenditure_">Nullable field value to be set</param>
    public void SetCalorieExpenditure(ushort? calorieExpenditure_)
    {
        SetFieldValue(4, 0, calorieExpenditure_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the MedicationRapid field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the MedicationRapid field</returns>
    public ushort? GetMedicationRapid()
    {
        // The five medication fields run in order from 5 (rapid) to 9 (mix). Each is an
        // independent ushort, unlike the shared subfields above.
        Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }

    /// <summary>
    /// Set MedicationRapid field value
    /// </summary>
    /// <param name="medicationRapid_">Nullable field value to be set</param>
    public void SetMedicationRapid(ushort? medicationRapid_)
    {
        SetFieldValue(5, 0, medicationRapid_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the MedicationShort field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the MedicationShort field</returns>
    public ushort? GetMedicationShort()
    {
        // Short-acting medication total, field 6.
        Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }

    /// <summary>
    /// Set MedicationShort field value
    /// </summary>
    /// <param name="medicationShort_">Nullable field value to be set</param>
    public void SetMedicationShort(ushort? medicationShort_)
    {
        SetFieldValue(6, 0, medicationShort_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the MedicationIntermed field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the MedicationIntermed field</returns>
    public ushort? GetMedicationIntermed()
    {
        // Intermediate medication total, field 7.
        Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }

    /// <summary>
    /// Set MedicationIntermed field value
    /// </summary>
    /// <param name="medicationIntermed_">Nullable field value to be set</param>
    public void SetMedicationIntermed(ushort? medicationIntermed_)
    {
        SetFieldValue(7, 0, medicationIntermed_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the MedicationLong field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the MedicationLong field</returns>
    public ushort? GetMedicationLong()
    {
        // Long-acting medication total, field 8.
        Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }

    /// <summary>
    /// Set MedicationLong field value
    /// </summary>
    /// <param name="medicationLong_">Nullable field value to be set</param>
    public void SetMedicationLong(ushort? medicationLong_)
    {
        SetFieldValue(8, 0, medicationLong_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the MedicationMix field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the MedicationMix field</returns>
    public ushort? GetMedicationMix()
    {
        // Mixed medication total, field 9, the last field of this message.
        Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }

    /// <summary>
    /// Set MedicationMix field value
    /// </summary>
    /// <param name="medicationMix_">Nullable field value to be set</param>
    public void SetMedicationMix(ushort? medicationMix_)
    {
        SetFieldValue(9, 0, medicationMix_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Checksum field value
    ///</summary>
    /// <returns>Returns nullable byte representing the Checksum field</returns>
    public byte? GetChecksum()
    {
        // Reads field 252 as one byte.
        Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (byte?)null : Convert.ToByte(val);
    }

    /// <summary>
    /// Set Checksum field value
    /// </summary>
    /// <param name="checksum_">Nullable field value to be set</param>
    public void SetChecksum(byte? checksum_)
    {
        SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Pad field value
    ///</summary>
    /// <returns>Returns nullable byte representing the Pad field</returns>
    public byte? GetPad()
    {
        // Reads field 251 as one byte.
        Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (byte?)null : Convert.ToByte(val);
    }

    /// <summary>
    /// Set Pad field value
    /// </summary>
    /// <param name="pad_">Nullable field value to be set</param>
    public void SetPad(byte? pad_)
    {
        SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
    }
    #endregion // Methods
} // Class
}
