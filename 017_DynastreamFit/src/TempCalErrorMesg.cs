#pragma warning disable 1591

using System;

namespace Dynastream.Fit
{
/// <summary>
/// Implements the TempCalError Fit message.
/// </summary>
public class TempCalErrorMesg : Mesg
{
   /// <summary>
   /// TempCalErrorMesg default constructor
   /// </summary>
   public TempCalErrorMesg() : base(Profile.GetMesg(119))
   {
   }

   /// <summary>
   /// TempCalErrorMesg constructor
   /// </summary>
   /// <param name="mesg">A TempCalErrorMesg instance</param>
   public TempCalErrorMesg(Mesg mesg) : base(mesg)
   {
   }

   #region Methods
    ///<summary>
    /// Retrieves the ErrorCode field
    ///</summary>
    /// <returns>Returns nullable ushort representing the ErrorCode field. </returns>
    public ushort? GetErrorCode()
    {
        // This message has no Timestamp accessor. Field numbers start at ErrorCode = 0, and 253 is
        // not used.
        Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // Convert.ToUInt16 throws OverflowException for negative values or values above 65535.
        return (ushort)Convert.ToUInt16(val);
    }

    /// <summary>
    /// Set ErrorCode field
    ///</summary>
    /// <param name="errorCode_">Nullable field value to be set</param>
    public void SetErrorCode(ushort? errorCode_)
    {
        SetFieldValue(0, 0, errorCode_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the MinTemp field
    ///</summary>
    /// <returns>Returns nullable float representing the MinTemp field. </returns>
    public float? GetMinTemp()
    {
        // Temperature fields use 1–6 and are widened to float whatever their stored numeric type.
        // A stored 25, for example, returns 25.0f.
        Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set MinTemp field
    ///</summary>
    /// <param name="minTemp_">Nullable field value to be set</param>
    public void SetMinTemp(float? minTemp_)
    {
        SetFieldValue(1, 0, minTemp_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the MaxTemp field
    ///</summary>
    /// <returns>Returns nullable float representing the MaxTemp field. </returns>
    public float? GetMaxTemp()
    {
        Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set MaxTemp field
    ///</summary>
    /// <param name="maxTemp_">Nullable field value to be set</param>
    public void SetMaxTemp(float? maxTemp_)
    {
        SetFieldValue(2, 0, maxTemp_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the InitTemp field
    ///</summary>
    /// <returns>Returns nullable float representing the InitTemp field. </returns>
    public float? GetInitTemp()
    {
        Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set InitTemp field
    ///</summary>
    /// <param name="initTemp_">Nullable field value to be set</param>
    public void SetInitTemp(float? initTemp_)
    {
        SetFieldValue(3, 0, initTemp_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the RiseTemp field
    ///</summary>
    /// <returns>Returns nullable float representing the RiseTemp field. </returns>
    public float? GetRiseTemp()
    {
        Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set RiseTemp field
    ///</summary>
    /// <param name="riseTemp_">Nullable field value to be set</param>
    public void SetRiseTemp(float? riseTemp_)
    {
        SetFieldValue(4, 0, riseTemp_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the StartTemp field
    ///</summary>
    /// <returns>Returns nullable float representing the StartTemp field. </returns>
    public float? GetStartTemp()
    {
        Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set StartTemp field
    ///</summary>
    /// <param name="startTemp_">Nullable field value to be set</param>
    public void SetStartTemp(float? startTemp_)
    {
        SetFieldValue(5, 0, startTemp_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the StopTemp field
    ///</summary>
    /// <returns>Returns nullable float representing the StopTemp field. </returns>
    public float? GetStopTemp()
    {
        Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set StopTemp field
    ///</summary>
    /// <param name="stopTemp_">Nullable field value to be set</param>
    public void SetStopTemp(float? stopTemp_)
    {
        SetFieldValue(6, 0, stopTemp_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the State field
    ///</summary>
    /// <returns>Returns nullable ushort representing the State field. </returns>
    public ushort? GetState()
    {
        // State is returned as a raw ushort and is not mapped to an enum.
        Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // Convert.ToUInt16 throws OverflowException when the stored value is outside 0–65535.
        return (ushort)Convert.ToUInt16(val);
    }

    /// <summary>
    /// Set State field
    ///</summary>
    /// <param name="state_">Nullable field value to be set</param>
    public void SetState(ushort? state_)
    {
        SetFieldValue(7, 0, state_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Checksum field
    ///</summary>
    /// <returns>Returns nullable byte representing the Checksum field.</returns>
    public byte? GetChecksum()
    {
        Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // Convert.ToByte throws OverflowException for stored values outside 0–255.
        return (byte)Convert.ToByte(val);
    }
    
    ///<summary>
    /// Set Checksum field
    ///</summary>
   /// <param name="checksum_">Nullable field value to be set</param>
    public void SetChecksum(byte? checksum_)
    {
        SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Pad field
    ///</summary>
    /// <returns>Returns nullable byte representing the Pad field. </returns>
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
    ///</summary>
    /// <param name="pad_">Nullable field value to be set</param>
    public void SetPad(byte? pad_)
    {
        SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
    }
    #endregion // Methods

   #region Nested class Fields

   /// <summary>
   /// Field Definition Numbers
   /// </summary>
   public sealed class FieldDefNum
   {
      /// <summary>
      /// Each constant must equal the literal used by the matching accessor. Note that there is no
      /// Timestamp entry in this message.
      /// </summary>
      public const byte ErrorCode = 0;
      public const byte MinTemp = 1;
      public const byte MaxTemp = 2;
      public const byte InitTemp = 3;
      public const byte RiseTemp = 4;
      public const byte StartTemp = 5;
      public const byte StopTemp = 6;
      public const byte State = 7;
      public const byte Checksum = 252;
      public const byte Pad = 251;
      /// <summary>
      /// Sentinel for "no field", which must not equal 0–7, 251 or 252.
      /// </summary>
      public const byte Invalid = Fit.FieldNumInvalid;
   }
   #endregion

} // class
} // namespace
