/*
 * Describes an authenticated GET that fetches the signed-in user's profile: user id, user name and
 * email address.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Dorleren.Omt.Util.Net.OAuth;
using Newtonsoft.Json;
using Dorleren.Omt.Service.Net;

namespace Dorleren.Omt.Service.Net.Connect
{
    public class GetConnectAccountRequest : SyncRequestBase<GetConnectAccountResponse>, IOAuthRequest
    {
        public OAuthData OAuthData { get; set; }

        protected override MediaTypeWithQualityHeaderValue AcceptHeader => AcceptJson;

        protected override HttpMethod HttpMethod => HttpMethod.Get;

        protected override string Url => "userprofile-service/userprofile/userProfileBase";

        /// <summary>
        /// Two requests are equal when their OAuthData tokens match; two requests that both have
        /// null OAuthData also count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is GetConnectAccountRequest request)
            {
                return string.Equals(this.OAuthData?.Token, request.OAuthData?.Token);
            }
            return false;
        }

        /// <summary>
        /// Null OAuthData hashes to 0.
        /// </summary>
        public override int GetHashCode() => this.OAuthData?.GetHashCode() * 397 ?? 0;
    }
}
