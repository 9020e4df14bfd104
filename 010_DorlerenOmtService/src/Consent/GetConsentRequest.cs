using Dorleren.Omt.Util.Net.OAuth;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Consent
{
    /// <summary>
    /// Request to retrieve the consent state for particular consent type
    /// </summary>
    public class GetConsentRequest
    {
        /// <summary>
        /// Gets the consent type
        /// </summary>
        private readonly ConsentType m_consentType;

        /// <summary>
        /// Not checked for null here. Whatever the caller passes is handed on unchanged.
        /// </summary>
        private readonly OAuthData m_oAuthData;

        private readonly uint m_unitId;

        private readonly bool m_useCache;

        /// <summary>
        /// Gets the consent type
        /// </summary>
        public ConsentType ConsentType
        {
            get { return m_consentType; }
        }

        /// <summary>
        /// Gets the OAuth data associated with retrieving the consent
        /// </summary>
        public OAuthData OAuthData
        {
            get { return m_oAuthData; }
        }

        /// <summary>
        /// Gets the unit id to get the consent for
        /// </summary>
        public uint UnitId
        {
            get { return m_unitId; }
        }

        /// <summary>
        /// Gets a value indicating whether the consent should be cached
        /// </summary>
        public bool UseCache
        {
            get { return m_useCache; }
        }

        /// <summary>
        /// useCache defaults to true, so callers must pass false explicitly to bypass a cached
        /// consent. No argument is validated.
        /// </summary>
        public GetConsentRequest(ConsentType consentType, uint unitId, OAuthData oAuthData, bool useCache = true)
        {
            m_consentType = consentType;
            m_unitId = unitId;
            m_oAuthData = oAuthData;
            m_useCache = useCache;
        }
    }
}
