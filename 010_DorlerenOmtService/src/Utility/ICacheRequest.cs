using System.ComponentModel;

namespace Dorleren.Omt.Service.Utility
{
    /// <summary>
    /// Interface for messages that contain settings related to if they should be cached
    /// </summary>
    public interface ICacheRequest
    {
        /// <summary>
        /// Gets the cache level for the request
        /// </summary>
        RequestCacheLevel CacheLevel { get; }
    }

    /// <summary>
    /// How much each request to the UPS server should be cached so we don't
    /// over hit the UPS API.
    /// </summary>
    [DefaultValue(RequestCacheLevel.AllowCache)]
    public enum RequestCacheLevel
    {
        /// <summary>
        /// Allow the service to cache and use results from this server for normal processing.
        /// </summary>
        AllowCache,
        /// <summary>
        /// Do not keep the response from this request in the cache.
        /// </summary>
        NoCache
    }
}
