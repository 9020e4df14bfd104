/*
 * Gates the ConnectUpload consent in a fixed order: the capabilities must support Connect, then
 * the unit must have Connect authentication, and only then does the base ConsentRule read the
 * stored consent state.
 */
using System.Threading.Tasks;
using Dorleren.Omt.Service.Device;
using Networking;

namespace Dorleren.Omt.Service.Consent
{
    public class ConnectUploadConsentRule : ConsentRule
    {
        private readonly IAuthDataProvider _authProvider;
        private readonly UnitId _unitId;

        public override ConsentType ConsentType => ConsentType.ConnectUpload;

        public ConnectUploadConsentRule(IConsentService consentService, IAuthDataProvider authProvider, UnitId unitId) : base(consentService)
        {
            _authProvider = authProvider;
            _unitId = unitId;
        }

        public override async Task<Result> Run(ICapabilities capabilities)
        {
            if (!capabilities.SupportsConnect)
            {
                return Result.NotApplicable;
            }

            // An unauthenticated unit never reaches the consent service; if Connect is optional
            // the rule drops out as NotApplicable, otherwise the caller is told to authenticate.
            if (!_authProvider.HasConnectAuth(_unitId))
            {
                if (capabilities.IsConnectOptional)
                {
                    return Result.NotApplicable;
                }
                else
                {
                    return Result.AuthenticationRequired;
                }
            }

            return await base.Run(capabilities);
        }
    }
}
