/*
 * Session-bound WCF contract for consent: fetch a client id, read a consent state as a nullable
 * value (optionally with useCache set to false), set consent, and fetch content for a consent type
 * and state.
 */
using System.ServiceModel;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Consent
{
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IConsentService
    {
        [OperationContract]
        Task<string> GetClientIdAsync(); 
        [OperationContract]
        Task<ConsentState?> GetConsentAsync(ConsentType consentType, bool useCache = true);
        [OperationContract]
        Task<SetConsentResponse> SetConsentAsync(SetConsentRequest request);
        [OperationContract]
        Task<ConsentContent> GetContentAsync(ConsentType consentType, ConsentState consentState);
    }
}
