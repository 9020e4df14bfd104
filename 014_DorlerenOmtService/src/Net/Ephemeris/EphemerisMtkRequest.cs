/*
 * Requests a chosen number of ephemeris segments as JSON and merges them into one byte array. The
 * service returns a list of base64 entries, which are decoded and appended in list order. The
 * request authenticates either with a bearer token or with unit identification headers, never
 * both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Dorleren.Omt.Service.Net;
using Dorleren.Omt.Shared.Net.OAuth;

namespace Dorleren.Omt.Service.Net.Ephemeris
{
    public class EphemerisMtkRequest : GcsRequestBase<EphemerisResponse>
    {
        public int Segments { get; set; }
        public string UnitId { get; set; }
        public string SoftwarePartNumber { get; set; }
        public ITServicesToken ITOAuthToken { get; set; }

        protected override MediaTypeWithQualityHeaderValue AcceptHeader => AcceptJson;

        /// <summary>
        /// With a token present only Authorization is sent; without one, the unit id and software
        /// part number headers are sent instead.
        /// </summary>
        protected override Dictionary<string, string> AdditionalHeaders
        {
            get
            {
                if (ITOAuthToken != null)
                {
                    return new Dictionary<string, string> { ["Authorization"] = "Bearer " + ITOAuthToken.AccessToken };
                }
                return new Dictionary<string, string>()
                {
                    ["X-Dorleren-Unit-ID"] = UnitId,
                    ["X-Dorleren-SW-Part-Number"] = SoftwarePartNumber
                };
            }
        }

        protected override HttpMethod HttpMethod => HttpMethod.Get;

        /// <summary>
        /// Segments = 4 gives "ephemeris/cpe/mtk/segments?segments=4".
        /// </summary>
        protected override string Url => "ephemeris/cpe/mtk/segments?segments=" + Segments;

        /// <summary>
        /// Two entries decoding to 3 and 5 bytes give an 8-byte Data, first entry first; a null or
        /// empty list leaves Data null; GpsHours is read but unused; invalid base64 throws
        /// FormatException.
        /// </summary>
        public override EphemerisResponse TranslateResponse(byte[] response)
        {
            var serviceEphm = JsonConvert.DeserializeObject<List<EphemerisMtkResponseDto>>(System.Text.Encoding.UTF8.GetString(response), DefaultJsonSerializerSettings.Settings);
            var ephemerisResponse = new EphemerisResponse();
            if (serviceEphm != null && serviceEphm.Any())
            {
                using (var stream = new MemoryStream())
                {
                    foreach (var segment in serviceEphm)
                    {
                        var bytes = Convert.FromBase64String(segment.DataString);
                        stream.Write(bytes, 0, bytes.Length);
                    }
                     ephemerisResponse.Data = stream.ToArray();
                }
            }

            return ephemerisResponse;
        }

        /// <summary>
        /// Equality and hashing depend only on Segments, because the headers do not appear in Url.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is EphemerisMtkRequest request &&
                   string.Equals(Url, request.Url);
        }

        public override int GetHashCode() => Url.GetHashCode();
    }
}
