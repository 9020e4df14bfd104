/*
 * Fetches a static JSON file that maps keys to minimum ages and turns it into a dictionary. The
 * result is kept on disk for a week.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Dorleren.Omt.Service.Net;

namespace Dorleren.Omt.Service.Net.Connect
{
    public class MinimumAgeRequest : StaticRequestBase<MinimumAgeResponse>
    {
        public override CacheLength CacheLength => CacheLength.Week;

        public override CacheType CacheType => CacheType.Disk;

        protected override MediaTypeWithQualityHeaderValue AcceptHeader => AcceptJson;

        protected override HttpMethod HttpMethod => HttpMethod.Get;

        protected override string Url => "com.dorleren.sso/createAccount/countryAgeMapping.json";

        /// <summary>
        /// The body is decoded as UTF-8 and read as a flat string-to-int object, so {"k": 16}
        /// yields MinimumAges["k"] == 16; a literal null body leaves MinimumAges null.
        /// </summary>
        public override MinimumAgeResponse TranslateResponse(byte[] response)
        {
            var responseContent = System.Text.Encoding.UTF8.GetString(response);
            return new MinimumAgeResponse
            {
                MinimumAges = JsonConvert.DeserializeObject<Dictionary<string, int>>(responseContent)
            };
        }

        /// <summary>
        /// The Url is constant, so every instance equals every other.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is MinimumAgeRequest request &&
                   string.Equals(Url, request.Url);
        }

        public override int GetHashCode() => Url.GetHashCode();
    }
}
