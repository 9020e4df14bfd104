namespace Dorleren.Omt.Service.Net
{
    /// <summary>
    /// Supported cache locations.
    /// </summary>
    public enum CacheType
    {
        /// <summary>
        /// The in-memory cache.
        /// </summary>
        Memory,

        /// <summary>
        /// The on-disk cache.
        /// </summary>
        Disk
    }
}
