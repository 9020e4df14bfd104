/*
 * Checks the given consent types against device capabilities asynchronously and returns a bool
 * result.
 */
using System.Threading.Tasks;

using Dorleren.Omt.Service.Consent;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Express.UI.Consent
{
    public interface IConsentManager
    {
        Task<bool> CheckConsentsAsync(ICapabilities capabilities, params ConsentType[] consentTypes);
    }
}
