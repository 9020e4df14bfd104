using System.Threading.Tasks;
using RestSharp;

namespace Networking.Connect
{
    /// <summary>
    /// The consents of the unit's Connect user (their state read and set with the unit's Connect sign-in) and the
    /// consent texts, which any caller may read. Consent types and states are the service's own names (e.g.
    /// DI_CONNECT_UPLOAD, GRANTED).
    /// </summary>
    public interface IConsentClient
    {
        Task<string> GetConsentStateAsync(string consentType);

        Task<RestResponse> SetConsentAsync(string consentType, bool consented, string version, string locale, bool clientInitiated, string passwordChallengeToken);

        Task<T> GetContentAsync<T>(string consentType, string consentState, string locale);
    }

    public class ConsentClient : ConnectClient, IConsentClient
    {
        public ConsentClient(ClientInfo clientInfo, IAuthDataProvider authDataProvider, UnitId unitId = null)
            : base(clientInfo, authDataProvider, unitId)
        {
        }

        public async Task<string> GetConsentStateAsync(string consentType) =>
            (await GetAsync<ConsentStateDto>($"consent-service/consents/{consentType}").ConfigureAwait(false))?.State;

        public Task<RestResponse> SetConsentAsync(string consentType, bool consented, string version, string locale, bool clientInitiated, string passwordChallengeToken) =>
            SendAsync(Method.Put, $"consent-service/consents/{consentType}", new { consented, version, locale, clientInitiated, passwordChallengeToken }, null);

        public Task<T> GetContentAsync<T>(string consentType, string consentState, string locale) =>
            GetAsync<T>($"consent-service/consents/{consentType}/content", ("state", consentState), ("locale", locale));

        private class ConsentStateDto
        {
            public string State { get; set; }
        }
    }
}
