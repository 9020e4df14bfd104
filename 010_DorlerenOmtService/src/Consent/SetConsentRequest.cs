using Dorleren.Omt.Service.Utility;
using Dorleren.Omt.Util.Net.OAuth;

namespace Dorleren.Omt.Service.Consent
{
    /// <summary>
    /// Request to set the consent for a particular consent type
    /// </summary>
    public class SetConsentRequest
    {
        /// <summary>
        ///  Gets the content that the user has consented to
        /// </summary>
        public ConsentContent ConsentContent
        {
            get { return m_consentContent; }
        }

        /// <summary>
        /// Gets a value indicating whether or not the user has consented
        /// </summary>
        public bool Consented
        {
            get { return m_consented; }
        }
        
        /// <summary>
        /// Gets the consent type
        /// </summary>
        public ConsentType ConsentType
        {
            get { return m_consentType; }
        }

        /// <summary>
        /// Gets the OAuth data associated with setting the consent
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

        private readonly ConsentContent m_consentContent;
        
        private readonly bool m_consented;
        
        private readonly ConsentType m_consentType;
        
        private readonly OAuthData m_oAuthData;
        
        private readonly uint m_unitId;

        /// <summary>
        /// No argument is validated. content and oAuthData may be null, and consented records the
        /// user's answer as given.
        /// </summary>
        public SetConsentRequest(ConsentType consentType, bool consented, uint unitId, ConsentContent content, OAuthData oAuthData)
        {
            m_consentType = consentType;
            m_consented = consented;
            m_unitId = unitId;
            m_consentContent = content;
            m_oAuthData = oAuthData;
        }
    }
}
