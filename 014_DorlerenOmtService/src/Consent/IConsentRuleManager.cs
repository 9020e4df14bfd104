using System.Collections.Generic;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Consent
{
    /// <summary>
    /// Passing no consent types runs every rule. The first method merges the results into one, and
    /// the second keeps one result per type.
    /// </summary>
    public interface IConsentRuleManager
    {
        /// <summary>
        /// Runs consent rules, combining the result.
        /// </summary>
        /// <param name="capabilities">capabilities of the device</param>
        /// <param name="consentTypes">types of consent to check. If empty all consent types are checked.</param>
        Task<ConsentRule.Result> RunConsentRulesAsync(ICapabilities capabilities, params ConsentType[] consentTypes);

        /// <summary>
        /// Run consent rules, returning a dictionary of <see cref="ConsentType"/>=><see cref="ConsentRule.Result"/>.
        /// </summary>
        /// <param name="capabilities">capabilities of the device</param>
        /// <param name="consentTypes">consent types to check. If empty, all consent types are checked</param>
        Task<Dictionary<ConsentType, ConsentRule.Result>> RunConsentRulesGetFullResultsAsync(ICapabilities capabilities, params ConsentType[] consentTypes);
    }
}
