/*
 * Supplies RequestBase subclasses their base URL, read from Overrides.GcsBaseUrl on each access.
 */
using Dorleren.Omt.Service.Shared;

namespace Dorleren.Omt.Service.Net
{
    public abstract class GcsRequestBase<T> : RequestBase<T> where T : class, new()
    {
        protected override string BaseUrl => Overrides.GcsBaseUrl;
    }
}
