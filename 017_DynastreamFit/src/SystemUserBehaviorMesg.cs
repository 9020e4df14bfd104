#pragma warning disable 1591

using System;

namespace Dynastream.Fit
{
/// <summary>
/// Implements the SystemUserBehavior Fit message.
/// </summary>
public class SystemUserBehaviorMesg : Mesg
{
   /// <summary>
   /// SystemUserBehaviorMesg default constructor
   /// </summary>
   public SystemUserBehaviorMesg() : base(Profile.GetMesg(291))
   {
   }

   /// <summary>
   /// SystemUserBehaviorMesg constructor
   /// </summary>
   /// <param name="mesg">A SystemUserBehaviorMesg instance</param>
   public SystemUserBehaviorMesg(Mesg mesg) : base(mesg)
   {
   }

   #region Methods
    ///<summary>
    /// Retrieves the Timestamp field
    ///</summary>
    /// <returns>Returns DateTime representing the Timestamp field</returns>
    public DateTime GetTimestamp()
    {
        // Timestamp is field 253 at index 0, the same slot as in the other messages here.
        Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // Converted only when present. Convert.ToUInt32 throws for negative or oversized values.
        return TimestampToDateTime(Convert.ToUInt32(val));
    }
    
    ///<summary>
    /// Set Timestamp field
    ///</summary>
   /// <param name="timestamp_">Nullable field value to be set</param>
    public void SetTimestamp(DateTime timestamp_)
    {
        SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the SystemEvent field
    ///</summary>
    /// <returns>Returns nullable uint representing the SystemEvent field. </returns>
    public uint? GetSystemEvent()
    {
        Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (uint)Convert.ToUInt32(val);
    }

    /// <summary>
    /// Set SystemEvent field
    ///</summary>
    /// <param name="systemEvent_">Nullable field value to be set</param>
    public void SetSystemEvent(uint? systemEvent_)
    {
        SetFieldValue(0, 0, systemEvent_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the SystemPopup field
    ///</summary>
    /// <returns>Returns nullable SystemPopup enum representing the SystemPopup field. </returns>
    public Dynastream.Fit.SystemPopup? GetSystemPopup()
    {
        // The boxed value is cast straight to the enum. Unboxing succeeds only if the boxed type
        // is SystemPopup or its exact underlying integer type, otherwise it throws
        // InvalidCastException.
        Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            // The cast to SystemPopup? is needed so that null has the method's nullable enum type.
            return (Dynastream.Fit.SystemPopup?)null;
        }
        return (Dynastream.Fit.SystemPopup)val;
    }

    /// <summary>
    /// Set SystemPopup field
    ///</summary>
    /// <param name="systemPopup_">Nullable field value to be set</param>
    public void SetSystemPopup(Dynastream.Fit.SystemPopup? systemPopup_)
    {
        SetFieldValue(1, 0, systemPopup_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the BatteryPercent field
    ///</summary>
    /// <returns>Returns nullable byte representing the BatteryPercent field. </returns>
    public byte? GetBatteryPercent()
    {
        Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (byte)Convert.ToByte(val);
    }

    /// <summary>
    /// Set BatteryPercent field
    ///</summary>
    /// <param name="batteryPercent_">Nullable field value to be set</param>
    public void SetBatteryPercent(byte? batteryPercent_)
    {
        SetFieldValue(2, 0, batteryPercent_, Fit.SubfieldIndexMainField);
    }
    
   /// <summary>
   /// Retrieves the number of SessionId values in the mesg
   /// </summary>
   /// <returns>Returns the number of SessionId values</returns>
    public int GetNumSessionId() {
      // SessionId is the only array field here. The count tells how many indexes GetSessionId can
      // be asked for, and 0 means none are stored.
      return GetNumFieldValues(3, Fit.SubfieldIndexMainField);
    }

   /// <summary>
   /// Retrieves the SessionId field
   /// Comment:This getter method returns one value from the Array of values read from the mesg.</summary>
   /// <param name="index">0 based index of SessionId element to retrieve</param>
   /// <returns>Returns byte representing the SessionId field at the specified index. </returns>
    public byte? GetSessionId(int index)
    {
        // Unlike the other getters, the index comes from the caller. Valid indexes run from 0 to
        // GetNumSessionId() - 1.
        Object val = GetFieldValue(3, index, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (byte)Convert.ToByte(val);
    }
    
    ///<summary>
    /// Set SessionId field
    ///</summary>
   /// <param name="index">0 based index of sessionId</param>
   /// <param name="sessionId_">Nullable field value to be set</param>
    public void SetSessionId(int index, byte? sessionId_)
    {
        // Writes one element at the given index. Other elements of the array are not touched by
        // this call.
        SetFieldValue(3, index, sessionId_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Sport field
    ///</summary>
    /// <returns>Returns nullable Sport enum representing the Sport field. </returns>
    public Dynastream.Fit.Sport? GetSport()
    {
        Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return (Dynastream.Fit.Sport?)null;
        }
        // Same unboxing rule as SystemPopup: the stored value must be boxed as Sport or its exact
        // underlying type.
        return (Dynastream.Fit.Sport)val;
    }

    /// <summary>
    /// Set Sport field
    ///</summary>
    /// <param name="sport_">Nullable field value to be set</param>
    public void SetSport(Dynastream.Fit.Sport? sport_)
    {
        SetFieldValue(4, 0, sport_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the SubSport field
    ///</summary>
    /// <returns>Returns nullable SubSport enum representing the SubSport field. </returns>
    public Dynastream.Fit.SubSport? GetSubSport()
    {
        Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return (Dynastream.Fit.SubSport?)null;
        }
        // The stored value must be boxed as SubSport or its exact underlying type, or the cast
        // throws.
        return (Dynastream.Fit.SubSport)val;
    }

    /// <summary>
    /// Set SubSport field
    ///</summary>
    /// <param name="subSport_">Nullable field value to be set</param>
    public void SetSubSport(Dynastream.Fit.SubSport? subSport_)
    {
        SetFieldValue(5, 0, subSport_, Fit.SubfieldIndexMainField);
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
      public const byte SystemEvent = 0;
      public const byte SystemPopup = 1;
      public const byte BatteryPercent = 2;
      /// <summary>
      /// SessionId is the one repeated field. Its number is shared by all of its array elements.
      /// </summary>
      public const byte SessionId = 3;
      public const byte Sport = 4;
      public const byte SubSport = 5;
      public const byte Checksum = 252;
      public const byte Pad = 251;
      /// <summary>
      /// Sentinel for "no field", which must differ from every number above.
      /// </summary>
      public const byte Invalid = Fit.FieldNumInvalid;
   }
   #endregion

} // class
} // namespace
