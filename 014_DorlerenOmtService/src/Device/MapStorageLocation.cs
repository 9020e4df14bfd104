namespace Dorleren.Omt.Service.Device
{
    ///<summary>
    ///     Describes how maps are stored on newer devices. Not supported on older
    ///     devices. <br />
    ///     Note: This is different from the MarketSegment's MapStorageLocation
    ///     which is obsolete.
    ///</summary>
    public enum MapStorageLocation
    {
        ///<summary>
        ///     MapStorageLocation not specified.
        ///</summary>
        Unspecified,

        ///<summary>
        ///     MapStorageLocation unknown.
        ///</summary>
        Unknown,

        ///<summary>
        ///     Maps are stored in internal memory.
        ///</summary>
        Internal,

        ///<summary>
        ///     Maps are stored on removable media.
        ///</summary>
        RemovableMedia
    }
}
