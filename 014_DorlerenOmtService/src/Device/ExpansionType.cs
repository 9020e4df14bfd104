namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// Unspecified comes first and so is the default zero value; None is a separate, explicit
    /// member.
    /// </summary>
    public enum ExpansionType
    {
        ///<summary>
        ///     Unspecified expansion type.
        ///</summary>
        Unspecified,
        ///<summary>
        ///     None expansion type
        ///</summary>
        None,
        ///<summary>
        ///     Full SD expansion type
        ///</summary>
        FullSD,
        ///<summary>
        ///     Micro SD expansion type
        ///</summary>
        MicroSD,
        ///<summary>
        ///     USB drive expansion type
        ///</summary>
        UsbDrive,
    }
}
