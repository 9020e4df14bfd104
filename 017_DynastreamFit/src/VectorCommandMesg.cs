using System;

namespace Dynastream.Fit{
/// <summary>
/// Implements the VectorCommand profile message.
/// </summary>
public class VectorCommandMesg : Mesg
{
    #region Fields
    #endregion

    /// <summary>
    /// Field Numbers for <see cref="VectorCommandMesg"/>
    /// </summary>
    public sealed class FieldDefNum
    {
        public const byte Id = 0;
        public const byte Checksum = 252;
        public const byte Pad = 251;
        public const byte Invalid = Fit.FieldNumInvalid;
    }
    
    #region Constructors
    /// <summary>
    /// Builds an empty message from the profile definition for message number 111.
    /// </summary>
    public VectorCommandMesg() : base(Profile.GetMesg(111))
    {
    }

    /// <summary>
    /// Wraps an existing message so its command fields can be read through the typed accessors.
    /// </summary>
    public VectorCommandMesg(Mesg mesg) : base(mesg)
    {
    }
    #endregion // Constructors

    #region Methods
    ///<summary>
    /// Retrieves the Id field
    ///</summary>
    /// <returns>Returns nullable VectorCommand enum representing the Id field</returns>
    public VectorCommand? GetId()
    {
        // Reads the single command id from field 0.
        Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
        if(val == null)
        {
            return null;
        }
        // The stored value is cast directly to VectorCommand. No Convert step is applied, unlike
        // the Checksum and Pad getters.
        return (VectorCommand)val;
    }
        
    /// <summary>
    /// Set Id field
    /// </summary>
    /// <param name="id_"> value </param>
    public void SetId(VectorCommand? id_)
    {
        // A null id is passed through to SetFieldValue unchanged.
        SetFieldValue(0, 0, id_, Fit.SubfieldIndexMainField);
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
