using System.Threading.Tasks;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Consent
{
    /// <summary>
    /// Consent rule for the app to perform automotive stored on device.
    /// </summary>
    public class AutomotiveGeneralConsentRule : ConsentRule
    {
        /// <summary>
        /// Rule is only evaluated for devices that report a drive log.
        /// </summary>
        public override ConsentType ConsentType => ConsentType.OmtAutomotiveGeneral;

        public AutomotiveGeneralConsentRule(IConsentService consentService) : base(consentService)
        {

        }

        public override async Task<Result> Run(ICapabilities capabilities)
        {
            // Does not apply to non-automotive devices.
            if (!capabilities.HasDriveLog)
            {
                return Result.NotApplicable;
            }

            return await base.Run(capabilities);
        }
    }
}
