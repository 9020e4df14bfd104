/*
 * Decides whether the requested consent types are satisfied by running them through the rule
 * manager, and if not, drives the user through sign-in or consent dialogs until a final answer is
 * reached. CheckConsentsAsync evaluates the rules and picks a case. A prompt the user completes
 * leads to RequestConsentAsync, which force-reloads the consents, opens the dialogs and reloads
 * again, then to RefreshConsentsAsync and a recursive CheckConsentsAsync. The loop ends with true
 * on Passed or NotApplicable, or with false when a prompt is not completed or an error modal is
 * shown. The only shared state is the read-only map of dependent consent types.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Express.UI.Consent.Revoke;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Sso;
using Dorleren.Omt.Service.Consent;
using Dorleren.Omt.Service.Device;
using NLog;

namespace Dorleren.Omt.Express.UI.Consent
{
    public class ConsentManager : IConsentManager
    {
        /// <summary>
        /// Used only to warn about refresh failures that RefreshConsentsAsync swallows.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IConsentService m_consentService;
        private readonly IConsentRuleManager m_consentRuleManager;
        /// <summary>
        /// Builds the multi-consent dialog from the set of ungranted privacy types and the flag
        /// saying whether this is an updated-consent request.
        /// </summary>
        private readonly Func<HashSet<ConsentType>, bool, MultipleConsentViewModel> m_multiConsentViewModelFunc;
        /// <summary>
        /// RequestConsentAsync always invokes this with true.
        /// </summary>
        private readonly Func<bool, RevokeConsentOptInOptOutViewModel> m_revokeConsentOptInOptOutViewModelFactory;
        private readonly INavigationService m_navigationService;
        private readonly Func<SsoConfig, ConnectSsoWidgetViewModel> m_ssoWidgetFactory;

        //When "ConsentType" is set to a value, the dictionary should also make a callout to GetConsentAsync for all ConsentTypes in its value
        //So far the only use case is for ConnectPrivacy. When a user opts back in ConnectPrivacy, we know that ConnectUpload should always match the privacy status.
        private readonly Dictionary<ConsentType, ConsentType[]> m_consentsToRefreshDictionary = new Dictionary<ConsentType, ConsentType[]>()
        {
            {ConsentType.ConnectPrivacy, new ConsentType[] { ConsentType.ConnectUpload }}
        };

        /// <summary>
        /// Every dependency is required, and any null argument throws ArgumentNullException naming
        /// that parameter.
        /// </summary>
        public ConsentManager(IConsentService consentService, IConsentRuleManager consentRuleManager, INavigationService navigationService,
            Func<HashSet<ConsentType>, bool, MultipleConsentViewModel> multiConsentViewModelFunc,
            Func<bool, RevokeConsentOptInOptOutViewModel> revokeConsentOptInOptOutViewModelFactory,
            Func<SsoConfig, ConnectSsoWidgetViewModel> ssoWidgetFactory)
        {
            m_consentService = consentService ?? throw new ArgumentNullException(nameof(consentService));
            m_consentRuleManager = consentRuleManager ?? throw new ArgumentNullException(nameof(consentRuleManager));
            m_revokeConsentOptInOptOutViewModelFactory = revokeConsentOptInOptOutViewModelFactory ?? throw new ArgumentNullException(nameof(revokeConsentOptInOptOutViewModelFactory));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_multiConsentViewModelFunc = multiConsentViewModelFunc ?? throw new ArgumentNullException(nameof(multiConsentViewModelFunc));
            m_ssoWidgetFactory = ssoWidgetFactory ?? throw new ArgumentNullException(nameof(ssoWidgetFactory));
        }

        /// <summary>
        /// The result is true only after the rules end in Passed or NotApplicable. Each prompt the
        /// user completes triggers a fresh full re-check, so the method recurses until the rules
        /// pass or the user stops.
        /// </summary>
        public async Task<bool> CheckConsentsAsync(ICapabilities capabilities, params ConsentType[] consentTypes)
        {
            // The first await yields, so the caller gets the Task back before any rule evaluation
            // or dialog work starts.
            await Task.Yield();
            ConsentRule.Result result;

            // With both GlobalPrivacyPolicy and ConnectPrivacy, per-type results are needed to find which consents
            // were not updated. Those are requested together in one dialog with the updated flag.
            if (consentTypes.Contains(ConsentType.GlobalPrivacyPolicy) && consentTypes.Contains(ConsentType.ConnectPrivacy))
            {
                var rulesResult = await m_consentRuleManager.RunConsentRulesGetFullResultsAsync(capabilities, consentTypes);

                // A single ConsentUpdateRequired entry is enough to take the combined-dialog path.
                if (rulesResult.Values.Any(v => v == ConsentRule.Result.ConsentUpdateRequired))
                {
                    // Keeps only the types that still need consent or an update, so passed types
                    // are not re-asked. For example, {GlobalPrivacyPolicy: ConsentUpdateRequired,
                    // ConnectPrivacy: Passed} gives [GlobalPrivacyPolicy].
                    var rawConsentTypesArray = rulesResult.Where(kvp =>
                    (kvp.Value == ConsentRule.Result.ConsentRequired
                        || kvp.Value == ConsentRule.Result.ConsentUpdateRequired))
                        .Select(kvp => kvp.Key).ToArray();
                    var requestConsentResult = await RequestConsentAsync(rawConsentTypesArray, true);

                    if (requestConsentResult)
                    {
                        await RefreshConsentsAsync(consentTypes);
                        // Re-runs the rules on the original types rather than trusting the dialog
                        // result, so a type that still fails sends the flow through the switch
                        // again.
                        return await CheckConsentsAsync(capabilities, consentTypes);
                    }
                    else
                    {
                        return false;
                    }
                }

                // Max compares the enum's underlying values, so the combined result is whichever
                // entry has the highest declared value, and changing the enum's order changes this
                // choice. An empty result set makes Max throw InvalidOperationException.
                result = rulesResult.Values.Max();
            }
            else
            {
                // Without both privacy types present, the rule manager returns one combined result
                // directly.
                result = await m_consentRuleManager.RunConsentRulesAsync(capabilities, consentTypes);
            }

            switch (result)
            {

                case ConsentRule.Result.AuthenticationRequired:
                {
                    // The && short-circuits, so a sign-in that is closed or skipped returns false
                    // without re-checking.
                    return PromptSignIn() && await CheckConsentsAsync(capabilities, consentTypes);
                }

                case ConsentRule.Result.ConsentRequired:
                {
                    // All requested types are passed, not just the failing ones, and
                    // RequestConsentAsync skips those already granted.
                    var requestConsentResult = await RequestConsentAsync(consentTypes);

                    if (requestConsentResult)
                    {
                        await RefreshConsentsAsync(consentTypes);
                        return await CheckConsentsAsync(capabilities, consentTypes);
                    }
                    else
                    {
                        return false;
                    }
                }

                case ConsentRule.Result.Failed:
                {
                    // Failed shows a single-button message and returns false without retrying.
                    m_navigationService.ShowModal(MessageViewModel.CreateSingleOptionMessage(
                        Properties.Resources.GenericManifestFailureHeader,
                        Properties.Resources.ConnectDataUploadBodyRevoked,
                        Properties.Resources.OkButton),
                        true, ModalType.Generic);
                    return false;
                }

                case ConsentRule.Result.Passed:
                case ConsentRule.Result.NotApplicable:
                {
                    return true;
                }

                case ConsentRule.Result.Exception:
                {
                    m_navigationService.ShowModal(MessageViewModel.CreateSingleOptionMessage(
                            Properties.Resources.GenericManifestFailureHeader,
                            Properties.Resources.ServerError,
                            Properties.Resources.OkButton),
                        true, ModalType.Generic);
                    return false;
                }
                default:
                {
                    // Any result not handled above ends here, including ConsentUpdateRequired
                    // coming from the single-result path.
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Returns true only when the modal gives back a view model whose IsComplete is true, and a
        /// null modal result counts as false.
        /// </summary>
        private bool PromptSignIn()
        {
            // The widget may be closed or skipped, and either way CheckConsentsAsync gets false.
            var widgetConfig = new SsoConfig(SsoConfig.SsoState.None, SsoConfig.SsoClient.ExpressConnect, SsoConfig.SsoInstructions.None, 1, canClose: true, canSkip: true);
            var ssoWidgetViewModel = m_ssoWidgetFactory.Invoke(widgetConfig);
            return m_navigationService
                .ShowModal(ssoWidgetViewModel, true, ModalType.Generic)
                ?.IsComplete ?? false;
        }

        /// <summary>
        /// All consents are force-reloaded in parallel, then the unchecked ones are split. ConnectPrivacy and
        /// GlobalPrivacyPolicy are collected into one multi-consent dialog. ConnectUpload and AccountDeviceUpload each
        /// open the opt-in dialog, once per unchecked type. Any other type throws.
        /// </summary>
        private async Task<bool> RequestConsentAsync(ConsentType[] consentTypes, bool isConsentUpdated = false)
        {
            // ToDictionary starts every fetch before any is awaited, so they run in parallel. A
            // type repeated in the input makes ToDictionary throw ArgumentException.
            var taskDict = consentTypes.ToDictionary(i => i, i => m_consentService.GetConsentAsync(i, useCache: false));
            var privacyConsents = new HashSet<ConsentType>();
            foreach (var kvp in taskDict)
            {
                // Tasks are awaited in dictionary order. Already-granted types get no dialog.
                if (await kvp.Value == ConsentState.Granted) continue;

                switch (kvp.Key)
                {
                    case ConsentType.ConnectPrivacy:
                    case ConsentType.GlobalPrivacyPolicy:
                        privacyConsents.Add(kvp.Key);
                        break;

                    case ConsentType.ConnectUpload:
                    case ConsentType.AccountDeviceUpload:
                        // Opens one dialog for each ungranted upload type, so if both upload types
                        // are ungranted, two dialogs are shown.
                        m_navigationService.ShowModal(m_revokeConsentOptInOptOutViewModelFactory(true), true, ModalType.Generic);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            // The privacy dialog is shown once, after the loop, so both privacy types share a
            // single dialog.
            if (privacyConsents.Count > 0)
            {
                m_navigationService.ShowModal(m_multiConsentViewModelFunc(privacyConsents, isConsentUpdated), true, ModalType.Generic);
            }

            // Reloads every type after the dialogs, because ShowModal has no result to read here.
            // Success means all of them are now granted.
            return (await Task.WhenAll(consentTypes.Select(i => m_consentService.GetConsentAsync(i, useCache: false))))
                .All(i => i == ConsentState.Granted);
        }

        /// <summary>
        /// Failures are logged and swallowed, because the caller's re-check does its own force
        /// reload anyway. For example, granting ConnectPrivacy also reloads ConnectUpload.
        /// </summary>
        private async Task RefreshConsentsAsync(ConsentType[] consentTypes)
        {
            try
            {
                var refreshHashSet = new HashSet<ConsentType>();

                foreach (var consent in consentTypes)
                {
                    // Types with no dependents leave typesToRefresh null. In the map only
                    // ConnectPrivacy has one.
                    m_consentsToRefreshDictionary.TryGetValue(consent, out var typesToRefresh);
                    if (typesToRefresh != null)
                    {
                        foreach(var type in typesToRefresh)
                        {
                            // The set removes duplicates, so a dependent type is fetched once even
                            // if several requested types map to it.
                            refreshHashSet.Add(type);
                        }
                    }
                }

                if (refreshHashSet.Count > 0)
                {
                    // The fetched states are discarded; only the forced reload of the dependent
                    // types matters, and the requested types themselves are not reloaded here.
                    await Task.WhenAll(refreshHashSet.Select(i => m_consentService.GetConsentAsync(i, useCache: false)));
                }
            }
            catch (Exception e)
            {
                Logger.Warn(e, $"Failed to refresh consents: {string.Join(", ", consentTypes)}");
            }
        }
    }
}
