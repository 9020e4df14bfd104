using System;

namespace Dynastream.Fit{
/// <summary>
/// Implements the Vector3InterCalSample profile message.
/// </summary>
public class Vector3InterCalSampleMesg : Mesg
{
    #region Fields
    #endregion

    /// <summary>
    /// Field Numbers for <see cref="Vector3InterCalSampleMesg"/>
    /// </summary>
    public sealed class FieldDefNum
    {
        public const byte Accel = 0;
        public const byte Bridge = 1;
        public const byte Checksum = 252;
        public const byte Pad = 251;
        public const byte Invalid = Fit.FieldNumInvalid;
    }
    
    #region Constructors
    /// <summary>
    /// Builds an empty message from the profile definition for message number 256.
    /// </summary>
    public Vector3InterCalSampleMesg() : base(Profile.GetMesg(256))
    {
    }

    /// <summary>
    /// Wraps an existing message so its sample arrays can be read through the typed accessors.
    /// </summary>
    public Vector3InterCalSampleMesg(Mesg mesg) : base(mesg)
    {
    }
    #endregion // Constructors

    #region Methods
    /// <returns>returns number of elements in field Accel</returns>
    public int GetNumAccel()
    {
        // Returns the number of Accel values stored. Use it before indexing GetAccel.
        return GetNumFieldValues(0, Fit.SubfieldIndexMainField);
    }

    /// <summary>
    /// Retrieves the Accel field
    ///</summary>
    /// <param name="index"> index of Accel element to retrieve</param>
    /// <returns>Returns short representing the Accel field</returns>
    public short? GetAccel(int index)
    {
        // Returns null when no value is stored at the given index.
        Object val = GetFieldValue(0, index, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // Convert.ToInt16 throws OverflowException when the value falls outside the short range.
        return (short)Convert.ToInt16(val);
    }
        
    /// <summary>
    /// Set Accel field
    /// </summary>
    /// <param name="index"> index of Accel element to retrieve</param>
    /// <param name="accel_"> value </param>
    public void SetAccel(int index, short? accel_)
    {
        SetFieldValue(0, index, accel_, Fit.SubfieldIndexMainField);
    }
        
    /// <returns>returns number of elements in field Bridge</returns>
    public int GetNumBridge()
    {
        // Returns the number of Bridge values. The shown code does not require it to equal the
        // Accel count.
        return GetNumFieldValues(1, Fit.SubfieldIndexMainField);
    }

    /// <summary>
    /// Retrieves the Bridge field
    ///</summary>
    /// <param name="index"> index of Bridge element to retrieve</param>
    /// <returns>Returns short representing the Bridge field</returns>
    public short? GetBridge(int index)
    {
        Object val = GetFieldValue(1, index, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        return (short)Convert.ToInt16(val);
    }
        
    /// <summary>
    /// Set Bridge field
    /// </summary>
    /// <param name="index"> index of Bridge element to retrieve</param>
    /// <param name="bridge_"> value </param>
    public void SetBridge(int index, short? bridge_)
    {
        SetFieldValue(1, index, bridge_, Fit.SubfieldIndexMainField);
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
