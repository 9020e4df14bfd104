using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Consent
{
    public interface IConsentService
    {
        Task<string> GetClientIdAsync(); 
        /// <summary>
        /// Null means the state could not be determined. Set useCache to false to force a fresh
        /// read.
        /// </summary>
        Task<ConsentState?> GetConsentAsync(ConsentType consentType, bool useCache = true);
        Task<SetConsentResponse> SetConsentAsync(SetConsentRequest request);
        Task<ConsentContent> GetContentAsync(ConsentType consentType, ConsentState consentState);
    }
}
