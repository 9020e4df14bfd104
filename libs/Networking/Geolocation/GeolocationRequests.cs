/*
 * Asks the geolocation service at LegacyOverrides.GeolocationBaseUrl for this computer's country
 * through the inherited GET helper, and hands back just the country text.
 */
using System.Threading.Tasks;

namespace Networking.Geolocation
{
    /// <summary>
    /// The country this computer is in, as the geolocation service sees it.
    /// </summary>
    public interface IGeolocationRequests
    {
        Task<string> GetGeolocationAsync();
    }

    public class GeolocationRequests : ServiceClient, IGeolocationRequests
    {
        public GeolocationRequests(ClientInfo clientInfo)
            : base(LegacyOverrides.GeolocationBaseUrl, clientInfo)
        {
        }

        /// <summary>
        /// When GetAsync yields null, the null-conditional read returns null instead of throwing.
        /// </summary>
        public async Task<string> GetGeolocationAsync() =>
            (await GetAsync<GeolocationCountry>("geolocation").ConfigureAwait(false))?.Country;

        /// <summary>
        /// Shape of the answer's JSON; Country is the only value this client reads from it.
        /// </summary>
        private class GeolocationCountry
        {
            public string Country { get; set; }
        }
    }
}
