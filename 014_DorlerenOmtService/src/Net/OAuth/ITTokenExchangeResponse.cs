/*
 * Maps the token exchange reply onto public fields that Newtonsoft fills by their JsonProperty
 * names.
 */
using Newtonsoft.Json;

namespace Dorleren.Omt.Service.Net.OAuth
{
    public class ITTokenExchangeResponse
    {
        [JsonProperty("accessToken")]
        public string AccessToken;
        [JsonProperty("tokenType")]
        public string TokenType;
        [JsonProperty("refreshToken")]
        public string RefreshToken;
        /// <summary>
        /// Read as a long, while refreshTokenExpiresIn below is kept as a string.
        /// </summary>
        [JsonProperty("expiresIn")]
        public long TokenExpiresIn;
        [JsonProperty("scope")]
        public string Scope;
        [JsonProperty("refreshTokenExpiresIn")]
        public string RefreshTokenExpiresIn;
        [JsonProperty("customerId")]
        public string CustomerId;
    }
}
