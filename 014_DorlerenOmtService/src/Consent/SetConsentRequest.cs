/*
 * Immutable request to record a consent decision of one type, with the consent content and whether
 * the client started it.
 */
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Consent
{
    public class SetConsentRequest
    {
        private readonly ConsentContent m_consentContent;
        private readonly bool m_consented;
        private readonly ConsentType m_consentType;
        private readonly bool m_clientInitiated;
        private readonly string m_passwordChallengeToken;

        public ConsentContent ConsentContent => m_consentContent;
        public bool Consented => m_consented;
        public ConsentType ConsentType => m_consentType;
        public bool ClientInitiated => m_clientInitiated;
        public string PasswordChallengeToken => m_passwordChallengeToken;

        /// <summary>
        /// Optional arguments default to a request not started by the client, with no password
        /// challenge token (null).
        /// </summary>
        public SetConsentRequest(ConsentType consentType, bool consented, ConsentContent content,
            bool clientInitiated = false, string passwordChallengeToken = null)
        {
            m_consentType = consentType;
            m_consented = consented;
            m_consentContent = content;
            m_clientInitiated = clientInitiated;
            m_passwordChallengeToken = passwordChallengeToken;
        }
    }
}
