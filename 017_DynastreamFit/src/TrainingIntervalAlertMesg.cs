using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dynastream.Fit
{
/// <summary>
/// Implements the TrainingIntervalAlert profile message.
/// </summary>
public class TrainingIntervalAlertMesg : Mesg
{
    /// <summary>
    /// Takes the field layout from the profile entry for message 74.
    /// </summary>
    public TrainingIntervalAlertMesg() : base(Profile.GetMesg(74))
    {
    }

    public TrainingIntervalAlertMesg(Mesg mesg) : base(mesg)
    {
    }

    /// <summary>
    /// Field Numbers for <see cref="TrainingIntervalAlertMesg"/>
    /// </summary>
    public sealed class FieldDefNum
    {
        /// <summary>
        /// These numbers must stay equal to the literals used in the accessors below, because the
        /// accessors do not refer to these constants.
        /// </summary>
        public const byte MessageIndex = 254;
        public const byte ActiveAlertType = 1;
        public const byte ActiveAlertValue = 2;
        public const byte RestAlertType = 3;
        public const byte RestAlertValue = 4;
        public const byte Enabled = 5;
        public const byte ActiveAlertMesg = 6;
        public const byte RestAlertMesg = 7;
        public const byte Id = 8;
        public const byte Checksum = 252;
        public const byte Pad = 251;
        public const byte Invalid = Fit.FieldNumInvalid;
    }

     #region Fields
     /// <summary>
     /// These are the subfield indexes for field 2. Indexes 0 to 2 select alternative readings of
     /// ActiveAlertValue, and Subfields holds their count, which is 3.
     /// </summary>
     private static class ActiveAlertValueSubfield
    {
        public static ushort ActiveAlertTime = 0;
        public static ushort ActiveAlertDistance = 1;
        public static ushort ActiveAlertCalories = 2;
        public static ushort Subfields = 3;
        public static ushort Active = 65534;
        public static ushort MainField = 65535;
    };

    /// <summary>
    /// These are the same kind of indexes, applied to field 4, RestAlertValue.
    /// </summary>
    private static class RestAlertValueSubfield
    {
        public static ushort RestAlertTime = 0;
        public static ushort RestAlertDistance = 1;
        public static ushort RestAlertCalories = 2;
        public static ushort Subfields = 3;
        public static ushort Active = 65534;
        public static ushort MainField = 65535;
    };

    #endregion

    
    /// <returns>Returns nullable ushort representing the MessageIndex field</returns>
    public ushort? GetMessageIndex()
    {
        Object val = GetFieldValue(254, 0, Fit.SubfieldIndexMainField);
        ushort? value = (val != null) ? (ushort?)Convert.ToUInt16(val) : null;
        return value;
    }

    /// <summary>
    /// Set MessageIndex field </summary>
    /// <param name="messageIndex_">Nullable field value to be set</param>
    public void SetMessageIndex(ushort? messageIndex_)
    {
        SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
    }
    
    /// <returns>Returns nullable AlertDuration enum representing the ActiveAlertType field</returns>
    public AlertDuration? GetActiveAlertType()
    {
        Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
        AlertDuration? value = (val != null) ? (AlertDuration?)val : null;
        return value;
    }

    /// <summary>
    /// Set ActiveAlertType field </summary>
    /// <param name="activeAlertType_">Nullable field value to be set</param>
    public void SetActiveAlertType(AlertDuration? activeAlertType_)
    {
        SetFieldValue(1, 0, activeAlertType_, Fit.SubfieldIndexMainField);
    }
    
    /// <returns>Returns nullable uint representing the ActiveAlertValue field</returns>
    public uint? GetActiveAlertValue()
    {
        // Reads field 2 through the main field, with no subfield applied, and widens the result to
        // uint.
        Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
        uint? value = (val != null) ? (uint?)Convert.ToUInt32(val) : null;
        return value;
    }

    /// <summary>
    /// Set ActiveAlertValue field </summary>
    /// <param name="activeAlertValue_">Nullable field value to be set</param>
    public void SetActiveAlertValue(uint? activeAlertValue_)
    {
        SetFieldValue(2, 0, activeAlertValue_, Fit.SubfieldIndexMainField);
    }

    /// <summary>
    /// Retrieves the ActiveAlertTime field
    /// Units: s</summary>
    /// <returns>Returns nullable float representing the ActiveAlertTime field</returns>
    public float? GetActiveAlertTime()
    {

        // Time, distance and calories all address field 2, the same storage that ActiveAlertValue
        // uses. Only the subfield index passed here tells them apart.
        Object val = GetFieldValue(2, 0, TrainingIntervalAlertMesg.ActiveAlertValueSubfield.ActiveAlertTime);
        // Converts to float rather than to uint as the main-field getter does, so a time read
        // through this subfield can carry a fraction.
        float? value = (val != null) ? (float?)Convert.ToSingle(val) : null;        
        return value;
    }

    /// <summary>
    /// Set ActiveAlertTime field
    /// Units: s</summary>
    /// <param name="activeAlertTime">Nullable field value to be set</param>
    public void SetActiveAlertTime(float? activeAlertTime)
    {    
        SetFieldValue(2, 0, activeAlertTime, TrainingIntervalAlertMesg.ActiveAlertValueSubfield.ActiveAlertTime);
    }

    /// <summary>
    /// Retrieves the ActiveAlertDistance field
    /// Units: m</summary>
    /// <returns>Returns nullable float representing the ActiveAlertDistance field</returns>
    public float? GetActiveAlertDistance()
    {

        Object val = GetFieldValue(2, 0, TrainingIntervalAlertMesg.ActiveAlertValueSubfield.ActiveAlertDistance);
        float? value = (val != null) ? (float?)Convert.ToSingle(val) : null;        
        return value;
    }

    /// <summary>
    /// Set ActiveAlertDistance field
    /// Units: m</summary>
    /// <param name="activeAlertDistance">Nullable field value to be set</param>
    public void SetActiveAlertDistance(float? activeAlertDistance)
    {    
        SetFieldValue(2, 0, activeAlertDistance, TrainingIntervalAlertMesg.ActiveAlertValueSubfield.ActiveAlertDistance);
    }

    /// <summary>
    /// Retrieves the ActiveAlertCalories field
    /// Units: kcal</summary>
    /// <returns>Returns nullable uint representing the ActiveAlertCalories field</returns>
    public uint? GetActiveAlertCalories()
    {

        Object val = GetFieldValue(2, 0, TrainingIntervalAlertMesg.ActiveAlertValueSubfield.ActiveAlertCalories);
        // Calories stay a whole number. Convert.ToUInt32 throws OverflowException for a negative
        // value or one above uint.MaxValue.
        uint? value = (val != null) ? (uint?)Convert.ToUInt32(val) : null;        
        return value;
    }

    /// <summary>
    /// Set ActiveAlertCalories field
    /// Units: kcal</summary>
    /// <param name="activeAlertCalories">Nullable field value to be set</param>
    public void SetActiveAlertCalories(uint? activeAlertCalories)
    {    
        SetFieldValue(2, 0, activeAlertCalories, TrainingIntervalAlertMesg.ActiveAlertValueSubfield.ActiveAlertCalories);
    }
    
    /// <returns>Returns nullable AlertDuration enum representing the RestAlertType field</returns>
    public AlertDuration? GetRestAlertType()
    {
        Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
        AlertDuration? value = (val != null) ? (AlertDuration?)val : null;
        return value;
    }

    /// <summary>
    /// Set RestAlertType field </summary>
    /// <param name="restAlertType_">Nullable field value to be set</param>
    public void SetRestAlertType(AlertDuration? restAlertType_)
    {
        SetFieldValue(3, 0, restAlertType_, Fit.SubfieldIndexMainField);
    }
    
    /// <returns>Returns nullable uint representing the RestAlertValue field</returns>
    public uint? GetRestAlertValue()
    {
        Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
        uint? value = (val != null) ? (uint?)Convert.ToUInt32(val) : null;
        return value;
    }

    /// <summary>
    /// Set RestAlertValue field </summary>
    /// <param name="restAlertValue_">Nullable field value to be set</param>
    public void SetRestAlertValue(uint? restAlertValue_)
    {
        SetFieldValue(4, 0, restAlertValue_, Fit.SubfieldIndexMainField);
    }

    /// <summary>
    /// Retrieves the RestAlertTime field
    /// Units: s</summary>
    /// <returns>Returns nullable float representing the RestAlertTime field</returns>
    public float? GetRestAlertTime()
    {

        // The rest accessors mirror the active ones, but they use field 4 and the
        // RestAlertValueSubfield indexes.
        Object val = GetFieldValue(4, 0, TrainingIntervalAlertMesg.RestAlertValueSubfield.RestAlertTime);
        float? value = (val != null) ? (float?)Convert.ToSingle(val) : null;        
        return value;
    }

    /// <summary>
    /// Set RestAlertTime field
    /// Units: s</summary>
    /// <param name="restAlertTime">Nullable field value to be set</param>
    public void SetRestAlertTime(float? restAlertTime)
    {    
        SetFieldValue(4, 0, restAlertTime, TrainingIntervalAlertMesg.RestAlertValueSubfield.RestAlertTime);
    }

    /// <summary>
    /// Retrieves the RestAlertDistance field
    /// Units: m</summary>
    /// <returns>Returns nullable float representing the RestAlertDistance field</returns>
    public float? GetRestAlertDistance()
    {

        Object val = GetFieldValue(4, 0, TrainingIntervalAlertMesg.RestAlertValueSubfield.RestAlertDistance);
        float? value = (val != null) ? (float?)Convert.ToSingle(val) : null;        
        return value;
    }

    /// <summary>
    /// Set RestAlertDistance field
    /// Units: m</summary>
    /// <param name="restAlertDistance">Nullable field value to be set</param>
    public void SetRestAlertDistance(float? restAlertDistance)
    {    
        SetFieldValue(4, 0, restAlertDistance, TrainingIntervalAlertMesg.RestAlertValueSubfield.RestAlertDistance);
    }

    /// <summary>
    /// Retrieves the RestAlertCalories field
    /// Units: kcal</summary>
    /// <returns>Returns nullable uint representing the RestAlertCalories field</returns>
    public uint? GetRestAlertCalories()
    {

        Object val = GetFieldValue(4, 0, TrainingIntervalAlertMesg.RestAlertValueSubfield.RestAlertCalories);
        uint? value = (val != null) ? (uint?)Convert.ToUInt32(val) : null;        
        return value;
    }

    /// <summary>
    /// Set RestAlertCalories field
    /// Units: kcal</summary>
    /// <param name="restAlertCalories">Nullable field value to be set</param>
    public void SetRestAlertCalories(uint? restAlertCalories)
    {    
        SetFieldValue(4, 0, restAlertCalories, TrainingIntervalAlertMesg.RestAlertValueSubfield.RestAlertCalories);
    }
    
    /// <returns>Returns nullable Bool enum representing the Enabled field</returns>
    public Bool? GetEnabled()
    {
        Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
        // This cast unboxes, so the stored object must already be Bool or its underlying type.
        Bool? value = (val != null) ? (Bool?)val : null;
        return value;
    }

    /// <summary>
    /// Set Enabled field </summary>
    /// <param name="enabled_">Nullable field value to be set</param>
    public void SetEnabled(Bool? enabled_)
    {
        SetFieldValue(5, 0, enabled_, Fit.SubfieldIndexMainField);
    }
    
    /// <returns>Returns byte[] representing the ActiveAlertMesg field</returns>
    public byte[] GetActiveAlertMesg()
    {
        Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        byte[] value = (byte[])val;
        // Drops the last byte, which is taken as the zero terminator. An empty array gives an
        // empty result, because Take treats a negative count as zero.
        return value.Take(value.Length - 1).ToArray();
    }

    /// <summary>
    /// Retrieves the ActiveAlertMesg field as string
    /// </summary>
    /// <returns>Returns string representing the  field</returns>
    public string GetActiveAlertMesgAsString()
    {
        Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            byte[] value = (byte[])val;
            // Decodes every byte except the last as UTF-8. The stored array must hold at least the
            // terminator byte, because a count of -1 throws ArgumentOutOfRangeException.
            return Encoding.UTF8.GetString(value, 0, value.Length - 1);
        }
    }

    /// <summary>
    /// Set ActiveAlertMesg field </summary>
    /// <param name="activeAlertMesg_">Nullable field value to be set</param>
    public void SetActiveAlertMesg(string activeAlertMesg_)
    {
        // Encoding.UTF8.GetBytes throws ArgumentNullException for a null string, so this overload
        // always needs text.
        byte[] bytes = Encoding.UTF8.GetBytes(activeAlertMesg_);
        // The extra byte stays zero and ends the string. For example, "Hi" encodes to 2 bytes and
        // becomes a 3-byte array, and "é" encodes to 2 bytes and also becomes 3.
        byte[] bytesNullEnded = new byte[bytes.Length + 1];
        bytes.CopyTo(bytesNullEnded, 0);
        SetFieldValue(6, 0, bytesNullEnded, Fit.SubfieldIndexMainField);
    }
            
    /// <summary>
    /// Set ActiveAlertMesg field </summary>
    /// <param name="activeAlertMesg_">Nullable field value to be set</param>
    public void SetActiveAlertMesg(byte[] activeAlertMesg_)
    {
        // The array is stored as given with no terminator added. Because the getters drop the last
        // byte, the caller must supply the terminating zero.
        SetFieldValue(6, 0, activeAlertMesg_, Fit.SubfieldIndexMainField);
    }

    /// <returns>Returns byte[] representing the RestAlertMesg field</returns>
    public byte[] GetRestAlertMesg()
    {
        Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        byte[] value = (byte[])val;
        // Drops the terminator byte, in the same way as GetActiveAlertMesg.
        return value.Take(value.Length - 1).ToArray();
    }

    /// <summary>
    /// Retrieves the RestAlertMesg field as string
    /// </summary>
    /// <returns>Returns string representing the  field</returns>
    public string GetRestAlertMesgAsString()
    {
        Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            byte[] value = (byte[])val;
            // The stored array must hold at least one byte here, just as for the active alert
            // text.
            return Encoding.UTF8.GetString(value, 0, value.Length - 1);
        }
    }

    /// <summary>
    /// Set RestAlertMesg field </summary>
    /// <param name="restAlertMesg_">Nullable field value to be set</param>
    public void SetRestAlertMesg(string restAlertMesg_)
    {
        // A null string throws here as well, because GetBytes rejects null.
        byte[] bytes = Encoding.UTF8.GetBytes(restAlertMesg_);
        // The trailing byte left at zero is the terminator that the getters strip.
        byte[] bytesNullEnded = new byte[bytes.Length + 1];
        bytes.CopyTo(bytesNullEnded, 0);
        SetFieldValue(7, 0, bytesNullEnded, Fit.SubfieldIndexMainField);
    }
            
    /// <summary>
    /// Set RestAlertMesg field </summary>
    /// <param name="restAlertMesg_">Nullable field value to be set</param>
    public void SetRestAlertMesg(byte[] restAlertMesg_)
    {
        // Stored as given, so the caller must include the terminating zero that the getters
        // remove.
        SetFieldValue(7, 0, restAlertMesg_, Fit.SubfieldIndexMainField);
    }
    
    /// <returns>Returns nullable uint representing the Id field</returns>
    public uint? GetId()
    {
        // Id is a separate uint field and is unrelated to MessageIndex.
        Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
        uint? value = (val != null) ? (uint?)Convert.ToUInt32(val) : null;
        return value;
    }

    /// <summary>
    /// Set Id field </summary>
    /// <param name="id_">Nullable field value to be set</param>
    public void SetId(uint? id_)
    {
        SetFieldValue(8, 0, id_, Fit.SubfieldIndexMainField);
    }
    
    /// <returns>Returns nullable byte representing the Checksum field</returns>
    public byte? GetChecksum()
    {
        Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
        byte? value = (val != null) ? (byte?)Convert.ToByte(val) : null;
        return value;
    }

    /// <summary>
    /// Set Checksum field </summary>
    /// <param name="checksum_">Nullable field value to be set</param>
    public void SetChecksum(byte? checksum_)
    {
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
