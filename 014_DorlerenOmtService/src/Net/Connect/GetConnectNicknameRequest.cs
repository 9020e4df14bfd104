/*
 * Describes an uncached GET that reads a device's display name by unit id and returns the raw
 * response text as the nickname.
 */
using System.Net.Http;
using Newtonsoft.Json;
using Dorleren.Omt.Service.Net;
using Dorleren.Omt.Util.Net.OAuth;
using System.Text;

namespace Dorleren.Omt.Service.Net.Connect
{
    public class GetConnectNicknameRequest : SyncRequestBase<GetConnectNicknameResponse>, IOAuthRequest
    {
        [JsonIgnore]
        public uint UnitId { get; set; }

        [JsonIgnore]
        public OAuthData OAuthData { get; set; }

        public override CacheLength CacheLength => CacheLength.None;

        protected override HttpMethod HttpMethod => HttpMethod.Get;

        /// <summary>
        /// A UnitId of 12345 gives "device-service/deviceregistration/device/name/12345".
        /// </summary>
        protected override string Url => $"device-service/deviceregistration/device/name/{this.UnitId}";

        /// <summary>
        /// The body is plain text rather than JSON, so this replaces the default JSON parsing; the
        /// bytes are decoded as UTF-8 without trimming.
        /// </summary>
        public override GetConnectNicknameResponse TranslateResponse(byte[] response)
        {
            return new GetConnectNicknameResponse { Nickname = Encoding.UTF8.GetString(response) };
        }
    }
}
