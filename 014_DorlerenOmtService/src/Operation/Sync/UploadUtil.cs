/*
 * Fetches a unit's upload settings and keeps only the data types whose required consents are all
 * granted. It first reads the client id from the consent service, then requests the settings and
 * maps each data type to the consent types its locations need. It starts one consent lookup per
 * distinct type and waits for all of them. Finally it prunes data types and, if asked, publishes
 * the consents that are unknown or expired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Consent;
using Dorleren.Omt.Service.Subscription;
using Networking;
using Networking.Omt;
using Networking.Omt.Dto.UploadConfigService;
using Newtonsoft.Json.Linq;
using NLog;

namespace Dorleren.Omt.Service.Operation.Sync
{
    public class UploadUtil
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private const string ClientId = "express-windows";
        private readonly UnitId _unitId;
        private readonly ISubService _subService;
        private readonly IConsentService _consentService;
        private readonly IUploadConfigService _uploadConfigService;

        public UploadUtil(UnitId unitId, ISubService subService, IConsentService consentService, IUploadConfigService uploadConfigService)
        {
            _unitId = unitId;
            _subService = subService;
            _consentService = consentService;
            _uploadConfigService = uploadConfigService;
        }

        public async Task<Upload.GetUnitUploadSettingsResponse> GetUnitUploadSettingsAsync(CancellationToken token, bool broadcastNeededConsents = false)
        {
            Logger.Info($"Getting sync upload settings for device {_unitId.Id}");
            // If the client id cannot be read or parsed, the error is logged and the request goes
            // ahead with Guid.Empty.
            var clientId = Guid.Empty;
            try
            {
                var clientIdString = await _consentService.GetClientIdAsync();
                clientId = new Guid(clientIdString);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Unable to retrieve client Id from local user data.");
            }

            // Any failure from here on is logged and rethrown. This includes ToDictionary throwing
            // when two data types share a name, and a null DataTypes or UploadLocations list.
            try
            {
                var unitUploadSettings = await _uploadConfigService.GetUnitUploadSettingsAsync(ClientId, clientId, false);

                // Deserialize the response.
                var response = JObject.FromObject(unitUploadSettings).ToObject<Upload.GetUnitUploadSettingsResponse>();

                // Build mapping of each data type to required consents.
                var requiredConsentTypes = response.DataTypes.ToDictionary(
                    i => i.DataTypeName,
                    i => i.UploadLocations.SelectMany(o => o.RequiredConsentTypes ?? Enumerable.Empty<Upload.UploadSettingsConsentType>()).Select(o => o.ConsentType).ToList());

                // Issue consent requests.
                var consentTasks = requiredConsentTypes.Values.SelectMany(i => i).Distinct().ToDictionary(i => i, i => _consentService.GetConsentAsync(i, true));

                // Wait for all the tasks to be done.
                await Task.WhenAll(consentTasks.Select(i => i.Value));

                // Remove any data types that don't have the required consents and figure out which consents are needed.
                var neededConsents = new HashSet<ConsentType>();
                // The loop runs over a copy because Remove changes response.DataTypes during
                // iteration. A data type missing several consents is removed more than once; after
                // the first time, Remove just returns false.
                foreach (var dataType in response.DataTypes.ToList())
                {
                    foreach (var consentType in requiredConsentTypes[dataType.DataTypeName])
                    {
                        // The tasks have already completed, so this await only reads the result.
                        // Data types that need the same consent share one lookup.
                        var consentState = await consentTasks[consentType];
                        if (consentState != ConsentState.Granted)
                        {
                            response.DataTypes.Remove(dataType);
                        }

                        // For example, a type needing A (Granted) and B (Unknown) is removed, and
                        // B is added. A denied consent removes its type but is not added. A null
                        // state also removes the type, and is added only if the enum's default
                        // value is Unknown or Expired.
                        if (consentState.GetValueOrDefault() == ConsentState.Unknown || consentState.GetValueOrDefault() == ConsentState.Expired)
                        {
                            neededConsents.Add(consentType);
                        }
                    }
                }

                // Nothing is published unless the caller asked for it and at least one consent is
                // unknown or expired.
                if (broadcastNeededConsents && neededConsents.Count > 0)
                {
                    _subService.Publish(new ConsentsRequiredMessage(_unitId.Id, neededConsents));
                }

                // The same deserialized object is returned, with data types that lack consent
                // removed.
                return response;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Unable to get upload settings from the server.");
                throw;
            }
        }
    }
}
