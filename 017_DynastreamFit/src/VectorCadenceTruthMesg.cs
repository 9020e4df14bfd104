using System;

namespace Dynastream.Fit{
/// <summary>
/// Implements the VectorCadenceTruth profile message.
/// </summary>
public class VectorCadenceTruthMesg : Mesg
{
    #region Fields
    #endregion

    /// <summary>
    /// Field Numbers for <see cref="VectorCadenceTruthMesg"/>
    /// </summary>
    public sealed class FieldDefNum
    {
        public const byte Timestamp = 253;
        public const byte Time256 = 0;
        public const byte CrankAngle = 1;
        public const byte RevolutionCount = 2;
        public const byte FractionalTimestamp = 4;
        public const byte Checksum = 252;
        public const byte Pad = 251;
        public const byte Invalid = Fit.FieldNumInvalid;
    }
    
    #region Constructors
    /// <summary>
    /// Builds an empty message from the profile definition for message number 153.
    /// </summary>
    public VectorCadenceTruthMesg() : base(Profile.GetMesg(153))
    {
    }

    /// <summary>
    /// Wraps an existing message so its cadence fields can be read through the typed accessors.
    /// </summary>
    public VectorCadenceTruthMesg(Mesg mesg) : base(mesg)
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
        // Timestamp is field 253. It is stored as a 32-bit count and converted to DateTime through
        // TimestampToDateTime.
        Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        else
        {
            // Convert.ToUInt32 runs before the conversion, so a stored value outside the uint
            // range throws instead of yielding a date.
            return TimestampToDateTime(Convert.ToUInt32(val));
        }
    }
        
    /// <summary>
    /// Set Timestamp field
    /// </summary>
    /// <param name="timestamp_"> value </param>
    public void SetTimestamp(DateTime timestamp_)
    {
        // GetTimeStamp turns the DateTime back into the stored count. Round-tripping through
        // GetTimestamp keeps only what that count can hold.
        SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the Time256 field
    ///</summary>
    /// <returns>Returns float representing the Time256 field</returns>
    public float? GetTime256()
    {
        Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }
        
    /// <summary>
    /// Set Time256 field
    /// </summary>
    /// <param name="time256_"> value </param>
    public void SetTime256(float? time256_)
    {
        SetFieldValue(0, 0, time256_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the CrankAngle field
    ///</summary>
    /// <returns>Returns float representing the CrankAngle field</returns>
    public float? GetCrankAngle()
    {
        Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }
        
    /// <summary>
    /// Set CrankAngle field
    /// </summary>
    /// <param name="crankAngle_"> value </param>
    public void SetCrankAngle(float? crankAngle_)
    {
        SetFieldValue(1, 0, crankAngle_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the RevolutionCount field
    ///</summary>
    /// <returns>Returns short representing the RevolutionCount field</returns>
    public short? GetRevolutionCount()
    {
        Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // RevolutionCount is a signed short, so Convert.ToInt16 throws OverflowException above
        // 32767.
        return (short)Convert.ToInt16(val);
    }
        
    /// <summary>
    /// Set RevolutionCount field
    /// </summary>
    /// <param name="revolutionCount_"> value </param>
    public void SetRevolutionCount(short? revolutionCount_)
    {
        SetFieldValue(2, 0, revolutionCount_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the FractionalTimestamp field
    ///</summary>
    /// <returns>Returns float representing the FractionalTimestamp field</returns>
    public float? GetFractionalTimestamp()
    {
        // FractionalTimestamp is field 4 and is independent of Timestamp at field 253. Field 3 is
        // not used in this message.
        Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }
        
    /// <summary>
    /// Set FractionalTimestamp field
    /// </summary>
    /// <param name="fractionalTimestamp_"> value </param>
    public void SetFractionalTimestamp(float? fractionalTimestamp_)
    {
        SetFieldValue(4, 0, fractionalTimestamp_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the Checksum field
    ///</summary>
    /// <returns>Returns byte representing the Checksum field</returns>
    public byte? GetChecksum()
    {
        Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (byte)Convert.ToByte(val);
    }
        
    /// <summary>
    /// Set Checksum field
    /// </summary>
    /// <param name="checksum_"> value </param>
    public void SetChecksum(byte? checksum_)
    {
        SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the Pad field
    ///</summary>
    /// <returns>Returns byte representing the Pad field</returns>
    public byte? GetPad()
    {
        Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (byte)Convert.ToByte(val);
    }
        
    /// <summary>
    /// Set Pad field
    /// </summary>
    /// <param name="pad_"> value </param>
    public void SetPad(byte? pad_)
    {
        SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
    }
    #endregion // Methods
} // Class
} // namespace
