using System;

namespace Dynastream.Fit{
/// <summary>
/// Implements the Vector3InterCal profile message.
/// </summary>
public class Vector3InterCalMesg : Mesg
{
    #region Fields
    #endregion

    /// <summary>
    /// Field Numbers for <see cref="Vector3InterCalMesg"/>
    /// </summary>
    public sealed class FieldDefNum
    {
        /// <summary>
        /// MessageIndex uses number 254 and is declared first, but the numeric order is not
        /// affected.
        /// </summary>
        public const byte MessageIndex = 254;
        public const byte Force = 0;
        public const byte Pco = 1;
        public const byte Temperature = 2;
        public const byte NumPoints = 3;
        public const byte StrainOffset = 4;
        public const byte VexOffset = 5;
        public const byte FlexureAlign = 6;
        public const byte StrainMag = 7;
        public const byte Checksum = 252;
        public const byte Pad = 251;
        public const byte Invalid = Fit.FieldNumInvalid;
    }
    
    #region Constructors
    /// <summary>
    /// Builds an empty message from the profile definition for message number 255.
    /// </summary>
    public Vector3InterCalMesg() : base(Profile.GetMesg(255))
    {
    }

    /// <summary>
    /// Reuses an existing message so its fields can be read through these accessors.
    /// </summary>
    public Vector3InterCalMesg(Mesg mesg) : base(mesg)
    {
    }
    #endregion // Constructors

    #region Methods
    ///<summary>
    /// Retrieves the MessageIndex field
    ///</summary>
    /// <returns>Returns ushort representing the MessageIndex field</returns>
    public ushort? GetMessageIndex()
    {
        // MessageIndex is read from field 254 as a single ushort.
        Object val = GetFieldValue(254, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (ushort)Convert.ToUInt16(val);
    }
        
    /// <summary>
    /// Set MessageIndex field
    /// </summary>
    /// <param name="messageIndex_"> value </param>
    public void SetMessageIndex(ushort? messageIndex_)
    {
        SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the Force field
    ///</summary>
    /// <returns>Returns float representing the Force field</returns>
    public float? GetForce()
    {
        Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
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
    /// Retrieves the Pco field
    ///</summary>
    /// <returns>Returns float representing the Pco field</returns>
    public float? GetPco()
    {
        Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }
        
    /// <summary>
    /// Set Pco field
    /// </summary>
    /// <param name="pco_"> value </param>
    public void SetPco(float? pco_)
    {
        SetFieldValue(1, 0, pco_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the Temperature field
    ///</summary>
    /// <returns>Returns ushort representing the Temperature field</returns>
    public ushort? GetTemperature()
    {
        Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (ushort)Convert.ToUInt16(val);
    }
        
    /// <summary>
    /// Set Temperature field
    /// </summary>
    /// <param name="temperature_"> value </param>
    public void SetTemperature(ushort? temperature_)
    {
        SetFieldValue(2, 0, temperature_, Fit.SubfieldIndexMainField);
    }
        
    ///<summary>
    /// Retrieves the NumPoints field
    ///</summary>
    /// <returns>Returns ushort representing the NumPoints field</returns>
    public ushort? GetNumPoints()
    {
        // NumPoints is a scalar stored in its own field. The shown code does not tie it to
        // GetNumStrainOffset or the other array counts.
        Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (ushort)Convert.ToUInt16(val);
    }
        
    /// <summary>
    /// Set NumPoints field
    /// </summary>
    /// <param name="numPoints_"> value </param>
    public void SetNumPoints(ushort? numPoints_)
    {
        SetFieldValue(3, 0, numPoints_, Fit.SubfieldIndexMainField);
    }
        
    /// <returns>returns number of elements in field StrainOffset</returns>
    public int GetNumStrainOffset()
    {
        // Here StrainOffset is field 4, whereas Vector3CalMesg stores it at field 3. Use this
        // class's field numbers.
        return GetNumFieldValues(4, Fit.SubfieldIndexMainField);
    }

    /// <summary>
    /// Retrieves the StrainOffset field
    ///</summary>
    /// <param name="index"> index of StrainOffset element to retrieve</param>
    /// <returns>Returns short representing the StrainOffset field</returns>
    public short? GetStrainOffset(int index)
    {
        Object val = GetFieldValue(4, index, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (short)Convert.ToInt16(val);
    }
        
    /// <summary>
    /// Set StrainOffset field
    /// </summary>
    /// <param name="index"> index of StrainOffset element to retrieve</param>
    /// <param name="strainOffset_"> value </param>
    public void SetStrainOffset(int index, short? strainOffset_)
    {
        SetFieldValue(4, index, strainOffset_, Fit.SubfieldIndexMainField);
    }
        
    /// <returns>returns number of elements in field VexOffset</returns>
    public int GetNumVexOffset()
    {
        // VexOffset is field 5 here, not 9 as in Vector3CalMesg.
        return GetNumFieldValues(5, Fit.SubfieldIndexMainField);
    }

    /// <summary>
    /// Retrieves the VexOffset field
    ///</summary>
    /// <param name="index"> index of VexOffset element to retrieve</param>
    /// <returns>Returns ushort representing the VexOffset field</returns>
    public ushort? GetVexOffset(int index)
    {
        Object val = GetFieldValue(5, index, Fit.SubfieldIndexMainField);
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
        SetFieldValue(5, index, vexOffset_, Fit.SubfieldIndexMainField);
    }
        
    /// <returns>returns number of elements in field FlexureAlign</returns>
    public int GetNumFlexureAlign()
    {
        // Returns the number of FlexureAlign elements, as a bound for the index passed to
        // GetFlexureAlign.
        return GetNumFieldValues(6, Fit.SubfieldIndexMainField);
    }

    /// <summary>
    /// Retrieves the FlexureAlign field
    ///</summary>
    /// <param name="index"> index of FlexureAlign element to retrieve</param>
    /// <returns>Returns float representing the FlexureAlign field</returns>
    public float? GetFlexureAlign(int index)
    {
        Object val = GetFieldValue(6, index, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (float)Convert.ToSingle(val);
    }
        
    /// <summary>
    /// Set FlexureAlign field
    /// </summary>
    /// <param name="index"> index of FlexureAlign element to retrieve</param>
    /// <param name="flexureAlign_"> value </param>
    public void SetFlexureAlign(int index, float? flexureAlign_)
    {
        SetFieldValue(6, index, flexureAlign_, Fit.SubfieldIndexMainField);
    }
        
    /// <returns>returns number of elements in field StrainMag</returns>
    public int GetNumStrainMag()
    {
        // StrainMag holds ushort elements, unlike Mag in Vector3CalMesg, which holds floats.
        return GetNumFieldValues(7, Fit.SubfieldIndexMainField);
    }

    /// <summary>
    /// Retrieves the StrainMag field
    ///</summary>
    /// <param name="index"> index of StrainMag element to retrieve</param>
    /// <returns>Returns ushort representing the StrainMag field</returns>
    public ushort? GetStrainMag(int index)
    {
        Object val = GetFieldValue(7, index, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // Convert.ToUInt16 throws OverflowException for values outside 0 to 65535.
        return (ushort)Convert.ToUInt16(val);
    }
        
    /// <summary>
    /// Set StrainMag field
    /// </summary>
    /// <param name="index"> index of StrainMag element to retrieve</param>
    /// <param name="strainMag_"> value </param>
    public void SetStrainMag(int index, ushort? strainMag_)
    {
        SetFieldValue(7, index, strainMag_, Fit.SubfieldIndexMainField);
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
