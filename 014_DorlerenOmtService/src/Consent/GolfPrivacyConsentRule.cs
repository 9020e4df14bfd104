/*
 * Picks the privacy consent that applies to golf data, passing all dependencies unchanged to the
 * base rule. It only sets which consent type is checked and what an expired consent state returns.
 */
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Sync;
using Dorleren.Omt.Service.Util;
using Autofac;
using System;

namespace Dorleren.Omt.Service.Consent
{
    public class GolfPrivacyConsentRule : PrivacyConsentRule
    {

        public override ConsentType ConsentType => ConsentType.GolfPrivacy;

        /// <summary>
        /// An expired golf privacy consent asks the user to update it.
        /// </summary>
        protected override Result ResultWhenConsentStateIsExpired => Result.ConsentUpdateRequired;

        public GolfPrivacyConsentRule(IConsentService consentService, Func<Networking.UnitId, Networking.Connect.IUserProfileService> userProfileService, Func<Networking.UnitId, Networking.Geolocation.IGeolocationRequests> geolocationRequests, Networking.IAuthDataProvider authProvider, Networking.UnitId unitId) : base(consentService, userProfileService, geolocationRequests, authProvider, unitId)
        {
        }

    }
}
