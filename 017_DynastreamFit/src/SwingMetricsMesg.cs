#pragma warning disable 1591

using System;

namespace Dynastream.Fit
{
/// <summary>
/// Implements the SwingMetrics Fit message.
/// </summary>
public class SwingMetricsMesg : Mesg
{
   /// <summary>
   /// SwingMetricsMesg default constructor
   /// </summary>
   public SwingMetricsMesg() : base(Profile.GetMesg(171))
   {
   }

   /// <summary>
   /// SwingMetricsMesg constructor
   /// </summary>
   /// <param name="mesg">A SwingMetricsMesg instance</param>
   public SwingMetricsMesg(Mesg mesg) : base(mesg)
   {
   }

   #region Methods
    ///<summary>
    /// Retrieves the Timestamp field
    ///</summary>
    /// <returns>Returns DateTime representing the Timestamp field</returns>
    public DateTime GetTimestamp()
    {
        // Field 253 is the timestamp slot, read at index 0 of the main field rather than any
        // subfield. Keep this number in step with FieldDefNum.Timestamp.
        Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // Convert.ToUInt32 throws OverflowException if the stored value is negative or above
        // uint.MaxValue. The raw count is turned into a DateTime only after the null check, so an
        // absent field never reaches the conversion.
        return TimestampToDateTime(Convert.ToUInt32(val));
    }
    
    ///<summary>
    /// Set Timestamp field
    ///</summary>
   /// <param name="timestamp_">Nullable field value to be set</param>
    public void SetTimestamp(DateTime timestamp_)
    {
        // Stores the raw count from GetTimeStamp(), not the DateTime object, so GetTimestamp can
        // rebuild it through TimestampToDateTime.
        SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the SwingSpeed field
    ///</summary>
    /// <returns>Returns nullable float representing the SwingSpeed field.</returns>
    public float? GetSwingSpeed()
    {
        // Every single-value field in this class is read at array index 0. The field number must
        // match the matching FieldDefNum constant, or the getter reads a different field.
        Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // Convert.ToSingle accepts any numeric boxed type, so the stored value need not already be
        // a float. An integer 12, for example, comes back as 12.0f.
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set SwingSpeed field
    ///</summary>
    /// <param name="swingSpeed_">Nullable field value to be set</param>
    public void SetSwingSpeed(float? swingSpeed_)
    {
        // A null argument is passed through to SetFieldValue as is. How null is stored is decided
        // there, not here.
        SetFieldValue(0, 0, swingSpeed_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the BackswingTime field
    ///</summary>
    /// <returns>Returns nullable float representing the BackswingTime field.</returns>
    public float? GetBackswingTime()
    {
        Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set BackswingTime field
    ///</summary>
    /// <param name="backswingTime_">Nullable field value to be set</param>
    public void SetBackswingTime(float? backswingTime_)
    {
        SetFieldValue(1, 0, backswingTime_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the DownswingTime field
    ///</summary>
    /// <returns>Returns nullable float representing the DownswingTime field.</returns>
    public float? GetDownswingTime()
    {
        Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set DownswingTime field
    ///</summary>
    /// <param name="downswingTime_">Nullable field value to be set</param>
    public void SetDownswingTime(float? downswingTime_)
    {
        SetFieldValue(2, 0, downswingTime_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the ShaftLeanAtAddress field
    ///</summary>
    /// <returns>Returns nullable float representing the ShaftLeanAtAddress field. </returns>
    public float? GetShaftLeanAtAddress()
    {
        Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set ShaftLeanAtAddress field
    ///</summary>
    /// <param name="shaftLeanAtAddress_">Nullable field value to be set</param>
    public void SetShaftLeanAtAddress(float? shaftLeanAtAddress_)
    {
        SetFieldValue(3, 0, shaftLeanAtAddress_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the ShaftAngleAtAddress field
    ///</summary>
    /// <returns>Returns nullable float representing the ShaftAngleAtAddress field. </returns>
    public float? GetShaftAngleAtAddress()
    {
        Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set ShaftAngleAtAddress field
    ///</summary>
    /// <param name="shaftAngleAtAddress_">Nullable field value to be set</param>
    public void SetShaftAngleAtAddress(float? shaftAngleAtAddress_)
    {
        SetFieldValue(4, 0, shaftAngleAtAddress_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the ClubPathAtImpact field
    ///</summary>
    /// <returns>Returns nullable float representing the ClubPathAtImpact field. </returns>
    public float? GetClubPathAtImpact()
    {
        Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set ClubPathAtImpact field
    ///</summary>
    /// <param name="clubPathAtImpact_">Nullable field value to be set</param>
    public void SetClubPathAtImpact(float? clubPathAtImpact_)
    {
        SetFieldValue(5, 0, clubPathAtImpact_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the FaceAngleAtImpact field
    ///</summary>
    /// <returns>Returns nullable float representing the FaceAngleAtImpact field. </returns>
    public float? GetFaceAngleAtImpact()
    {
        // Face angle uses field 7. No accessor in this class uses field 6, so numbering here must
        // not be treated as contiguous.
        Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set FaceAngleAtImpact field
    ///</summary>
    /// <param name="faceAngleAtImpact_">Nullable field value to be set</param>
    public void SetFaceAngleAtImpact(float? faceAngleAtImpact_)
    {
        SetFieldValue(7, 0, faceAngleAtImpact_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the AngleOfAttackAtImpact field
    ///</summary>
    /// <returns>Returns nullable float representing the AngleOfAttackAtImpact field. </returns>
    public float? GetAngleOfAttackAtImpact()
    {
        Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set AngleOfAttackAtImpact field
    ///</summary>
    /// <param name="angleOfAttackAtImpact_">Nullable field value to be set</param>
    public void SetAngleOfAttackAtImpact(float? angleOfAttackAtImpact_)
    {
        SetFieldValue(8, 0, angleOfAttackAtImpact_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the ClubLoftAtImpact field
    ///</summary>
    /// <returns>Returns nullable float representing the ClubLoftAtImpact field. </returns>
    public float? GetClubLoftAtImpact()
    {
        Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set ClubLoftAtImpact field
    ///</summary>
    /// <param name="clubLoftAtImpact_">Nullable field value to be set</param>
    public void SetClubLoftAtImpact(float? clubLoftAtImpact_)
    {
        SetFieldValue(9, 0, clubLoftAtImpact_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the ShaftLeanAtImpact field
    ///</summary>
    /// <returns>Returns nullable float representing the ShaftLeanAtImpact field. </returns>
    public float? GetShaftLeanAtImpact()
    {
        Object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set ShaftLeanAtImpact field
    ///</summary>
    /// <param name="shaftLeanAtImpact_">Nullable field value to be set</param>
    public void SetShaftLeanAtImpact(float? shaftLeanAtImpact_)
    {
        SetFieldValue(10, 0, shaftLeanAtImpact_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the ShaftAngleAtImpact field
    ///</summary>
    /// <returns>Returns nullable float representing the ShaftAngleAtImpact field. </returns>
    public float? GetShaftAngleAtImpact()
    {
        Object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set ShaftAngleAtImpact field
    ///</summary>
    /// <param name="shaftAngleAtImpact_">Nullable field value to be set</param>
    public void SetShaftAngleAtImpact(float? shaftAngleAtImpact_)
    {
        SetFieldValue(11, 0, shaftAngleAtImpact_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the FrontVectorNorth field
    ///</summary>
    /// <returns>Returns nullable float representing the FrontVectorNorth field. </returns>
    public float? GetFrontVectorNorth()
    {
        Object val = GetFieldValue(12, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set FrontVectorNorth field
    ///</summary>
    /// <param name="frontVectorNorth_">Nullable field value to be set</param>
    public void SetFrontVectorNorth(float? frontVectorNorth_)
    {
        SetFieldValue(12, 0, frontVectorNorth_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the FrontVectorEast field
    ///</summary>
    /// <returns>Returns nullable float representing the FrontVectorEast field. </returns>
    public float? GetFrontVectorEast()
    {
        Object val = GetFieldValue(13, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set FrontVectorEast field
    ///</summary>
    /// <param name="frontVectorEast_">Nullable field value to be set</param>
    public void SetFrontVectorEast(float? frontVectorEast_)
    {
        SetFieldValue(13, 0, frontVectorEast_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the FrontVectorGround field
    ///</summary>
    /// <returns>Returns nullable float representing the FrontVectorGround field. </returns>
    public float? GetFrontVectorGround()
    {
        Object val = GetFieldValue(14, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set FrontVectorGround field
    ///</summary>
    /// <param name="frontVectorGround_">Nullable field value to be set</param>
    public void SetFrontVectorGround(float? frontVectorGround_)
    {
        SetFieldValue(14, 0, frontVectorGround_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the ClubIdUpper field
    ///</summary>
    /// <returns>Returns nullable uint representing the ClubIdUpper field. </returns>
    public uint? GetClubIdUpper()
    {
        // Club id is split across two uint fields, 15 and 16. Both must be read to get the whole
        // id.
        Object val = GetFieldValue(15, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // Convert.ToUInt32 throws OverflowException for negative or oversized stored values rather
        // than wrapping them.
        return (uint)Convert.ToUInt32(val);
    }

    /// <summary>
    /// Set ClubIdUpper field
    ///</summary>
    /// <param name="clubIdUpper_">Nullable field value to be set</param>
    public void SetClubIdUpper(uint? clubIdUpper_)
    {
        SetFieldValue(15, 0, clubIdUpper_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the ClubIdLower field
    ///</summary>
    /// <returns>Returns nullable uint representing the ClubIdLower field. </returns>
    public uint? GetClubIdLower()
    {
        Object val = GetFieldValue(16, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (uint)Convert.ToUInt32(val);
    }

    /// <summary>
    /// Set ClubIdLower field
    ///</summary>
    /// <param name="clubIdLower_">Nullable field value to be set</param>
    public void SetClubIdLower(uint? clubIdLower_)
    {
        SetFieldValue(16, 0, clubIdLower_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the LocalTimestamp field
    ///</summary>
    /// <returns>Returns nullable uint representing the LocalTimestamp field. </returns>
    public uint? GetLocalTimestamp()
    {
        // Unlike Timestamp, this is returned as a raw uint and is never converted to a DateTime.
        Object val = GetFieldValue(17, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (uint)Convert.ToUInt32(val);
    }

    /// <summary>
    /// Set LocalTimestamp field
    ///</summary>
    /// <param name="localTimestamp_">Nullable field value to be set</param>
    public void SetLocalTimestamp(uint? localTimestamp_)
    {
        SetFieldValue(17, 0, localTimestamp_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the FaceToTargetAtImpact field
    ///</summary>
    /// <returns>Returns nullable float representing the FaceToTargetAtImpact field. </returns>
    public float? GetFaceToTargetAtImpact()
    {
        Object val = GetFieldValue(18, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set FaceToTargetAtImpact field
    ///</summary>
    /// <param name="faceToTargetAtImpact_">Nullable field value to be set</param>
    public void SetFaceToTargetAtImpact(float? faceToTargetAtImpact_)
    {
        SetFieldValue(18, 0, faceToTargetAtImpact_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the ClubLoftOffsetAtImpact field
    ///</summary>
    /// <returns>Returns nullable float representing the ClubLoftOffsetAtImpact field. </returns>
    public float? GetClubLoftOffsetAtImpact()
    {
        Object val = GetFieldValue(19, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }

    /// <summary>
    /// Set ClubLoftOffsetAtImpact field
    ///</summary>
    /// <param name="clubLoftOffsetAtImpact_">Nullable field value to be set</param>
    public void SetClubLoftOffsetAtImpact(float? clubLoftOffsetAtImpact_)
    {
        SetFieldValue(19, 0, clubLoftOffsetAtImpact_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Checksum field
    ///</summary>
    /// <returns>Returns nullable byte representing the Checksum field.</returns>
    public byte? GetChecksum()
    {
        // Field numbers 252 and 251 sit outside the 0–19 data range, alongside 253. Their
        // constants appear in FieldDefNum.
        Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // Convert.ToByte throws OverflowException for values outside 0–255.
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
      /// Each constant must equal the number used by the matching getter and setter above. Changing
      /// one side only makes the accessor and the constant refer to different fields.
      /// </summary>
      public const byte Timestamp = 253;
      public const byte SwingSpeed = 0;
      public const byte BackswingTime = 1;
      public const byte DownswingTime = 2;
      public const byte ShaftLeanAtAddress = 3;
      public const byte ShaftAngleAtAddress = 4;
      public const byte ClubPathAtImpact = 5;
      /// <summary>
      /// Number 6 is not listed here, matching the gap in the accessors.
      /// </summary>
      public const byte FaceAngleAtImpact = 7;
      public const byte AngleOfAttackAtImpact = 8;
      public const byte ClubLoftAtImpact = 9;
      public const byte ShaftLeanAtImpact = 10;
      public const byte ShaftAngleAtImpact = 11;
      public const byte FrontVectorNorth = 12;
      public const byte FrontVectorEast = 13;
      public const byte FrontVectorGround = 14;
      public const byte ClubIdUpper = 15;
      public const byte ClubIdLower = 16;
      public const byte LocalTimestamp = 17;
      public const byte FaceToTargetAtImpact = 18;
      public const byte ClubLoftOffsetAtImpact = 19;
      public const byte Checksum = 252;
      public const byte Pad = 251;
      /// <summary>
      /// Marks "no field", so it must not collide with any real field number above.
      /// </summary>
      public const byte Invalid = Fit.FieldNumInvalid;
   }
   #endregion

} // class
} // namespace
