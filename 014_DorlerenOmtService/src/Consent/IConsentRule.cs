using System.Threading.Tasks;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Consent
{
    /// <summary>
    /// Each rule owns exactly one ConsentType.
    /// </summary>
    public interface IConsentRule
    {
        /// <summary>
        /// Type of consent to check. One per consent rule.
        /// </summary>
        ConsentType ConsentType { get; }

        /// <summary>
        /// Run the consent rule.
        /// </summary>
        /// <param name="capabilities">capabilities of the device</param>
        Task<ConsentRule.Result> Run(ICapabilities capabilities);
    }
}
