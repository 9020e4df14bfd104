/*
 * Makes requests authenticated and aims them at the sync base URL; the non-generic form fixes the
 * result type to JObject.
 */
using Dorleren.Omt.Service.Net;
using Dorleren.Omt.Service.Shared;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dorleren.Omt.Service.Net
{
    public abstract class SyncRequestBase : SyncRequestBase<JObject>
    { }

    public abstract class SyncRequestBase<T>: RequestBase<T> where T : class, new()
    {
        [JsonIgnore]
        public override bool RequiresAuthentication { get; } = true;

        protected override string BaseUrl => Overrides.SyncBaseUrl;
    }
}
