namespace Dorleren.Omt.Device.IO
{
    /// <summary>
    ///     Describes where device files are stored.
    /// </summary>
    public enum StorageLocation
    {
        /// <summary>
        /// Files stored in the device's internal storage.
        /// </summary>
        Internal = 0,

        /// <summary>
        /// Files stored on removable SD cards.
        /// </summary>
        Sd = 1
    }
}
