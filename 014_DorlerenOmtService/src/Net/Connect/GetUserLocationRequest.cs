/*
 * Describes an authenticated GET for the user's profile location. The token is fixed when the
 * object is built, and the result may be kept for a day.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Dorleren.Omt.Util.Net.OAuth;
using Newtonsoft.Json;
using Dorleren.Omt.Service.Net;

namespace Dorleren.Omt.Service.Net.Connect
{
    public class GetUserLocationRequest : SyncRequestBase<GetUserLocationResponse>, IOAuthRequest
    {
        /// <summary>
        /// Get-only, so only the constructor can set it; a request cannot be given a different
        /// token later.
        /// </summary>
        public OAuthData OAuthData { get; }

        public override CacheLength CacheLength => CacheLength.Day;

        protected override MediaTypeWithQualityHeaderValue AcceptHeader => AcceptJson;

        protected override HttpMethod HttpMethod => HttpMethod.Get;

        protected override string Url => "userprofile-service/userprofile/location";

        public GetUserLocationRequest(OAuthData oAuthData)
        {
            OAuthData = oAuthData;
        }
        
        /// <summary>
        /// Equality compares only the tokens, so two requests built with the same token are
        /// interchangeable; two null OAuthData values also match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is GetUserLocationRequest request)
            {
                return string.Equals(this.OAuthData?.Token, request.OAuthData?.Token);
            }
            return false;
        }

        public override int GetHashCode() => this.OAuthData?.GetHashCode() * 397 ?? 0;
    }
}
