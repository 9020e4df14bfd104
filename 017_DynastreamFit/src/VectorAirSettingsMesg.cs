using System;

namespace Dynastream.Fit{
/// <summary>
/// Implements the VectorAirSettings profile message.
/// </summary>
public class VectorAirSettingsMesg : Mesg
{
    #region Fields
    #endregion

    /// <summary>
    /// Field Numbers for <see cref="VectorAirSettingsMesg"/>
    /// </summary>
    public sealed class FieldDefNum
    {
        public const byte RiderWeight = 0;
        public const byte RiderHeight = 1;
        public const byte BikeWeight = 2;
        public const byte WheelSize = 3;
        public const byte SpdAntId = 4;
        public const byte PowerAntId = 5;
        public const byte Logging = 6;
        public const byte Checksum = 252;
        public const byte Pad = 251;
        public const byte Invalid = Fit.FieldNumInvalid;
    }
    
    #region Constructors
    /// <summary>
    /// Builds an empty message from the profile definition for message number 277.
    /// </summary>
    public VectorAirSettingsMesg() : base(Profile.GetMesg(277))
    {
    }

    /// <summary>
    /// Wraps an existing message so its settings can be read through the typed accessors.
    /// </summary>
    public VectorAirSettingsMesg(Mesg mesg) : base(mesg)
    {
    }
    #endregion // Constructors

    #region Methods
    ///<summary>
    /// Retrieves the RiderWeight field
    ///</summary>
    /// <returns>Returns float representing the RiderWeight field</returns>
    public float? GetRiderWeight()
    {
        Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }
        
    /// <summary>
    /// Set RiderWeight field
    /// </summary>
    /// <param name="riderWeight_"> value </param>
    public void SetRiderWeight(float? riderWeight_)
    {
        SetFieldValue(0, 0, riderWeight_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the RiderHeight field
    ///</summary>
    /// <returns>Returns float representing the RiderHeight field</returns>
    public float? GetRiderHeight()
    {
        Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }
        
    /// <summary>
    /// Set RiderHeight field
    /// </summary>
    /// <param name="riderHeight_"> value </param>
    public void SetRiderHeight(float? riderHeight_)
    {
        SetFieldValue(1, 0, riderHeight_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the BikeWeight field
    ///</summary>
    /// <returns>Returns float representing the BikeWeight field</returns>
    public float? GetBikeWeight()
    {
        Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }
        
    /// <summary>
    /// Set BikeWeight field
    /// </summary>
    /// <param name="bikeWeight_"> value </param>
    public void SetBikeWeight(float? bikeWeight_)
    {
        SetFieldValue(2, 0, bikeWeight_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the WheelSize field
    ///</summary>
    /// <returns>Returns ushort representing the WheelSize field</returns>
    public ushort? GetWheelSize()
    {
        Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (ushort)Convert.ToUInt16(val);
    }
        
    /// <summary>
    /// Set WheelSize field
    /// </summary>
    /// <param name="wheelSize_"> value </param>
    public void SetWheelSize(ushort? wheelSize_)
    {
        SetFieldValue(3, 0, wheelSize_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the SpdAntId field
    ///</summary>
    /// <returns>Returns uint representing the SpdAntId field</returns>
    public uint? GetSpdAntId()
    {
        // SpdAntId is read as a 32-bit unsigned value.
        Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // Convert.ToUInt32 throws OverflowException for negative values or values above
        // 4294967295.
        return (uint)Convert.ToUInt32(val);
    }
        
    /// <summary>
    /// Set SpdAntId field
    /// </summary>
    /// <param name="spdAntId_"> value </param>
    public void SetSpdAntId(uint? spdAntId_)
    {
        SetFieldValue(4, 0, spdAntId_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the PowerAntId field
    ///</summary>
    /// <returns>Returns uint representing the PowerAntId field</returns>
    public uint? GetPowerAntId()
    {
        Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // PowerAntId is converted the same way as SpdAntId.
        return (uint)Convert.ToUInt32(val);
    }
        
    /// <summary>
    /// Set PowerAntId field
    /// </summary>
    /// <param name="powerAntId_"> value </param>
    public void SetPowerAntId(uint? powerAntId_)
    {
        SetFieldValue(5, 0, powerAntId_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the Logging field
    ///</summary>
    /// <returns>Returns byte representing the Logging field</returns>
    public byte? GetLogging()
    {
        Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // Logging is returned as a raw byte. No enum or flag meaning is applied here.
        return (byte)Convert.ToByte(val);
    }
        
    /// <summary>
    /// Set Logging field
    /// </summary>
    /// <param name="logging_"> value </param>
    public void SetLogging(byte? logging_)
    {
        SetFieldValue(6, 0, logging_, Fit.SubfieldIndexMainField);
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
