namespace Dorleren.Omt.Service.Net
{
    /// <summary>
    /// How long the answer to a request may be kept in the cache.
    /// </summary>
    public enum CacheLength
    {
        None,
        Day,
        Week
    }
}
