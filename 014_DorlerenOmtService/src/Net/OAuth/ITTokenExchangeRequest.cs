/*
 * Describes a POST that trades a Connect access token for an IT services token, using a fixed
 * client id.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Dorleren.Omt.Service.Net;
using Dorleren.Omt.Util.Net.OAuth;

namespace Dorleren.Omt.Service.Net.OAuth
{
    public class ITTokenExchangeRequest : ITServicesRequestBase<ITTokenExchangeResponse>, IOAuthRequest
    {
        /// <summary>
        /// Read through from OAuthData, so it throws NullReferenceException during serialization,
        /// Equals or GetHashCode if OAuthData is null.
        /// </summary>
        [JsonProperty("connectAccessToken")]
        public string ConnectAccessToken => OAuthData.Token;

        [JsonProperty("itOAuthClientId")]
        public string ITOAuthClientId => "YOUR_IT_OAUTH_CLIENT_ID";

        /// <summary>
        /// Kept out of the JSON, so only the token string and the client id are serialized.
        /// </summary>
        [JsonIgnore]
        public OAuthData OAuthData { get; set; }

        protected override MediaTypeWithQualityHeaderValue AcceptHeader => AcceptJson;

        protected override MediaTypeHeaderValue ContentTypeHeader => JsonContentType;

        protected override HttpMethod HttpMethod => HttpMethod.Post;

        protected override string Url => "oauthTokenExchangeService/connectToIT";

        /// <summary>
        /// Requests holding the same Connect token are equal; the client id is constant, so it
        /// plays no part.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ITTokenExchangeRequest request &&
                   string.Equals(ConnectAccessToken, request.ConnectAccessToken);
        }

        public override int GetHashCode() => ConnectAccessToken.GetHashCode();
    }
}
