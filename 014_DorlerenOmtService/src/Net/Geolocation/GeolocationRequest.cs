/*
 * Describes an unauthenticated GET to a separately configured geolocation host that returns the
 * caller's country. The result may be kept for a day.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Dorleren.Omt.Service.Net;
using Dorleren.Omt.Service.Shared;

namespace Dorleren.Omt.Service.Net.Geolocation
{
    public class GeolocationRequest : RequestBase<GeolocationResponse>
    {
        public override CacheLength CacheLength => CacheLength.Day;

        protected override MediaTypeWithQualityHeaderValue AcceptHeader => AcceptJson;

        protected override string BaseUrl => Overrides.GeolocationBaseUrl;

        protected override HttpMethod HttpMethod => HttpMethod.Get;

        protected override string Url => $"geolocation/whereami/akamai";

        /// <summary>
        /// The request has no parameters, so all instances are equal and share the hash of the
        /// constant Url.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is GeolocationRequest;
        }

        public override int GetHashCode() => Url.GetHashCode();
    }
}
