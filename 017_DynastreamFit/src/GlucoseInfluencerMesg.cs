using System;

namespace Dynastream.Fit
{
/// <summary>
/// Implements the GlucoseInfluencer profile message.
/// </summary>
public class GlucoseInfluencerMesg : Mesg
{
    #region Fields
    #region SubtypeSubfield
    /// <summary>
    /// These values are positions in the profile's subfield list for field 1 (Subtype). The order
    /// must match that list, or the getters below would resolve the wrong subfield.
    /// </summary>
    static class SubtypeSubfield
    {
        public static ushort CaloriesSubtype = 0;
        public static ushort MedicationSubtype = 1;
        public static ushort HealthSubtype = 2;
        /// <summary>
        /// Subfields is the count of entries above: three subtypes, so valid indexes run from 0 to
        /// 2.
        /// </summary>
        public static ushort Subfields = 3;

        /// <summary>
        /// Active and MainField are library sentinels rather than list positions. Active asks for
        /// whichever subfield the message's reference field selects, and MainField asks for the raw
        /// field.
        /// </summary>
        public static ushort Active = Fit.SubfieldIndexActiveSubfield;
        public static ushort MainField = Fit.SubfieldIndexMainField;
    }
    #endregion

    #region AmountSubfield
    /// <summary>
    /// Positions in the subfield list of field 2 (Amount). Only calories and medication have an
    /// alternate reading; any other influencer type reads the raw main field.
    /// </summary>
    static class AmountSubfield
    {
        public static ushort CaloriesAmount = 0;
        public static ushort MedicationAmount = 1;
        /// <summary>
        /// Two entries, so valid Amount subfield indexes are 0 and 1.
        /// </summary>
        public static ushort Subfields = 2;

        public static ushort Active = Fit.SubfieldIndexActiveSubfield;
        public static ushort MainField = Fit.SubfieldIndexMainField;
    }
    #endregion
    #endregion

    /// <summary>
    /// Field numbers of the GlucoseInfluencer message
    /// </summary>
    public sealed class FieldDefNum
    {
        /// <summary>
        /// Field 253 holds the message time as a count of seconds, converted through
        /// TimestampToDateTime and GetTimeStamp.
        /// </summary>
        public const byte Timestamp = 253;
        public const byte Type = 0;
        public const byte Subtype = 1;
        public const byte Amount = 2;
        public const byte Checksum = 252;
        public const byte Pad = 251;
        public const byte Invalid = 255;
    }

    #region Constructors
    /// <summary>
    /// Builds an empty message from the profile entry numbered 63.
    /// </summary>
    public GlucoseInfluencerMesg() : base(Profile.GetMesg(63))
    {
    }

    /// <summary>
    /// Wraps a decoded generic message so that its fields can be read through the typed accessors
    /// here.
    /// </summary>
    public GlucoseInfluencerMesg(Mesg mesg) : base(mesg)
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
        // The stored value is a 32-bit second count, converted here to a DateTime.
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
        // The DateTime is converted back to the stored second count before it is written under
        // field 253.
        SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Type field value
    ///</summary>
    /// <returns>Returns nullable GlucoseInfluencerType enum representing the Type field</returns>
    public GlucoseInfluencerType? GetType()
    {
        // Field 0 is the influencer type. Which subfield of Subtype and Amount applies depends on
        // this value in the profile.
        Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (GlucoseInfluencerType?)null : (GlucoseInfluencerType)val;
    }

    /// <summary>
    /// Set Type field value
    /// </summary>
    /// <param name="type_">Nullable field value to be set</param>
    public void SetType(GlucoseInfluencerType? type_)
    {
        SetFieldValue(0, 0, type_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Subtype field value
    ///</summary>
    /// <returns>Returns nullable byte representing the Subtype field</returns>
    public byte? GetSubtype()
    {
        // Reads the raw byte of field 1, whichever subtype interpretation applies.
        Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (byte?)null : Convert.ToByte(val);
    }

    /// <summary>
    /// Set Subtype field value
    /// </summary>
    /// <param name="subtype_">Nullable field value to be set</param>
    public void SetSubtype(byte? subtype_)
    {
        // Writes the raw byte of field 1 without choosing a subfield interpretation.
        SetFieldValue(1, 0, subtype_, Fit.SubfieldIndexMainField);
    }
    
    // Subtype is of type byte, will return appropriate subfield value
    ///<summary>
    /// Retrieves the CaloriesSubtype subfield of Subtype field value
    ///</summary>
    /// <returns>Returns GlucoseCaloriesSubtype enum representing the CaloriesSubtype subfield of the Subtype field</returns>
    public GlucoseCaloriesSubtype? GetCaloriesSubtype()
    {
        // All three subtype getters read the same field 1. They differ only in the subfield index
        // passed, which picks the profile's type and name for that byte.
        return (GlucoseCaloriesSubtype?) GetFieldValue(1, 0, SubtypeSubfield.CaloriesSubtype);
    }

    /// <summary>
    /// Set Subtype as CaloriesSubtype subfield value
    /// </summary>
    /// <param name="caloriesSubtype">Subfield value to be set</param>
    public void SetCaloriesSubtype(byte? caloriesSubtype)
    {
        // Writes field 1 through the calories subfield. Because every subtype setter targets field
        // 1, the last setter called determines the stored byte.
        SetFieldValue(1, 0, caloriesSubtype, SubtypeSubfield.CaloriesSubtype);
    }
    // Subtype is of type byte, will return appropriate subfield value
    ///<summary>
    /// Retrieves the MedicationSubtype subfield of Subtype field value
    ///</summary>
    /// <returns>Returns GlucoseMedicationSubtype enum representing the MedicationSubtype subfield of the Subtype field</returns>
    public GlucoseMedicationSubtype? GetMedicationSubtype()
    {
        // Reads field 1 through the medication subtype subfield, index 1.
        return (GlucoseMedicationSubtype?) GetFieldValue(1, 0, SubtypeSubfield.MedicationSubtype);
    }

    /// <summary>
    /// Set Subtype as MedicationSubtype subfield value
    /// </summary>
    /// <param name="medicationSubtype">Subfield value to be set</param>
    public void SetMedicationSubtype(byte? medicationSubtype)
    {
        // Writes field 1 through the medication subfield. This replaces any value set through the
        // calories or health setters.
        SetFieldValue(1, 0, medicationSubtype, SubtypeSubfield.MedicationSubtype);
    }
    // Subtype is of type byte, will return appropriate subfield value
    ///<summary>
    /// Retrieves the HealthSubtype subfield of Subtype field value
    ///</summary>
    /// <returns>Returns GlucoseHealthSubtype enum representing the HealthSubtype subfield of the Subtype field</returns>
    public GlucoseHealthSubtype? GetHealthSubtype()
    {
        // Reads field 1 through the health subtype subfield, index 2.
        return (GlucoseHealthSubtype?) GetFieldValue(1, 0, SubtypeSubfield.HealthSubtype);
    }

    /// <summary>
    /// Set Subtype as HealthSubtype subfield value
    /// </summary>
    /// <param name="healthSubtype">Subfield value to be set</param>
    public void SetHealthSubtype(byte? healthSubtype)
    {
        // Writes field 1 through the health subfield. It shares its storage with the other two
        // subtype setters.
        SetFieldValue(1, 0, healthSubtype, SubtypeSubfield.HealthSubtype);
    }
    ///<summary>
    /// Retrieves the Amount field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the Amount field</returns>
    public ushort? GetAmount()
    {
        // Reads the raw ushort of field 2, with no subfield interpretation applied.
        Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }

    /// <summary>
    /// Set Amount field value
    /// </summary>
    /// <param name="amount_">Nullable field value to be set</param>
    public void SetAmount(ushort? amount_)
    {
        // Writes the raw amount, field 2, as a ushort.
        SetFieldValue(2, 0, amount_, Fit.SubfieldIndexMainField);
    }
    
    // Amount is of type ushort, will return appropriate subfield value
    ///<summary>
    /// Retrieves the CaloriesAmount subfield of Amount field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the Amount value applied to CaloriesAmount subfield of the Amount field</returns>
    public ushort? GetCaloriesAmount()
    {
        // Same storage as GetAmount, but read through the calories subfield. Any scale the profile
        // defines for that subfield therefore applies here.
        Object val = GetFieldValue(2, 0, AmountSubfield.CaloriesAmount);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }
    
    /// <summary>
    /// Set Amount as CaloriesAmount subfield value
    /// </summary>
    /// <param name="caloriesAmount">Subfield value to be set</param>
    public void SetCaloriesAmount(ushort? caloriesAmount)
    {
        // The cast is an identity cast on a ushort?. The value lands in field 2 and replaces any
        // medication amount.
        SetFieldValue(2, 0, (ushort?)caloriesAmount, AmountSubfield.CaloriesAmount);
    }
    // Amount is of type ushort, will return appropriate subfield value
    ///<summary>
    /// Retrieves the MedicationAmount subfield of Amount field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the Amount value applied to MedicationAmount subfield of the Amount field</returns>
    public ushort? GetMedicationAmount()
    {
        // Reads field 2 through the medication amount subfield, index 1.
        Object val = GetFieldValue(2, 0, AmountSubfield.MedicationAmount);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }
    
    /// <summary>
    /// Set Amount as MedicationAmount subfield value
    /// </summary>
    /// <param name="medicationAmount">Subfield value to be set</param>
    public void SetMedicationAmount(ushort? medicationAmount)
    {
        // Shares field 2 with SetCaloriesAmount and SetAmount, so only one amount is ever stored
        // per message.
        SetFieldValue(2, 0, (ushort?)medicationAmount, AmountSubfield.MedicationAmount);
    }
    
    ///<summary>
    /// Retrieves the Checksum field value
    ///</summary>
    /// <returns>Returns nullable byte representing the Checksum field</returns>
    public byte? GetChecksum()
    {
        // Field 252 is read as one byte. Convert.ToByte throws for values above 255.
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
        // Field 251 is a byte that is read and written on its own.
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
