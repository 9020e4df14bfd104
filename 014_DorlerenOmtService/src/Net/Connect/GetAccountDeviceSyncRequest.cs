/*
 * Describes a GET request that reads the account's device-sync preference and returns it as a key
 * and boolean value pair.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Dorleren.Omt.Util.Net.OAuth;
using Newtonsoft.Json;
using Dorleren.Omt.Service.Net;

namespace Dorleren.Omt.Service.Net.Connect
{
    public class GetAccountDeviceSyncRequest : SyncRequestBase<GetAccountDeviceSyncResponse>, IOAuthRequest
    {
        [JsonIgnore]
        public OAuthData OAuthData { get; set; }

        protected override MediaTypeWithQualityHeaderValue AcceptHeader => AcceptJson;

        protected override HttpMethod HttpMethod => HttpMethod.Get;

        protected override string Url => "/userpreference-service/account.deviceSync";

        /// <summary>
        /// Every instance equals every other, whatever its OAuthData, and the hash comes from the
        /// constant Url, so the two stay consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is GetAccountDeviceSyncRequest;
        }

        public override int GetHashCode() => Url.GetHashCode();
    }
}
