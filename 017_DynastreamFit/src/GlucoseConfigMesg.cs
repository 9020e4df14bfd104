using System;

namespace Dynastream.Fit
{
/// <summary>
/// Implements the GlucoseConfig profile message.
/// </summary>
public class GlucoseConfigMesg : Mesg
{
    #region Fields
    #endregion

    /// <summary>
    /// Field numbers of the GlucoseConfig message
    /// </summary>
    public sealed class FieldDefNum
    {
        /// <summary>
        /// Field numbers 0 to 3 must match the definition that Profile.GetMesg(64) returns, because
        /// each getter and setter below passes the bare number rather than this constant.
        /// </summary>
        public const byte MeasurementType = 0;
        public const byte StripCode = 1;
        public const byte Tester = 2;
        public const byte SampleLocation = 3;
        /// <summary>
        /// Checksum, Pad and Invalid use high numbers that stay clear of the message's own fields,
        /// which start at 0.
        /// </summary>
        public const byte Checksum = 252;
        public const byte Pad = 251;
        public const byte Invalid = 255;
    }

    #region Constructors
    /// <summary>
    /// Builds an empty message from the profile entry numbered 64. Fields stay unset until a setter
    /// is called, so every getter returns null on a fresh instance.
    /// </summary>
    public GlucoseConfigMesg() : base(Profile.GetMesg(64))
    {
    }

    /// <summary>
    /// Wraps a message that has already been decoded, such as a generic Mesg read from a file, so
    /// its fields can be read through the typed accessors below.
    /// </summary>
    public GlucoseConfigMesg(Mesg mesg) : base(mesg)
    {
    }
    #endregion // Constructors

    #region Methods
    ///<summary>
    /// Retrieves the MeasurementType field value
    ///</summary>
    /// <returns>Returns nullable GlucoseMeasurementType enum representing the MeasurementType field</returns>
    public GlucoseMeasurementType? GetMeasurementType()
    {
        // Index 0 selects the first value of the field. The main-field index reads the value as
        // stored, without resolving any subfield.
        Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (GlucoseMeasurementType?)null : (GlucoseMeasurementType)val;
    }

    /// <summary>
    /// Set MeasurementType field value
    /// </summary>
    /// <param name="measurementType_">Nullable field value to be set</param>
    public void SetMeasurementType(GlucoseMeasurementType? measurementType_)
    {
        // Passing null hands a null value to SetFieldValue for field 0, so the caller does not
        // need a separate call to clear the field.
        SetFieldValue(0, 0, measurementType_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the StripCode field value
    ///</summary>
    /// <returns>Returns nullable ushort representing the StripCode field</returns>
    public ushort? GetStripCode()
    {
        // Convert.ToUInt16 accepts any boxed numeric type the decoder produced, but it throws
        // OverflowException if the stored value falls outside 0 to 65535.
        Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
    }

    /// <summary>
    /// Set StripCode field value
    /// </summary>
    /// <param name="stripCode_">Nullable field value to be set</param>
    public void SetStripCode(ushort? stripCode_)
    {
        // The strip code is written as a ushort under field 1. Its range is therefore limited to
        // what the profile declares for that field.
        SetFieldValue(1, 0, stripCode_, Fit.SubfieldIndexMainField);
    }
    ///<summary>
    /// Retrieves the Tester field value
    ///</summary>
    /// <returns>Returns nullable GlucoseTester enum representing the Tester field</returns>
    public GlucoseTester? GetTester()
    {
        // The tester value is stored under field 2 and cast straight to the enum, so a raw value
        // with no named member still comes back as a numeric enum value.
        Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (GlucoseTester?)null : (GlucoseTester)val;
    }

    /// <summary>
    /// Set Tester field value
    /// </summary>
    /// <param name="tester_">Nullable field value to be set</param>
    public void SetTester(GlucoseTester? tester_)
    {
        SetFieldValue(2, 0, tester_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the SampleLocation field value
    ///</summary>
    /// <returns>Returns nullable GlucoseSampleLocation enum representing the SampleLocation field</returns>
    public GlucoseSampleLocation? GetSampleLocation()
    {
        // Sample location is field 3. The same cast rules apply as for the other enum fields.
        Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
        return (val == null) ? (GlucoseSampleLocation?)null : (GlucoseSampleLocation)val;
    }

    /// <summary>
    /// Set SampleLocation field value
    /// </summary>
    /// <param name="sampleLocation_">Nullable field value to be set</param>
    public void SetSampleLocation(GlucoseSampleLocation? sampleLocation_)
    {
        SetFieldValue(3, 0, sampleLocation_, Fit.SubfieldIndexMainField);
    }
    
    ///<summary>
    /// Retrieves the Checksum field value
    ///</summary>
    /// <returns>Returns nullable byte representing the Checksum field</returns>
    public byte? GetChecksum()
    {
        // Field 252 holds a single byte, and Convert.ToByte throws if the stored value exceeds
        // 255.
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
        // Field 251 is read and written like any other byte field. Nothing here relates its
        // content to the other fields.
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
