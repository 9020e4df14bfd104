/*
 * Starts device sync operations and works out which extra items an automatic sync should carry.
 * StartSync turns one compound request into a shared sync request, then asks the operation service
 * to start upload, an optional true-up, download, each software update and, when the device has
 * the data type, ephemeris, collecting the tokens in start order. GetAutoSyncablesAsync gathers IQ
 * app updates, firmware updates and, for devices whose setup is incomplete, direct downloads of
 * settings files; any part that does not apply is left null. Web requests go through an OAuth
 * handler wrapped around the injected HTTP handler and resolve against Overrides.SyncBaseUrl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.FileTransfer;
using Dorleren.Omt.Service.Operation.Software;
using Dorleren.Omt.Service.Operation.Sync;
using Dorleren.Omt.Service.Shared;
using Dorleren.Omt.Service.Shared.Sync;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.ConnectIq;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Service.Utility;
using Dorleren.Omt.Util.Net.OAuth;
using Newtonsoft.Json;
using NLog;
using Constants = Dorleren.Omt.Device.DataTypes.Constants;

namespace Dorleren.Omt.Express.Shared.Sync
{
    public class SyncHelper : ISyncHelper
    {
        private readonly IOperationService m_operationService;
        private readonly IUpdateService m_updateService;
        /// <summary>
        /// Inner handler for every OAuthHandler this class creates; unlike the two services it is
        /// not null-checked.
        /// </summary>
        private readonly HttpMessageHandler m_httpHandler;
        
        public SyncHelper(IOperationService operationService, IUpdateService updateService, HttpMessageHandler httpHandler)
        {
            if (operationService == null)
                throw new ArgumentNullException("operationService");

            if (updateService == null)
                throw new ArgumentNullException("updateService");

            m_operationService = operationService;
            m_updateService = updateService;
            m_httpHandler = httpHandler;
        }

        public IEnumerable<OperationToken> StartSync(CompoundSyncRequest request)
        {
            var tokens = new List<OperationToken>();
            var device = request.Device;

            // Upload, true-up and download all receive this one request object; DeleteAfterSync is
            // left null.
            var syncRequest = new SyncRequest
            {
                Device = device.Device,
                DeleteAfterSync = null,
                DirectSyncDownloads = request.DirectDownloads,
                IsAutomatic = request.IsAutomatic,
                IqItemsToInstall = request.IqItems,
                Locale = request.Locale,
                OAuthData = request.OAuthData,
                SuppressActiveTrackerError = request.SuppressActiveTrackerError,
                CanSendUsageData = request.CanSendUsageData
            };

            var uploadResponse = m_operationService.StartSyncUpload(syncRequest);
            tokens.Add(uploadResponse.Token);

            // A null true-up response adds no token, so the token count varies with whether a
            // true-up was started.
            var trueUpResponse = m_operationService.StartSyncTrueUp(syncRequest);
            if (trueUpResponse != null)
                tokens.Add(trueUpResponse.Token);

            var downloadResponse = m_operationService.StartSyncDownload(syncRequest);
            tokens.Add(downloadResponse.Token);

            // StartSoftware is an iterator, so no update starts until AddRange enumerates it here;
            // this puts software updates after download and before ephemeris.
            var softwareTokens = StartSoftware(request, request.Software);
            tokens.AddRange(softwareTokens);

            // Queue up download of ephemeris data
            //if there is the data type in the list of devices data type
            if(device.Device.DataTypes.Any(x => x.Key.StartsWith("Ephemeris")))
            {
                var ephemerisRequest = new UpdateEphemerisRequest { Device = device.Device };
                var ephemerisResponse = m_operationService.StartEphemerisAsync(ephemerisRequest);
                tokens.Add(ephemerisResponse.Token);
            }

            // Example: with a true-up, one software update and an ephemeris key, the five tokens
            // come back as upload, true-up, download, update, ephemeris.
            return tokens;
        }

        /// <summary>
        /// Returns available software and iq updates for the specified device
        /// </summary>
        /// <param name="device">The device</param>
        /// <param name="locale"> locale of the device</param>
        /// <returns>Returns a response with available software updates, iq items and direct sync downloads</returns>
        public async Task<GetSyncablesResponse> GetAutoSyncablesAsync(IDetailedDevice device, OAuthData oAuthData, string locale)
        {
            // Only device and oAuthData are required; locale is passed on as given, even null.
            if(device == null)
                throw new ArgumentNullException("device");

            if(oAuthData == null)
                throw new ArgumentNullException("oAuthData");

            IEnumerable<IIqItem> iqItems = null;
            var iqUpdates = await CheckForIqUpdatesAsync(device, oAuthData, locale);
            // Apps with changed permissions are dropped; if every app is dropped, iqItems is an
            // empty list, not null.
            if(iqUpdates != null && iqUpdates.Apps.Any())
                iqItems = iqUpdates.Apps.Where(x => !x.PermissionsChanged).ToList();

            var supportsInlineFirmwareSync = device.Capabilities.SupportsFirmwareOnSync;
            IEnumerable<ISoftwareUpdate> softwares = null;

            // Firmware is only queried when the device reports it can take firmware during sync;
            // otherwise softwares stays null.
            if(supportsInlineFirmwareSync)
            {
                var request = new SoftwareUpdateRequest { CacheLevel = RequestCacheLevel.NoCache, Device = device, Locale = locale };
                var softwareResponse = await m_updateService.GetSoftwareUpdatesAsync(request);
                // Reinstalls are excluded, primary firmware is kept at any severity, and other
                // updates need at least Recommended severity. Where is deferred, so this filter
                // runs only when the result is enumerated.
                softwares = softwareResponse.Updates.Where(x => !x.IsReinstall && (x.IsPrimaryFirmware || x.ChangeSeverity >= SoftwareChangeSeverity.Recommended));
            }

            IEnumerable<DirectSyncDownload> directSyncDownloads = null;
            // A failed profile lookup inside GetDirectSyncDownloadsAsync is rethrown, so it fails
            // this whole call.
            if(device.IsSetupIncomplete)
                directSyncDownloads = await GetDirectSyncDownloadsAsync(device, oAuthData);

            var responseWithAvailableUpdates = new GetSyncablesResponse(softwares, iqItems, directSyncDownloads);
            return responseWithAvailableUpdates;
        }

        /// <summary>
        /// Builds the settings download, then the sport settings download, which needs the user's
        /// display name from the web profile.
        /// </summary>
        private async Task<IEnumerable<DirectSyncDownload>> GetDirectSyncDownloadsAsync(IDevice device, OAuthData oAuthData)
        {
            var downloads = new List<DirectSyncDownload>();

            // Queue up download of profile data
            var profileUri = new Uri(string.Format("/device-service/deviceservice/all-settings/fit/{0}", device.UnitID), UriKind.Relative);
            // CreateDirectSyncDownload returns null when the FIT type is unknown or the device has
            // no matching data type, so the download is just left out.
            var profileDownload = CreateDirectSyncDownload(device, FitDataType.Settings, profileUri);
            if(profileDownload != null)
                downloads.Add(profileDownload);

            SocialProfileResponse profileResponse;
            try
            {
                // Each call creates its own client around a new OAuthHandler that wraps the shared
                // inner handler.
                var client = new HttpClient(new OAuthHandler(oAuthData, m_httpHandler));
                // The relative path has no leading slash, so under standard URI resolution it
                // keeps the base's last path segment only when that base ends with "/".
                var uri = new Uri(new Uri(Overrides.SyncBaseUrl), "userprofile-service/socialProfile");

                var response = await client.GetAsync(uri);
                response.EnsureSuccessStatusCode();

                var responseString = await response.Content.ReadAsStringAsync();
                profileResponse = JsonConvert.DeserializeObject<SocialProfileResponse>(responseString);
            }
            catch(Exception e)
            {
                // Logged and rethrown, unlike the IQ setting lookup, which swallows its errors.
                Logger.Error("Failed to load connect profile", e);
                throw;
            }

            // The sport settings path is built from the display name, so without one only the
            // profile download is returned.
            if(string.IsNullOrWhiteSpace(profileResponse.DisplayName))
            {
                Logger.Warn("Missing display name, skipping wellness sport settings download.");
                return downloads;
            }

            var sportSettingsUri = new Uri(string.Format("/wellness-service/wellness/wellness-sport-settings/fit/{0}", profileResponse.DisplayName), UriKind.Relative);
            var sportSettingsDownload = CreateDirectSyncDownload(device, FitDataType.Sports, sportSettingsUri);
            if(sportSettingsDownload != null)
                downloads.Add(sportSettingsDownload);

            return downloads;
        }

        private DirectSyncDownload CreateDirectSyncDownload(IDevice device, FitDataType dataType, Uri uri)
        {
            // A null metadata entry ends with a warning and no download.
            var fitDataTypeEntry = Constants.FitDataTypes[dataType];
            if(fitDataTypeEntry == null)
            {
                Logger.Warn("Not queueing download operation. Unknown FIT data type: {0}", dataType);
                return null;
            }

            // Takes the first data type under that FIT name that transfers out of the unit and has
            // a non-blank file path.
            var inputDataType = device.DataTypes[fitDataTypeEntry.FitName].FirstOrDefault(x => x.TransferDirection.HasFlag(TransferDirectionType.OutputFromUnit) && !string.IsNullOrWhiteSpace(x.FilePath));
            if(inputDataType == null)
            {
                Logger.Warn("Not queueing download operation. Device does not support input for FIT data type: {0}", dataType);
                return null;
            }

            // The remote file sync is keyed by the FIT name and fetched from the relative URI.
            return DirectSyncDownload.CreateRemoteFileSync(fitDataTypeEntry.FitName, uri);
        }

        private async Task<IqItemsResponse> CheckForIqUpdatesAsync(IDevice device, OAuthData oAuth, string locale)
        {
            // Devices with no installed apps skip the web request entirely.
            if(!device.InstalledIqApps.Any())
                return null;

            const string uriTemplate = "device-service/deviceservice/device-info/{0}/setting/connect-iq";
            var uriString = string.Format(uriTemplate, device.UnitID);
            var uri = new Uri(new Uri(Overrides.SyncBaseUrl), uriString);
            var request = new HttpRequestMessage(HttpMethod.Get, uri);

            var client = new HttpClient(new OAuthHandler(oAuth, m_httpHandler));
            // Starts as false, so a failed request below counts as auto-update disabled.
            bool? autoUpdatesEnabled = false;
            try
            {
                var response = await client.SendAsync(request);
                response.EnsureSuccessStatusCode();

                var content = await response.Content.ReadAsStringAsync();
                var deserializedValue = JsonConvert.DeserializeObject<Dictionary<string, bool?>>(content);
                // When the key is missing, TryGetValue writes null, the same result as a JSON null
                // value.
                deserializedValue.TryGetValue("autoUpdate", out autoUpdatesEnabled);
            }
            catch(Exception e)
            {
                // Errors are only logged; autoUpdatesEnabled keeps its false and no updates are
                // queried.
                Logger.Warn("Unable to get auto app update setting for device.", e);
            }

            // Example: {"autoUpdate": true} continues; {"autoUpdate": false}, a JSON null or a
            // missing key all return null.
            if(!(autoUpdatesEnabled ?? false))
                return null;

            var updateRequest = new IqUpdatesRequest
            {
                Device = device,
                OAuth = oAuth,
                Locale = locale
            };
            
            return await m_updateService.GetConnectIqUpdatesAsync(updateRequest.Device);
        }

        private IEnumerable<OperationToken> StartSoftware(CompoundSyncRequest request, IEnumerable<ISoftwareUpdate> updates)
        {
            // A null update list yields no tokens; OrderBy is stable, so updates with the same
            // InstallationOrder keep their input order.
            var orderedUpdates = updates?.OrderBy(x => x.InstallationOrder);
            foreach(var u in orderedUpdates ?? Enumerable.Empty<ISoftwareUpdate>())
            {
                var updateRequest = new UpdateSoftwareRequest
                {
                    Device = request.Device,
                    Update = u,
                    FailOnDisconnectedDevice = true,
                    IsAutomatic = request.IsAutomatic
                };
                var response = m_operationService.StartSoftwareUpdate(updateRequest);
                yield return response.Token;
            }
        }

        /// <summary>
        /// One static logger shared by every instance.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}
