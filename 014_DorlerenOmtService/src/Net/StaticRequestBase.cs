/*
 * Points requests at the configured static-content base URL rather than the sync host.
 */
using Dorleren.Omt.Service.Net;
using Dorleren.Omt.Service.Shared;

namespace Dorleren.Omt.Service.Net
{
    public abstract class StaticRequestBase<T> : RequestBase<T> where T : class, new()
    {
        protected override string BaseUrl => Overrides.StaticBaseUrl;
    }
}
