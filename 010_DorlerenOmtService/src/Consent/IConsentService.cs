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

    /// <summary>
    /// Indicates a users previous selection for a given consent
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ConsentState
    {
        /// <summary>
        /// User has granted consent
        /// </summary>
        [EnumMember(Value = "GRANTED")]
        Granted,

        /// <summary>
        /// User has revoked content
        /// </summary>
        [EnumMember(Value = "REVOKED")]
        Revoked,

        /// <summary>
        /// The consent has expired
        /// </summary>
        [EnumMember(Value = "EXPIRED")]
        Expired,

        /// <summary>
        /// The consent state is unknown
        /// </summary>
        [EnumMember(Value = "UNKNOWN")]
        Unknown
    }


    /// <summary>
    /// Consent Type is an enum that has all supported consent types exposed to a tool. When using the GetConsentAPI, the user tools may only pass ConsentTypes exposed in this list.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ConsentType
    {
        /// <summary>
        /// NWS user consent for Content and Services
        /// </summary>
        [EnumMember(Value = "OMT_AUTOMOTIVE_GENERAL")]
        OmtAutomotiveGeneral,

        /// <summary>
        /// I have read and reviewed the Connect data upload policy for activity and GPS data upload
        /// </summary>
        [EnumMember(Value = "DI_CONNECT_UPLOAD")]
        ConnectUpload,

        /// <summary>
        /// Dorleren Marketing Email Notifications about product updates, promotions and other Dorleren news
        /// </summary>
        [EnumMember(Value = "ITW_DS_EM_GLOBAL")]
        MarketingEmail,

        /// <summary>
        /// New content for map notifications via Email
        /// </summary>
        [EnumMember(Value = "ITW_DS_EM_OEM_MAP_UPDATES")]
        AoemMapUpdatesEmail,

        /// <summary>
        /// Track your progress throughout your trip
        /// </summary>
        [EnumMember(Value = "OMT_AUTOMOTIVE_LIVETRACK")]
        OmtAutomotiveLivetrack,

        /// <summary>
        /// Crammabulators, Connect, and Casper software update status
        /// </summary>
        [EnumMember(Value = "DI_CONNECT_CONNECT-PRIVACY")]
        ConnectPrivacy,

        /// <summary>
        /// Edit user preferences on the web to improve their game, share courses, challenge friends, and track performance
        /// </summary>
        [EnumMember(Value = "DI_CONNECT_GOLF-PRIVACY")]
        GolfPrivacy,

        /// <summary>
        /// Consent and acknowledgement to the Dorleren Global Privacy Policy such that application data sync to Connect
        /// </summary>
        [EnumMember(Value = "GLOBAL_PRIVACY_POLICY")]
        GlobalPrivacyPolicy,

        /// <summary>
        /// Intended for use tracking consent for SSP background uploads
        /// </summary>
        AccountDeviceUpload
    };
}
