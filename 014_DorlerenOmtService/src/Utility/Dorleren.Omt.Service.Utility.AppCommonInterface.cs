/*
 * Declares a described hyperlink and a request cache level. default(RequestCacheLevel) is
 * AllowCache, its zero value, which matches its DefaultValue attribute.
 */
using System;
using System.ComponentModel;

namespace Dorleren.Omt.Service.Utility
{
    public interface IHyperlink
    {
        string Description { get; }
        Uri Url { get; }
    }

    [DefaultValue(RequestCacheLevel.AllowCache)]
    public enum RequestCacheLevel
    {
        AllowCache,
        NoCache
    }

    public interface ICacheRequest
    {
        RequestCacheLevel CacheLevel { get; }
    }
}
