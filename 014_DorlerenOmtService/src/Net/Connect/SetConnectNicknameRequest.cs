/*
 * Describes an authenticated PUT that renames a device; the response body is ignored.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Dorleren.Omt.Service.Net;
using Dorleren.Omt.Util.Net.OAuth;

namespace Dorleren.Omt.Service.Net.Connect
{
    public class SetConnectNicknameRequest : SyncRequestBase, IOAuthRequest
    {
        /// <summary>
        /// With no GetHttpContent override, the base serializes this object, and this is written
        /// under "displayName".
        /// </summary>
        [JsonProperty("displayName")]
        public string Nickname { get; set; }

        /// <summary>
        /// Marked to stay out of the body, because it is carried in the URL path instead.
        /// </summary>
        [JsonIgnore]
        public uint UnitId { get; set; }
        [JsonIgnore]
        public OAuthData OAuthData { get; set; }

        public override CacheLength CacheLength => CacheLength.None;

        protected override MediaTypeHeaderValue ContentTypeHeader => JsonContentType;

        protected override HttpMethod HttpMethod => HttpMethod.Put;

        protected override string Url => $"device-service/deviceregistration/device/{this.UnitId}";

        /// <summary>
        /// Whatever the service returns, the caller always gets an empty JObject.
        /// </summary>
        public override JObject TranslateResponse(byte[] response)
        {
            return new JObject();
        }
    }
}
