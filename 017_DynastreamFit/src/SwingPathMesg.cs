#pragma warning disable 1591

using System;

namespace Dynastream.Fit
{
/// <summary>
/// Implements the SwingPath Fit message.
/// </summary>
public class SwingPathMesg : Mesg
{
   /// <summary>
   /// SwingPathMesg default constructor
   /// </summary>
   public SwingPathMesg() : base(Profile.GetMesg(172))
   {
   }

   /// <summary>
   /// SwingPathMesg constructor
   /// </summary>
   /// <param name="mesg">A SwingPathMesg instance</param>
   public SwingPathMesg(Mesg mesg) : base(mesg)
   {
   }

   #region Methods
    ///<summary>
    /// Retrieves the Timestamp field
    ///</summary>
    /// <returns>Returns DateTime representing the Timestamp field</returns>
    public DateTime GetTimestamp()
    {
        // Same timestamp slot, 253, as the other messages in this set, read at index 0 of the main
        // field.
        Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // Converted through TimestampToDateTime only after the null check. A stored value outside
        // the uint range throws OverflowException.
        return TimestampToDateTime(Convert.ToUInt32(val));
    }
    
    ///<summary>
    /// Set Timestamp field
    ///</summary>
   /// <param name="timestamp_">Nullable field value to be set</param>
    public void SetTimestamp(DateTime timestamp_)
    {
        // Stores the raw count from GetTimeStamp() so the getter can convert it back.
        SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Qx field
    ///</summary>
    /// <returns>Returns nullable float representing the Qx field.</returns>
    public float? GetQx()
    {
        // Qx, Qy, Qz and Qs use fields 0–3, and Sx, Sy and Sz use 4–6. Each getter and setter must
        // use the same number as its FieldDefNum constant.
        Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // Convert.ToSingle widens whatever numeric type is stored. A stored 1, for example, is
        // returned as 1.0f.
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set Qx field
    ///</summary>
    /// <param name="qx_">Nullable field value to be set</param>
    public void SetQx(float? qx_)
    {
        // Each component is set on its own. Nothing here keeps Qx, Qy, Qz and Qs consistent with
        // one another.
        SetFieldValue(0, 0, qx_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Qy field
    ///</summary>
    /// <returns>Returns nullable float representing the Qy field.</returns>
    public float? GetQy()
    {
        Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set Qy field
    ///</summary>
    /// <param name="qy_">Nullable field value to be set</param>
    public void SetQy(float? qy_)
    {
        SetFieldValue(1, 0, qy_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Qz field
    ///</summary>
    /// <returns>Returns nullable float representing the Qz field.</returns>
    public float? GetQz()
    {
        Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set Qz field
    ///</summary>
    /// <param name="qz_">Nullable field value to be set</param>
    public void SetQz(float? qz_)
    {
        SetFieldValue(2, 0, qz_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Qs field
    ///</summary>
    /// <returns>Returns nullable float representing the Qs field.</returns>
    public float? GetQs()
    {
        Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set Qs field
    ///</summary>
    /// <param name="qs_">Nullable field value to be set</param>
    public void SetQs(float? qs_)
    {
        SetFieldValue(3, 0, qs_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Sx field
    ///</summary>
    /// <returns>Returns nullable float representing the Sx field.</returns>
    public float? GetSx()
    {
        Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set Sx field
    ///</summary>
    /// <param name="sx_">Nullable field value to be set</param>
    public void SetSx(float? sx_)
    {
        SetFieldValue(4, 0, sx_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Sy field
    ///</summary>
    /// <returns>Returns nullable float representing the Sy field.</returns>
    public float? GetSy()
    {
        Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set Sy field
    ///</summary>
    /// <param name="sy_">Nullable field value to be set</param>
    public void SetSy(float? sy_)
    {
        SetFieldValue(5, 0, sy_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Sz field
    ///</summary>
    /// <returns>Returns nullable float representing the Sz field.</returns>
    public float? GetSz()
    {
        Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set Sz field
    ///</summary>
    /// <param name="sz_">Nullable field value to be set</param>
    public void SetSz(float? sz_)
    {
        SetFieldValue(6, 0, sz_, Fit.SubfieldIndexMainField);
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
      public const byte Timestamp = 253;
      /// <summary>
      /// These numbers must stay equal to the literals used in the accessors above.
      /// </summary>
      public const byte Qx = 0;
      public const byte Qy = 1;
      public const byte Qz = 2;
      public const byte Qs = 3;
      public const byte Sx = 4;
      public const byte Sy = 5;
      public const byte Sz = 6;
      public const byte Checksum = 252;
      public const byte Pad = 251;
      /// <summary>
      /// Sentinel for "no field", so it must differ from every number above.
      /// </summary>
      public const byte Invalid = Fit.FieldNumInvalid;
   }
   #endregion

} // class
} // namespace
