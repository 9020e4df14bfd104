/*
 * Gates the AccountDeviceUpload consent on three checks in order: the capabilities must support
 * Connect, the unit must hold Connect authentication, and only then does the base ConsentRule look
 * up the stored consent state.
 */
using System.Threading.Tasks;
using Dorleren.Omt.Service.Device;
using Networking;

namespace Dorleren.Omt.Service.Consent
{
    public class AccountDeviceUploadConsentRule : ConsentRule
    {
        private readonly IAuthDataProvider _authProvider;
        private readonly UnitId _unitId;

        public override ConsentType ConsentType => ConsentType.AccountDeviceUpload;

        public AccountDeviceUploadConsentRule(IConsentService consentService, IAuthDataProvider authProvider, UnitId unitId) : base(consentService)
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

            // Without Connect auth the consent service is never queried; an optional Connect
            // yields NotApplicable, which the rule manager reports as Passed when nothing worse is
            // found.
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
