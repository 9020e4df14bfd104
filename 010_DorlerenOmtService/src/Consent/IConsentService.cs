using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Consent
{
    /// <summary>
    /// XAPP SDK interface definition of a class that is used to track user consents
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IConsentService
    {
        /// <summary>
        /// Returns Client ID determined by OMT for consent request
        /// </summary>
        /// <returns> The client ID being used for consent authentication</returns>
        [OperationContract]
        Task<string> GetClientIdAsync();

        /// <summary>
        /// Gets a users current consent for a specific consent type
        /// </summary>
        /// <param name="request"> A request object which includes the consent type to check and the language preference level of the desired text</param>
        /// <returns>The users consent state for the request consent type. Returns <see langword="null"/> if the user has never provided consent.</returns>
        /// <remarks>
        /// Consent objects are versioned and consent states are associated with each version. This API will return the most recent consent status for the current consent version
        /// </remarks>
        [OperationContract]
        Task<ConsentState?> GetConsentAsync(GetConsentRequest request);

        /// <summary>
        /// Sets a users consent state for a specific consent type
        /// </summary>
        /// <param name="request"> A request object which includes the consent type to set and the consent state to record as the users selection for this specific consent type and version if applicable</param>
        /// <returns>Whether or not setting the users consent succeeded</returns>
        [OperationContract]
        Task<bool> SetConsentAsync(SetConsentRequest request);

        /// <summary>
        /// Gets the content for a specific consent type
        /// </summary>
        /// <param name="consentType"> The consent type which the corresponding consent content is requested</param>
        /// <param name="consentState"> The consent state which the corresponding consent content is requested</param>
        /// <returns>Consent content which corresponds to the consent type requested. Returns <see langword="null"/> if no content is available</returns>
        [OperationContract]
        Task<ConsentContent> GetContentAsync(ConsentType consentType, ConsentState consentState);
    }

}
