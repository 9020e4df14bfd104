/*
 * Puts a region gate in front of the inherited consent check. Run first checks Connect support and
 * stored Connect auth. It then takes the country from the user profile, falling back to
 * geolocation when that is blank, and defers to ConsentRule.Run only for listed countries. Lookup
 * failures become result codes instead of exceptions.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Consent
{
    public abstract class PrivacyConsentRule : ConsentRule
    {
        /// <summary>
        /// Matched by case-sensitive string equality, so "cn" or a null code makes the rule not
        /// applicable.
        /// </summary>
        private readonly string[] PrivacyPolicyApplicableCountryCodes = { "CN", "KR" };

        /// <summary>
        /// Factories keyed by unit, called on every Run.
        /// </summary>
        private readonly Func<Networking.UnitId, Networking.Connect.IUserProfileService> _userProfileService;
        private readonly Func<Networking.UnitId, Networking.Geolocation.IGeolocationRequests> _geolocationRequests;
        private readonly Networking.IAuthDataProvider _authProvider;
        private readonly Networking.UnitId _unitId;

        protected PrivacyConsentRule(IConsentService consentService, Func<Networking.UnitId,Networking.Connect.IUserProfileService> userProfileService, Func<Networking.UnitId,Networking.Geolocation.IGeolocationRequests> geolocationRequests, Networking.IAuthDataProvider authProvider, Networking.UnitId unitId) : base(consentService)
        {
            _userProfileService = userProfileService;
            _geolocationRequests = geolocationRequests;
            _authProvider = authProvider;
            _unitId = unitId;
        }

        public override async Task<Result> Run(ICapabilities capabilities)
        {
            if (!capabilities.SupportsConnect)
                return Result.NotApplicable;

            // Missing Connect auth only stops the user when Connect is mandatory.
            if (!_authProvider.HasConnectAuth(_unitId))
            {
                if (capabilities.IsConnectOptional)
                    return Result.NotApplicable;
                else
                    return Result.AuthenticationRequired;
            }
            
            try
            {
                string countryCode = (await _userProfileService(_unitId).GetUserLocationAsync()).CountryCode;
                if (string.IsNullOrWhiteSpace(countryCode))
                {
                    // If geolocation also returns null or an unlisted code, the rule returns
                    // NotApplicable.
                    countryCode = await _geolocationRequests(_unitId).GetGeolocationAsync();
                }
                
                if (!Enumerable.Contains(PrivacyPolicyApplicableCountryCodes, countryCode))
                {
                    return Result.NotApplicable;
                }
            }
            catch (Networking.RestRequestException e) when (e.StatusCode == HttpStatusCode.Unauthorized)
            {
                // A 401 from either lookup asks for authentication instead of reporting an error.
                return Result.AuthenticationRequired;
            }
            catch (Exception)
            {
                return Result.Exception;
            }

            // Outside the try, so exceptions thrown by base.Run are not converted.
            return await base.Run(capabilities);
        }
    }
}
