/*
 * Requests ephemeris data for a given coverage value and hands back the response bytes untouched.
 * Like the segment-based request, it authenticates either with a bearer token or, when no token is
 * set, with the unit id and software part number headers.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Dorleren.Omt.Service.Net;
using Dorleren.Omt.Shared.Net.OAuth;

namespace Dorleren.Omt.Service.Net.Ephemeris
{
    public class EphemerisSonyRequest : GcsRequestBase<EphemerisResponse>
    {
        public string Coverage { get; set; }

        public string UnitId { get; set; }
        public string SoftwarePartNumber { get; set; }
        public ITServicesToken ITOAuthToken { get; set; }

        protected override MediaTypeWithQualityHeaderValue AcceptHeader => AcceptJson;

        protected override Dictionary<string, string> AdditionalHeaders
        {
            get
            {
                if (ITOAuthToken != null)
                {
                    return new Dictionary<string, string> { ["Authorization"] = "Bearer " + ITOAuthToken.AccessToken };
                }
                return new Dictionary<string, string>
                {
                    ["X-Dorleren-Unit-ID"] = UnitId,
                    ["X-Dorleren-SW-Part-Number"] = SoftwarePartNumber
                };
            }
        }

        protected override HttpMethod HttpMethod => HttpMethod.Get;

        /// <summary>
        /// A null Coverage becomes an empty string here, giving "ephemeris/cpe/sony?coverage=".
        /// </summary>
        protected override string Url => "ephemeris/cpe/sony?coverage=" + Coverage;

        /// <summary>
        /// JSON is asked for in Accept, yet the bytes are stored exactly as received, with no
        /// decoding or parsing.
        /// </summary>
        public override EphemerisResponse TranslateResponse(byte[] response)
        {
            var ephemerisResponse = new EphemerisResponse { Data = response };
            return ephemerisResponse;
        }

        /// <summary>
        /// Only Coverage takes part, so requests with different tokens or unit ids compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is EphemerisSonyRequest request &&
                   string.Equals(Url, request.Url);
        }

        public override int GetHashCode() => Url.GetHashCode();
    }


}
