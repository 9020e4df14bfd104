/*
 * Describes an authenticated POST that stores the account's device-sync consent. It sends a system
 * actor header and a JSON key/value body built by hand.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Dorleren.Omt.Util.Net.OAuth;
using Dorleren.Omt.Service.Net;

namespace Dorleren.Omt.Service.Net.Connect
{
    public class SetAccountDeviceSyncRequest : SyncRequestBase<SetAccountDeviceSyncResponse>, IOAuthRequest
    {
        public bool Consented { get; set; }

        public OAuthData OAuthData { get; set; }

        protected override Dictionary<string, string> AdditionalHeaders => new Dictionary<string, string>()
        {
            ["X-actor"] = "SYSTEM"
        };

        /// <summary>
        /// A non-null value makes the base call GetHttpContent and then label the body as JSON.
        /// </summary>
        protected override MediaTypeHeaderValue ContentTypeHeader { get; } = JsonContentType;

        protected override HttpMethod HttpMethod => HttpMethod.Post;

        /// <summary>
        /// The leading slash makes the URI resolve from the host root, so any path part of the sync
        /// base URL is dropped.
        /// </summary>
        protected override string Url => "/userpreference-service/";

        /// <summary>
        /// bool.ToString capitalises, so the body is {"key":"account.deviceSync","value":"True"} or
        /// "False", with the value as a string.
        /// </summary>
        protected override HttpContent GetHttpContent()
        {
            var content = new Dictionary<string, string>
            {
                ["key"] = "account.deviceSync",
                ["value"] = this.Consented.ToString()
            };
            return new StringContent(JsonConvert.SerializeObject(content));
        }
    }
}
