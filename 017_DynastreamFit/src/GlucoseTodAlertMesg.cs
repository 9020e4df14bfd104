using System;

namespace Dynastream.Fit
{
/// <summary>
/// Implements the GlucoseTodAlert profile message.
/// </summary>
public class GlucoseTodAlertMesg : Mesg
{
    #region Fields
    #endregion

    /// <summary>
    /// Field numbers of the GlucoseTodAlert message
    /// </summary>
    public sealed class FieldDefNum
    {
        /// <summary>
        /// Fields 0 to 4 describe one time-of-day alert entry. Like the other messages, this one
        /// has no timestamp field.
        /// </summary>
        public const byte AlertTime = 0;
        public const byte RisingAlert = 1;
        public const byte FallingAlert = 2;
        public const byte LowAlertLevel = 3;
        public const byte HighAlertLevel = 4;
        public const byte Checksum = 252;
        public const byte Pad = 251;
        public const byte Invalid = 255;
    }

    #region Constructors
    /// <summary>
    /// Builds an empty alert message from the profile entry numbered 130.
    /// </summary>
    public GlucoseTodAlertMesg() : base(Profile.GetMesg(130))
    {
    }

    /// <summary>
    /// Wraps a decoded generic message as an alert entry.
    /// </summary>
    public GlucoseTodAlertMesg(Mesg mesg) : base(mesg)
    {
    }
    #endregion // Constructors

    #region Methods
    ///<summary>
    /// Retrieves the AlertTime field value
    ///</summary>
    /// <returns>Returns nullable uint representing the AlertTime field</returns>
    public uint? GetAlertTime()
    {
        // AlertTime is the only uint field in these messages. Convert.ToUInt32 throws for negative
        // or over-large decoded values.
        Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (uint?)null : Convert.ToUInt32(val);
    }

    /// <summary>
    /// Set AlertTime field value
    /// </summary>
    /// <param name="alertTime_">Nullable field value to be set</param>
    public void SetAlertTime(uint? alertTime_)
    {
        // Writes the alert time under field 0. A null argument clears it.
        SetFieldValue(0, 0, alertTime_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the RisingAlert field value
    ///</summary>
    /// <returns>Returns nullable GlucoseRisingAlert enum representing the RisingAlert field</returns>
    public GlucoseRisingAlert? GetRisingAlert()
    {
        // RisingAlert is field 1, cast directly to its enum.
        Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (GlucoseRisingAlert?)null : (GlucoseRisingAlert)val;
    }

    /// <summary>
    /// Set RisingAlert field value
    /// </summary>
    /// <param name="risingAlert_">Nullable field value to be set</param>
    public void SetRisingAlert(GlucoseRisingAlert? risingAlert_)
    {
        SetFieldValue(1, 0, risingAlert_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the FallingAlert field value
    ///</summary>
    /// <returns>Returns nullable GlucoseFallingAlert enum representing the FallingAlert field</returns>
    public GlucoseFallingAlert? GetFallingAlert()
    {
        // FallingAlert is field 2, cast directly to its enum.
        Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (GlucoseFallingAlert?)null : (GlucoseFallingAlert)val;
    }

    /// <summary>
    /// Set FallingAlert field value
    /// </summary>
    /// <param name="fallingAlert_">Nullable field value to be set</param>
    public void SetFallingAlert(GlucoseFallingAlert? fallingAlert_)
    {
        SetFieldValue(2, 0, fallingAlert_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the LowAlertLevel field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the LowAlertLevel field</returns>
    public ushort? GetLowAlertLevel()
    {
        // LowAlertLevel is field 3. Nothing here checks it against HighAlertLevel, so the caller
        // keeps low below high.
        Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }

    /// <summary>
    /// Set LowAlertLevel field value
    /// </summary>
    /// <param name="lowAlertLevel_">Nullable field value to be set</param>
    public void SetLowAlertLevel(ushort? lowAlertLevel_)
    {
        // Writes the low level as a ushort. Out-of-range values cannot be passed at all, because
        // of the parameter type.
        SetFieldValue(3, 0, lowAlertLevel_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the HighAlertLevel field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the HighAlertLevel field</returns>
    public ushort? GetHighAlertLevel()
    {
        // HighAlertLevel is field 4.
        Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }

    /// <summary>
    /// Set HighAlertLevel field value
    /// </summary>
    /// <param name="highAlertLevel_">Nullable field value to be set</param>
    public void SetHighAlertLevel(ushort? highAlertLevel_)
    {
        SetFieldValue(4, 0, highAlertLevel_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Checksum field value
    ///</summary>
    /// <returns>Returns nullable byte representing the Checksum field</returns>
    public byte? GetChecksum()
    {
        // Reads field 252 as a byte.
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
        // Reads field 251 as a byte.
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
