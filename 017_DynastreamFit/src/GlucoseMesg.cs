using System;

namespace Dynastream.Fit
{
/// <summary>
/// Implements the Glucose profile message.
/// </summary>
public class GlucoseMesg : Mesg
{
    #region Fields
    #endregion

    /// <summary>
    /// Field numbers of the Glucose message
    /// </summary>
    public sealed class FieldDefNum
    {
        /// <summary>
        /// Timestamp uses field 253, and the reading fields start at 0. Each accessor below
        /// hard-codes the same numbers.
        /// </summary>
        public const byte Timestamp = 253;
        public const byte Concentration = 0;
        public const byte Marker = 1;
        public const byte Checksum = 252;
        public const byte Pad = 251;
        public const byte Invalid = 255;
    }

    #region Constructors
    /// <summary>
    /// Builds an empty message from the profile entry numbered 62.
    /// </summary>
    public GlucoseMesg() : base(Profile.GetMesg(62))
    {
    }

    /// <summary>
    /// Wraps a decoded generic message without any field changes of its own.
    /// </summary>
    public GlucoseMesg(Mesg mesg) : base(mesg)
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
        // Converts the stored 32-bit second count to a DateTime.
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
        // Stores the DateTime as the second count returned by GetTimeStamp.
        SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Concentration field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the Concentration field</returns>
    public ushort? GetConcentration()
    {
        // Concentration is field 0 and fits a ushort. Convert.ToUInt16 throws if the decoded value
        // is outside 0 to 65535.
        Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }

    /// <summary>
    /// Set Concentration field value
    /// </summary>
    /// <param name="concentration_">Nullable field value to be set</param>
    public void SetConcentration(ushort? concentration_)
    {
        // A null argument clears field 0 rather than writing zero, so zero remains a valid
        // reading.
        SetFieldValue(0, 0, concentration_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Marker field value
    ///</summary>
    /// <returns>Returns nullable GlucoseMarkerType enum representing the Marker field</returns>
    public GlucoseMarkerType? GetMarker()
    {
        // Marker is field 1, cast directly to GlucoseMarkerType.
        Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (GlucoseMarkerType?)null : (GlucoseMarkerType)val;
    }

    /// <summary>
    /// Set Marker field value
    /// </summary>
    /// <param name="marker_">Nullable field value to be set</param>
    public void SetMarker(GlucoseMarkerType? marker_)
    {
        // Writes the marker enum under field 1.
        SetFieldValue(1, 0, marker_, Fit.SubfieldIndexMainField);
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
