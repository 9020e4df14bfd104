/*
 * Each call first checks for a unit and, except for the automotive consent, a Connect sign-in. It
 * then looks in a cache shared by every instance and only then asks a server, through ConsentUtil
 * for the automotive consent or a per-unit consent client for the others. Successful reads and
 * writes both store their state in that cache, so a later read with useCache skips the server.
 * Failed reads and writes leave the cache untouched.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.ServiceModel;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Util;
using Networking;
using Networking.Connect;
using Newtonsoft.Json;
using NLog;

namespace Dorleren.Omt.Service.Consent
{
    /// <summary>
    /// The consents for the device of this scope (the UnitId registered in it): the automotive one through the upload
    /// consent service by unit and this installation's client id (ConsentUtil), the others as the consents of the Connect
    /// user signed in for the device. A state that can't be read (no device, no Connect sign-in, the service refusing) is
    /// null; states read or set are kept per unit and type, and served from there while the caller allows the cache.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ConsentService : IConsentService
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static, so the states outlive any one scope and every ConsentService instance sees them;
        /// the key holds the numeric unit id, so different UnitId objects with one Id share
        /// entries.
        /// </summary>
        private static readonly ConcurrentDictionary<(uint, ConsentType), ConsentState> s_states = new ConcurrentDictionary<(uint, ConsentType), ConsentState>();

        private readonly Func<UnitId, IConsentClient> m_consentClient;
        private readonly IAuthDataProvider m_authDataProvider;
        private readonly ConsentUtil m_consentUtil;
        private readonly UnitId m_unitId;

        public ConsentService(Func<UnitId, IConsentClient> consentClient, IAuthDataProvider authDataProvider, HttpMessageHandler httpHandler, Optional<UnitId> unitId)
        {
            m_consentClient = consentClient ?? throw new ArgumentNullException(nameof(consentClient));
            m_authDataProvider = authDataProvider ?? throw new ArgumentNullException(nameof(authDataProvider));
            m_consentUtil = new ConsentUtil(httpHandler);
            // Null when unitId is null; GetConsentAsync then answers null.
            m_unitId = unitId?.Value;
        }

        public Task<string> GetClientIdAsync() => ConsentUtil.GetClientIdAsync();

        public async Task<ConsentState?> GetConsentAsync(ConsentType consentType, bool useCache = true)
        {
            var isAutomotive = consentType == ConsentType.OmtAutomotiveGeneral;
            // && binds tighter than ||, so this is null for no unit, or for a non-automotive
            // consent without a Connect sign-in; the automotive consent needs no sign-in.
            if (m_unitId == null || !isAutomotive && !m_authDataProvider.HasConnectAuth(m_unitId))
            {
                return null;
            }

            var key = (m_unitId.Id, consentType);
            // With useCache false the cache is only bypassed for reading; the fresh state below
            // still overwrites it.
            if (useCache && s_states.TryGetValue(key, out var cached))
            {
                return cached;
            }

            if (isAutomotive)
            {
                var consent = await m_consentUtil.GetConsentAsync(m_unitId.Id, Util.ConsentType.OmtAutomotiveGeneral);
                // The upload service's state becomes this ConsentState by its enum name. A null
                // answer is not cached, so the next call asks again.
                return consent == null ? (ConsentState?)null : s_states[key] = (ConsentState)Enum.Parse(typeof(ConsentState), consent.State.ToString());
            }

            try
            {
                var state = await m_consentClient(m_unitId).GetConsentStateAsync(ToName(consentType));
                // The state is written as a JSON value and read back as ConsentState. A value it
                // can't map raises JsonException, which is logged below, returns null and caches
                // nothing.
                return s_states[key] = JsonConvert.DeserializeObject<ConsentState>(JsonConvert.ToString(state));
            }
            catch (Exception e) when (e is RestRequestException || e is JsonException)
            {
                Logger.Warn(e, "Could not read consent {0} of unit {1}", consentType, m_unitId);
                return null;
            }
        }

        public async Task<SetConsentResponse> SetConsentAsync(SetConsentRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var content = request.ConsentContent;
            if (m_unitId != null && request.ConsentType == ConsentType.OmtAutomotiveGeneral)
            {
                // The version may be null, and the locale falls back to the helper's locale when
                // the content or its locale is missing.
                var updated = await m_consentUtil.UpdateConsentAsync(m_unitId.Id, request.Consented, Util.ConsentType.OmtAutomotiveGeneral, content?.Version, content?.Locale ?? LocaleHelper.GetDorlerenLocale());
                if (updated)
                {
                    // The cache is written only when the service accepted the change, so a refused
                    // update keeps the previously known state.
                    s_states[(m_unitId.Id, request.ConsentType)] = request.Consented ? ConsentState.Granted : ConsentState.Revoked;
                }
                // The automotive path has no server response to pass on.
                return new SetConsentResponse(updated, null);
            }

            if (!m_authDataProvider.HasConnectAuth(m_unitId))
            {
                return new SetConsentResponse(false, null);
            }

            try
            {
                var response = await m_consentClient(m_unitId).SetConsentAsync(ToName(request.ConsentType), request.Consented, content?.Version,
                    content?.Locale ?? LocaleHelper.GetDorlerenLocale(), request.ClientInitiated, request.PasswordChallengeToken);
                // Reached only after the call returned without RestRequestException, so the cache
                // reflects what the server accepted.
                s_states[(m_unitId.Id, request.ConsentType)] = request.Consented ? ConsentState.Granted : ConsentState.Revoked;
                return new SetConsentResponse(true, response);
            }
            catch (RestRequestException e)
            {
                Logger.Warn(e, "Could not set consent {0} of unit {1}", request.ConsentType, m_unitId);
                // The server's response is handed back so the caller can see why it refused.
                return new SetConsentResponse(false, e.Response);
            }
        }

        public async Task<ConsentContent> GetContentAsync(ConsentType consentType, ConsentState consentState)
        {
            try
            {
                // Unlike the other calls, this one checks neither the unit nor a Connect sign-in
                // before using the client.
                return await m_consentClient(m_unitId).GetContentAsync<ConsentContent>(ToName(consentType), ToName(consentState), LocaleHelper.GetDorlerenLocale());
            }
            catch (RestRequestException e)
            {
                Logger.Warn(e, "Could not read the text of consent {0}", consentType);
                return null;
            }
        }

        /// <summary>The service's name of a consent type or state (its EnumMember value).</summary>
        private static string ToName<T>(T value) => JsonConvert.SerializeObject(value).Trim('"');
    }
}
