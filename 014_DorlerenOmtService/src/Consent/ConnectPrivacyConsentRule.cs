/*
 * Defines the ConnectPrivacy consent rule, handing every dependency unchanged to
 * PrivacyConsentRule and setting only the consent type and the result for expired consent.
 */
using System;
using Dorleren.Omt.Service.Device;
using Networking;
using Networking.Connect;
using Networking.Geolocation;

namespace Dorleren.Omt.Service.Consent
{
    public class ConnectPrivacyConsentRule : PrivacyConsentRule
    {
        public override ConsentType ConsentType => ConsentType.ConnectPrivacy;
        /// <summary>
        /// Expired consent becomes ConsentUpdateRequired, which ranks above ConsentRequired when
        /// the manager picks the worst result.
        /// </summary>
        protected override Result ResultWhenConsentStateIsExpired => Result.ConsentUpdateRequired;

        public ConnectPrivacyConsentRule(IConsentService consentService, Func<UnitId, IUserProfileService> userProfileService, Func<UnitId, IGeolocationRequests> geolocationRequests, IAuthDataProvider authProvider, UnitId unitId)
            : base(consentService, userProfileService, geolocationRequests, authProvider, unitId)
        {
        }
    }
}
