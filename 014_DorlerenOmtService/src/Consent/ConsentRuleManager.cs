/*
 * Runs the registered consent rules for one unit and combines their outcomes. The full-results
 * method starts every rule whose type was asked for, awaits them one by one and maps each type to
 * its result; the summary method reduces that map to its highest Result value. Both methods turn
 * any exception into Exception results after logging it with the unit id.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using Dorleren.Omt.Service.Device;
using Networking;

namespace Dorleren.Omt.Service.Consent
{
    public class ConsentRuleManager : IConsentRuleManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly HashSet<IConsentRule> _consentRules;
        private readonly UnitId _unitId;

        public ConsentRuleManager(IEnumerable<IConsentRule> consentRules, UnitId unitId)
        {
            _consentRules = new HashSet<IConsentRule>(consentRules);
            _unitId = unitId;
        }

        public async Task<Dictionary<ConsentType, ConsentRule.Result>> RunConsentRulesGetFullResultsAsync(ICapabilities capabilities,
            params ConsentType[] consentTypes)
        {
            try
            {
                // Every matching Run is started here before any await, so the rules run
                // concurrently; requested types with no rule are simply absent, and two rules
                // sharing a type make ToDictionary throw, turning every requested type into
                // Exception.
                var tasksMap = _consentRules
                    .Where(i => consentTypes.Contains(i.ConsentType))
                    .ToDictionary(i => i.ConsentType, i => i.Run(capabilities));

                var resultsMap = new Dictionary<ConsentType, ConsentRule.Result>();
                foreach (var pair in tasksMap)
                {
                    resultsMap[pair.Key] = await pair.Value;
                }

                return resultsMap;
            }
            catch (Exception e)
            {
                Logger.Error(e, $"Error running consent rules for {_unitId.Id}: {string.Join(",", consentTypes)}");
                return consentTypes.ToDictionary(c => c, _ => ConsentRule.Result.Exception);
            }
        }

        public async Task<ConsentRule.Result> RunConsentRulesAsync(ICapabilities capabilities, params ConsentType[] consentTypes)
        {
            try
            {
                var results = await RunConsentRulesGetFullResultsAsync(capabilities, consentTypes);

                // Return the "worst" result.
                var maxResult = results.Values.Max();
                // Example: Passed and ConsentRequired give ConsentRequired; all NotApplicable
                // gives Passed. An empty map makes Max throw, so a request matching no rule yields
                // Exception.
                return maxResult == ConsentRule.Result.NotApplicable ? ConsentRule.Result.Passed : maxResult;
            }
            catch (Exception e)
            {
                Logger.Error(e, $"Error running consent rules for {_unitId.Id}: {string.Join(",", consentTypes)}");
                return ConsentRule.Result.Exception;
            }
        }
    }
}
