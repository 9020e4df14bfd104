using System;

namespace Dynastream.Fit{
/// <summary>
/// Implements the Vector3Cal profile message.
/// </summary>
public class Vector3CalMesg : Mesg
{
    #region Fields
    #endregion

    /// <summary>
    /// Field Numbers for <see cref="Vector3CalMesg"/>
    /// </summary>
    public sealed class FieldDefNum
    {
        /// <summary>
        /// Field numbers must match the profile definition for message 257. Changing any of them
        /// makes these accessors read and write a different field.
        /// </summary>
        public const byte Force = 0;
        public const byte Temperature = 1;
        public const byte Handedness = 2;
        public const byte StrainOffset = 3;
        public const byte Align = 4;
        public const byte AdbMatrix = 5;
        /// <summary>
        /// Number 6 is not assigned in this message, so DbSlope follows AdbMatrix at 7.
        /// </summary>
        public const byte DbSlope = 7;
        public const byte DbOffset = 8;
        public const byte VexOffset = 9;
        public const byte GRange = 10;
        public const byte PedalWeight = 11;
        public const byte PedalPco = 12;
        public const byte Mag = 13;
        /// <summary>
        /// Checksum (252) and Pad (251) are declared out of numeric order. Only the number matters,
        /// not the order of declaration.
        /// </summary>
        public const byte Checksum = 252;
        public const byte Pad = 251;
        /// <summary>
        /// Used where a field number is required but none applies.
        /// </summary>
        public const byte Invalid = Fit.FieldNumInvalid;
    }
    
    #region Constructors
    /// <summary>
    /// Builds an empty message from the profile definition for message number 257, so field types
    /// and scaling come from that definition.
    /// </summary>
    public Vector3CalMesg() : base(Profile.GetMesg(257))
    {
    }

    /// <summary>
    /// Wraps a message already read or built, such as a generic decoded one, so its fields can be
    /// read through the typed accessors below.
    /// </summary>
    public Vector3CalMesg(Mesg mesg) : base(mesg)
    {
    }
    #endregion // Constructors

    #region Methods
    ///<summary>
    /// Retrieves the Force field
    ///</summary>
    /// <returns>Returns float representing the Force field</returns>
    public float? GetForce()
    {
        // A null value means the field is not present at index 0. It comes back as a null float
        // rather than zero.
        Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // Convert.ToSingle accepts whichever numeric type the stored value has.
        return (float)Convert.ToSingle(val);
    }
        
    /// <summary>
    /// Set Force field
    /// </summary>
    /// <param name="force_"> value </param>
    public void SetForce(float? force_)
    {
        SetFieldValue(0, 0, force_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the Temperature field
    ///</summary>
    /// <returns>Returns ushort representing the Temperature field</returns>
    public ushort? GetTemperature()
    {
        Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // Convert.ToUInt16 throws OverflowException if the stored value is negative or greater
        // than 65535.
        return (ushort)Convert.ToUInt16(val);
    }
        
    /// <summary>
    /// Set Temperature field
    /// </summary>
    /// <param name="temperature_"> value </param>
    public void SetTemperature(ushort? temperature_)
    {
        SetFieldValue(1, 0, temperature_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the Handedness field
    ///</summary>
    /// <returns>Returns nullable Side enum representing the Handedness field</returns>
    public Side? GetHandedness()
    {
        Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // The stored value is cast straight to Side, with no Convert step, unlike the numeric
        // getters.
        return (Side)val;
    }
        
    /// <summary>
    /// Set Handedness field
    /// </summary>
    /// <param name="handedness_"> value </param>
    public void SetHandedness(Side? handedness_)
    {
        // Passing null hands null to SetFieldValue, so the outcome depends on the base class.
        SetFieldValue(2, 0, handedness_, Fit.SubfieldIndexMainField);
    }
        
    /// <returns>returns number of elements in field StrainOffset</returns>
    public int GetNumStrainOffset()
    {
        // Returns how many values StrainOffset holds. Use it as the upper bound when calling
        // GetStrainOffset(index).
        return GetNumFieldValues(3, Fit.SubfieldIndexMainField);
    }

    /// <summary>
    /// Retrieves the StrainOffset field
    ///</summary>
    /// <param name="index"> index of StrainOffset element to retrieve</param>
    /// <returns>Returns short representing the StrainOffset field</returns>
    public short? GetStrainOffset(int index)
    {
        // Index selects one element of the array field. An index with no stored value returns
        // null.
        Object val = GetFieldValue(3, index, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // Convert.ToInt16 throws OverflowException outside -32768 to 32767.
        return (short)Convert.ToInt16(val);
    }
        
    /// <summary>
    /// Set StrainOffset field
    /// </summary>
    /// <param name="index"> index of StrainOffset element to retrieve</param>
    /// <param name="strainOffset_"> value </param>
    public void SetStrainOffset(int index, short? strainOffset_)
    {
        // Writes one element of the array. The index must be valid for the base SetFieldValue.
        SetFieldValue(3, index, strainOffset_, Fit.SubfieldIndexMainField);
    }
        
    /// <returns>returns number of elements in field Align</returns>
    public int GetNumAlign()
    {
        return GetNumFieldValues(4, Fit.SubfieldIndexMainField);
    }

    /// <summary>
    /// Retrieves the Align field
    ///</summary>
    /// <param name="index"> index of Align element to retrieve</param>
    /// <returns>Returns float representing the Align field</returns>
    public float? GetAlign(int index)
    {
        Object val = GetFieldValue(4, index, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }
        
    /// <summary>
    /// Set Align field
    /// </summary>
    /// <param name="index"> index of Align element to retrieve</param>
    /// <param name="align_"> value </param>
    public void SetAlign(int index, float? align_)
    {
        SetFieldValue(4, index, align_, Fit.SubfieldIndexMainField);
    }
        
    /// <returns>returns number of elements in field AdbMatrix</returns>
    public int GetNumAdbMatrix()
    {
        // Returns the element count of AdbMatrix. Iterate from 0 to this count minus 1.
        return GetNumFieldValues(5, Fit.SubfieldIndexMainField);
    }

    /// <summary>
    /// Retrieves the AdbMatrix field
    ///</summary>
    /// <param name="index"> index of AdbMatrix element to retrieve</param>
    /// <returns>Returns float representing the AdbMatrix field</returns>
    public float? GetAdbMatrix(int index)
    {
        Object val = GetFieldValue(5, index, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }
        
    /// <summary>
    /// Set AdbMatrix field
    /// </summary>
    /// <param name="index"> index of AdbMatrix element to retrieve</param>
    /// <param name="adbMatrix_"> value </param>
    public void SetAdbMatrix(int index, float? adbMatrix_)
    {
        SetFieldValue(5, index, adbMatrix_, Fit.SubfieldIndexMainField);
    }
        
    /// <returns>returns number of elements in field DbSlope</returns>
    public int GetNumDbSlope()
    {
        // DbSlope is field 7, not 6. This count is read for that field number.
        return GetNumFieldValues(7, Fit.SubfieldIndexMainField);
    }

    /// <summary>
    /// Retrieves the DbSlope field
    ///</summary>
    /// <param name="index"> index of DbSlope element to retrieve</param>
    /// <returns>Returns float representing the DbSlope field</returns>
    public float? GetDbSlope(int index)
    {
        Object val = GetFieldValue(7, index, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }
        
    /// <summary>
    /// Set DbSlope field
    /// </summary>
    /// <param name="index"> index of DbSlope element to retrieve</param>
    /// <param name="dbSlope_"> value </param>
    public void SetDbSlope(int index, float? dbSlope_)
    {
        SetFieldValue(7, index, dbSlope_, Fit.SubfieldIndexMainField);
    }
        
    /// <returns>returns number of elements in field DbOffset</returns>
    public int GetNumDbOffset()
    {
        // DbOffset elements are unsigned 16-bit values, unlike the float DbSlope elements.
        return GetNumFieldValues(8, Fit.SubfieldIndexMainField);
    }

    /// <summary>
    /// Retrieves the DbOffset field
    ///</summary>
    /// <param name="index"> index of DbOffset element to retrieve</param>
    /// <returns>Returns ushort representing the DbOffset field</returns>
    public ushort? GetDbOffset(int index)
    {
        Object val = GetFieldValue(8, index, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (ushort)Convert.ToUInt16(val);
    }
        
    /// <summary>
    /// Set DbOffset field
    /// </summary>
    /// <param name="index"> index of DbOffset element to retrieve</param>
    /// <param name="dbOffset_"> value </param>
    public void SetDbOffset(int index, ushort? dbOffset_)
    {
        SetFieldValue(8, index, dbOffset_, Fit.SubfieldIndexMainField);
    }
        
    /// <returns>returns number of elements in field VexOffset</returns>
    public int GetNumVexOffset()
    {
        return GetNumFieldValues(9, Fit.SubfieldIndexMainField);
    }

    /// <summary>
    /// Retrieves the VexOffset field
    ///</summary>
    /// <param name="index"> index of VexOffset element to retrieve</param>
    /// <returns>Returns ushort representing the VexOffset field</returns>
    public ushort? GetVexOffset(int index)
    {
        Object val = GetFieldValue(9, index, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (ushort)Convert.ToUInt16(val);
    }
        
    /// <summary>
    /// Set VexOffset field
    /// </summary>
    /// <param name="index"> index of VexOffset element to retrieve</param>
    /// <param name="vexOffset_"> value </param>
    public void SetVexOffset(int index, ushort? vexOffset_)
    {
        SetFieldValue(9, index, vexOffset_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the GRange field
    ///</summary>
    /// <returns>Returns byte representing the GRange field</returns>
    public byte? GetGRange()
    {
        // GRange is read as a single byte at index 0.
        Object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // Convert.ToByte throws OverflowException outside 0 to 255.
        return (byte)Convert.ToByte(val);
    }
        
    /// <summary>
    /// Set GRange field
    /// </summary>
    /// <param name="gRange_"> value </param>
    public void SetGRange(byte? gRange_)
    {
        SetFieldValue(10, 0, gRange_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the PedalWeight field
    ///</summary>
    /// <returns>Returns float representing the PedalWeight field</returns>
    public float? GetPedalWeight()
    {
        Object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }
        
    /// <summary>
    /// Set PedalWeight field
    /// </summary>
    /// <param name="pedalWeight_"> value </param>
    public void SetPedalWeight(float? pedalWeight_)
    {
        SetFieldValue(11, 0, pedalWeight_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the PedalPco field
    ///</summary>
    /// <returns>Returns float representing the PedalPco field</returns>
    public float? GetPedalPco()
    {
        Object val = GetFieldValue(12, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }
        
    /// <summary>
    /// Set PedalPco field
    /// </summary>
    /// <param name="pedalPco_"> value </param>
    public void SetPedalPco(float? pedalPco_)
    {
        SetFieldValue(12, 0, pedalPco_, Fit.SubfieldIndexMainField);
    }
        
    /// <returns>returns number of elements in field Mag</returns>
    public int GetNumMag()
    {
        return GetNumFieldValues(13, Fit.SubfieldIndexMainField);
    }

    /// <summary>
    /// Retrieves the Mag field
    ///</summary>
    /// <param name="index"> index of Mag element to retrieve</param>
    /// <returns>Returns float representing the Mag field</returns>
    public float? GetMag(int index)
    {
        Object val = GetFieldValue(13, index, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }
        
    /// <summary>
    /// Set Mag field
    /// </summary>
    /// <param name="index"> index of Mag element to retrieve</param>
    /// <param name="mag_"> value </param>
    public void SetMag(int index, float? mag_)
    {
        SetFieldValue(13, index, mag_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the Checksum field
    ///</summary>
    /// <returns>Returns byte representing the Checksum field</returns>
    public byte? GetChecksum()
    {
        // Field 252 is read as a single byte.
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
        // Field 251 is read as a single byte.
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
