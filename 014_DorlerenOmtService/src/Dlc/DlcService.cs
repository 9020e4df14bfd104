/*
 * Exposes device content (DLC) operations as a WCF service: looking up safety camera and
 * third-party content updates, and starting and managing install operations. Update lookups either
 * post device details as JSON to a caller-given endpoint or call per-unit remote services built
 * from the unit ID. Both routes end in the private converters that turn wire DTOs into
 * SafetyCameraUpdate and DlcUpdate lists. Installs are built in a device-specific Autofac scope,
 * handed to the operation manager, and their tokens recorded in m_dlcTokens. Later wait, cancel
 * and acknowledge calls check tokens against that list, while continue, result and status calls go
 * to the operation manager unchecked.
 */
using Autofac;
using Autofac.Core.Activators.Reflection;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Dlc;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Dlc.SafetyCamera;
using Dorleren.Omt.Service.Net;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Dlc;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Utility;
using Networking;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.ServiceModel;
using System.Threading.Tasks;
using DeviceXmlUtil;

namespace Dorleren.Omt.Service.Dlc
{
    /// <summary>
    /// One instance serves every call and calls may run at the same time, so all instance fields,
    /// m_dlcTokens included, are shared by every request.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class DlcService : IDlcService
    {
        /// <summary>
        /// Key in the device's per-connection data store whose string list holds installed part
        /// numbers; GetSafetyCameraUpdatesAsync reads it to mark matching regions as reinstalls.
        /// </summary>
        public const string InstalledDlcKey = "Dorleren.Omt.Service.Dlc.DlcService.InstalledDlc";

        private readonly IDeviceService m_deviceService;
        private readonly HttpClient m_httpClient;
        private readonly Progress<IOperationStatus> m_progress;
        private readonly IOperationManager m_operationManager;
        /// <summary>
        /// Tokens of every install started through StartDlcInstall; WhenCompleteAsync,
        /// CancelOperation and AcknowledgeOperation test incoming tokens against this list.
        /// </summary>
        private readonly List<OperationToken> m_dlcTokens = new List<OperationToken>();
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly Func<UnitId, Networking.Omt.IDlcService> _omtDlcService;
        private readonly Func<UnitId, Networking.Omt.IUnitService> _unitService;
        private readonly ILifetimeScope _scope;
        /// <summary>
        /// Device service, operation manager and HTTP client throw ArgumentNullException when null;
        /// the two factories and the scope are stored without a check.
        /// </summary>
        public DlcService(IDeviceService deviceService, IOperationManager operationManager, HttpClient httpClient, Func<UnitId, Networking.Omt.IDlcService> omtDlcService, Func<UnitId, Networking.Omt.IUnitService> unitService, ILifetimeScope scope)
        {
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            m_operationManager = operationManager ?? throw new ArgumentNullException(nameof(operationManager));
            // Progress<T> captures the synchronization context current at construction, so status
            // reports from install operations reach OnOperationStatus through that context, or the
            // thread pool if there is none.
            m_progress = new Progress<IOperationStatus>(m_operationManager.OnOperationStatus);
            _omtDlcService = omtDlcService;
            _unitService = unitService;
            _scope = scope;
        }

        /// <summary>
        /// Sends the device's model, software version, current content part numbers and supported
        /// data type names as JSON to endpoint and converts the reply into external and safety
        /// camera updates. A non-success HTTP status throws from EnsureSuccessStatusCode before
        /// anything is parsed. Safety camera regions get an empty installed list here, so only the
        /// server's own IsReinstall flag marks them.
        /// </summary>
        public async Task<GetDlcUpdatesResponse> GetExternalDlcUpdatesAsync(XmlDevice xmlDevice, Uri endpoint)
        {
            var unitService = _unitService(new UnitId(xmlDevice.Id));
            // The result is discarded; only its completion is awaited before the request is built.
            await unitService.GetUnitDisplayInfoAsync(xmlDevice.Model.PartNumber);
            var request = new DlcUpdateDetailsRequest
            {
                UnitId = xmlDevice.Id,
                Model = xmlDevice.Model.Description,
                SerialNumber = "device.SerialNumber",
                SoftwarePartNumber = xmlDevice.Model.PartNumber,
                SoftwareVersion = xmlDevice.Model.SoftwareVersion,
                CurrentPartNumbers = xmlDevice.MassStorageMode.UpdateFiles.Select(x => x.PartNumber).ToList(),
                SupportedContentTypes = xmlDevice.MassStorageMode.DataTypes.Values.Select(x => x.Name).ToList()
            };

            var response = await m_httpClient.PostAsJsonAsync(endpoint, request);
            response.EnsureSuccessStatusCode();
            var content = await response.Content.ReadAsStringAsync();
            // Type name handling is off, so $type hints in the reply cannot choose which classes
            // get created; parse errors go to the shared error handler.
            var settings = new Newtonsoft.Json.JsonSerializerSettings
            {
                TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None,
                Error = DefaultJsonSerializerSettings.ErrorHandler
            };
            var result = Newtonsoft.Json.JsonConvert.DeserializeObject<DlcUpdateDetailsResponse>(content, settings);
            var externalDlcUpdates = GetExternalDlcUpdates(result.DlcUpdateDetails);
            // A reply without safety camera details yields an empty list rather than null.
            var listToReturn = result.SafetyCameraUpdateDetails ?? new List<SafetyCameraUpdateDetails>();
            return new GetDlcUpdatesResponse(GetSafetyCameraUpdates(listToReturn, Enumerable.Empty<string>()), externalDlcUpdates);
        }

        /// <summary>
        /// Fetches safety camera updates for the request locale from the unit's remote service,
        /// then reads the installed part numbers from per-connection data so already installed
        /// regions come back as reinstalls. A cache level of NoCache asks the remote call to
        /// invalidate its cache. External updates are always null in this response.
        /// </summary>
        public async Task<GetDlcUpdatesResponse> GetSafetyCameraUpdatesAsync(GetDlcUpdatesRequest request)
        {
            var unitId = new UnitId(request.Device.UnitID);
            bool invalidateCache = request.CacheLevel == RequestCacheLevel.NoCache;
            var updatesProto = await _omtDlcService(unitId).GetSafetyCameraUpdatesAsync(request.Locale, invalidateCache);
            var perConnectionRequest = new GetPerConnectionDataRequest
            {
                Device = request.Device
            };
            var perConnectionResponse = await m_deviceService.GetPerConnectionDataAsync(perConnectionRequest);
            // When the data store has no list under InstalledDlcKey, an empty sequence is used and
            // no region is marked by this step.
            var safetyCameras = GetSafetyCameraUpdates(updatesProto, perConnectionResponse.DataStore.GetStringList(InstalledDlcKey) ?? Enumerable.Empty<string>());

            return new GetDlcUpdatesResponse(safetyCameras, null);
        }

        /// <summary>
        /// Asks the unit's remote service for download details of the given part numbers. A null
        /// response gives an empty safety camera list and null downloadable content.
        /// </summary>
        public async Task<ProductDownloadDetailsResponse> GetProductDownloadDetailsAsync(ProductDownloadDetailsRequest request)
        {
            var unitId = new UnitId(request.Device.UnitID);
            var response = await _omtDlcService(unitId).GetProductDownloadDetailsAsync(request.Locale, request.PartNumbers.ToArray());
            var safetyCameraUpdates = GetSafetyCameraUpdates(response?.SafetyCameraUpdateDetails?.ToArray(), Enumerable.Empty<string>());
            // Select is deferred: FirstPartyDlcDownloadDetails objects are built each time the
            // sequence is enumerated, not here.
            var downloadableContent = response?.DownloadableContents?.Select(x => new FirstPartyDlcDownloadDetails(x));
            return new ProductDownloadDetailsResponse(safetyCameraUpdates, downloadableContent);
        }

        /// <summary>
        /// Builds an install operation for the device, registers its token, starts it through the
        /// operation manager and returns the token at once without waiting. A null request or
        /// device throws before any scope is opened.
        /// </summary>
        public StartOperationResponse StartDlcInstall(InstallDlcRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            if (request.Device == null)
            {
                throw new ArgumentException("request.Device can not be null");
            }

            // The operation is resolved from a scope tied to this device, so device-specific
            // registrations apply to it.
            var updateScope = _scope.BeginDeviceScope(request.Device);
            var factory = updateScope.Resolve<Func<DlcOperationRequest, InstallDlcOperation>>();
            // The operation gets CancellationToken.None; cancel requests go through the operation
            // manager instead.
            var installDlcOperation = factory(new DlcOperationRequest(request, m_progress, System.Threading.CancellationToken.None));
            // ContinueWith without options runs however the operation ends, success, fault or
            // cancel, so the scope the operation was resolved from lives exactly until then.
            installDlcOperation.WhenCompleteAsync().ContinueWith(_ => updateScope.Dispose());
            // Recorded before StartOperation so the token handed back is already accepted by
            // WhenCompleteAsync, CancelOperation and AcknowledgeOperation.
            m_dlcTokens.Add(installDlcOperation.Token);
            m_operationManager.StartOperation<InstallDlcResponse>(request.Device.UnitID, installDlcOperation);
            return new StartOperationResponse(installDlcOperation.Token);
        }

        /// <summary>
        /// Passes the request to the operation waiting on request.Token; this token is not checked
        /// against m_dlcTokens.
        /// </summary>
        public void ContinueDlcInstall(ContinueDlcInstallRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            _ = request.Token;

            m_operationManager.Continue<ContinueDlcInstallRequest, InstallDlcResponse>(request.Token, request);
        }

        /// <summary>
        /// Returns the operation manager's task for the token's InstallDlcResponse; no m_dlcTokens
        /// check is made.
        /// </summary>
        public Task<InstallDlcResponse> GetInstallDlcResultAsync(OperationRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            return m_operationManager.GetTask<InstallDlcResponse>(request.Token);
        }

        /// <summary>
        /// Status queries are forwarded as is, with no filtering to tokens started by this service.
        /// </summary>
        public GetOperationStatusesResponse GetOperationStatuses(GetOperationStatusesRequest request)
        {
            return m_operationManager.GetOperationStatus(request);
        }

        public GetAllOperationStatusesResponse GetAllOperationStatuses()
        {
            return m_operationManager.GetAllOperationStatuses();
        }

        public GetOperationQueueStatusResponse GetOperationQueueStatus()
        {
            return m_operationManager.GetOperationQueueStatus();
        }

        /// <summary>
        /// Returns a task that completes when every given operation has finished. The first token
        /// not in m_dlcTokens throws InvalidOperationException before any task is gathered: tokens
        /// A (started here) and X (not) throw on X. Null or empty Tokens give Task.WhenAll over
        /// nothing, which is already complete.
        /// </summary>
        public Task WhenCompleteAsync(OperationsRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var tasks = new List<Task>();

            foreach (var token in request.Tokens ?? Enumerable.Empty<OperationToken>())
            {
                if (!m_dlcTokens.Contains(token))
                {
                    throw new InvalidOperationException("Invalid operation token");
                }
                tasks.Add(m_operationManager.GetTask(token));
            }
            return Task.WhenAll(tasks);
        }

        /// <summary>
        /// Cancels only tokens started here. For a request of A and X where only A is recorded, a
        /// warning is logged and just A is cancelled; if none are recorded, a debug message is
        /// logged and nothing is sent. Intersect also drops duplicate tokens.
        /// </summary>
        public void CancelOperation(OperationsRequest request)
        {
            var tokensToCancel = (request.Tokens ?? Enumerable.Empty<OperationToken>()).ToList();
            var validTokensToCancel = m_dlcTokens.Intersect(tokensToCancel).ToList();

            if (!validTokensToCancel.Any())
            {
                Logger.Debug("Failed to cancel. Specified dlc token(s) do not exist.");
                return;
            }

            if (tokensToCancel.Except(validTokensToCancel).Any())
            {
                Logger.Warn("Ignoring non-dlc tokens in cancel request.");
            }

            var newRequest = new OperationsRequest
            {
                Tokens = validTokensToCancel
            };
            m_operationManager.CancelOperation(newRequest);
        }

        /// <summary>
        /// Same filtering as CancelOperation, applied to acknowledgements: unknown tokens are
        /// dropped with a warning, and an all-unknown request only logs.
        /// </summary>
        public void AcknowledgeOperation(AcknowledgeRequest request)
        {
            var tokensToAcknowledge = (request.Tokens ?? Enumerable.Empty<OperationToken>()).ToList();
            var validTokensToAcknowledge = m_dlcTokens.Intersect(tokensToAcknowledge).ToList();

            if (!validTokensToAcknowledge.Any())
            {
                Logger.Debug("Failed to acknowledge. Specified dlc token(s) do not exist.");
                return;
            }

            if (tokensToAcknowledge.Except(validTokensToAcknowledge).Any())
            {
                Logger.Warn("Ignoring non-dlc tokens in acknowledge request.");
            }

            var newRequest = new AcknowledgeRequest
            {
                Tokens = validTokensToAcknowledge
            };
            m_operationManager.Acknowledge(newRequest);
        }

        /// <summary>
        /// Turns each external update with at least one download entry into a DlcUpdate; updates
        /// with null or empty Downloads are skipped. A download is kept only with an absolute URL
        /// and a non-null key, so an update whose entries all fail still appears, with an empty
        /// download list.
        /// </summary>
        private List<DlcUpdate> GetExternalDlcUpdates(List<DlcUpdatesDetails> updateDetails)
        {
            var updatesList = new List<DlcUpdate>();
            foreach (var update in updateDetails)
            {
                if (update.Downloads != null && update.Downloads.Count > 0)
                {
                    var downloadList = new List<ThirdPartyDlcContent>();
                    Uri eulaUri;
                    foreach (var entry in update.Downloads)
                    {
                        if (Uri.TryCreate(entry.DownloadUrl, UriKind.Absolute, out var downloadUri) && entry.DownloadKey != null)
                        {
                            // A size of 0 is stored back on the entry as null, so it reaches
                            // ThirdPartyDlcContent as unknown size.
                            if (entry.SizeInBytes == 0)
                            {
                                entry.SizeInBytes = null;
                            }
                            downloadList.Add(new ThirdPartyDlcContent(entry.DownloadKey, downloadUri, entry.SizeInBytes, entry.Md5, entry.DataTypes));
                        }
                    }

                    eulaUri = null;
                    // A blank EULA URL leaves eulaUri null silently; a malformed non-blank one is
                    // logged and TryCreate leaves eulaUri null.
                    if (!string.IsNullOrWhiteSpace(update.EulaUrl) && !Uri.TryCreate(update.EulaUrl, UriKind.Absolute, out eulaUri))
                    {
                        Logger.Info("Eula URL " + update.EulaUrl + " is not well-formed. Ignoring...");
                    }

                    var dlcUpdate = new DlcUpdate(downloadList, eulaUri, update.Name);
                    updatesList.Add(dlcUpdate);
                }
            }
            return updatesList;
        }

        /// <summary>
        /// Converts safety camera details from the JSON reply. Every region of an update shares one
        /// UpdateKey built from the update's part number, and a region whose PartNumber appears in
        /// installed is swapped for its AsReinstall form. A null list gives an empty result.
        /// </summary>
        private List<SafetyCameraUpdate> GetSafetyCameraUpdates(List<SafetyCameraUpdateDetails> updates, IEnumerable<string> installed)
        {
            var updatesList = new List<SafetyCameraUpdate>();

            foreach (var update in updates ?? Enumerable.Empty<SafetyCameraUpdateDetails>())
            {
                var updateKey = new UpdateKey(UpdateType.SafetyCamera, update.PartNumber);
                // ToList fixes the regions now, so the reinstall pass below works on a built list.
                var regions = (update.RegionsUpdateDetails ?? Enumerable.Empty<SafetyCameraRegionUpdateDetails>()).Select(region =>
                {
                    var url = region.TokenizedDownloadUrl;
                    var downloadable = Downloadable.Create(updateKey, url, null, region.SizeInBytes);
                    return new
                    SafetyCameraRegion(downloadable, region.ContentPartNumber, region.RegionId, region.DeviceNodes, region.IsReinstall, update.PartNumber);
                })
                    .ToList();

                Uri eulaUri = null;
                if (!string.IsNullOrWhiteSpace(update.EulaUrl) && !Uri.TryCreate(update.EulaUrl, UriKind.Absolute, out eulaUri))
                {
                    Logger.Info("Eula URL " + update.EulaUrl + " is not well-formed. Ignoring...");
                }
                // since all regions in this object are part of an actual "update" we want them to show install status correctly
                regions = regions.Select(region => installed.Any(x => x == region.PartNumber) ? region.AsReinstall() : region).ToList();
                updatesList.Add(new SafetyCameraUpdate(updateKey, regions, update.PartNumber, eulaUri, update.Name));
            }
            return updatesList;
        }

        /// <summary>
        /// Same conversion as the overload above, for the DTO array returned by the remote DLC
        /// service; a null array gives an empty list.
        /// </summary>
        private List<SafetyCameraUpdate> GetSafetyCameraUpdates(Networking.Omt.Dto.DlcService.SafetyCameraUpdateDetails[] updates, IEnumerable<string> installed)
        {
            var updatesList = new List<SafetyCameraUpdate>();

            foreach (var update in updates ?? Enumerable.Empty<Networking.Omt.Dto.DlcService.SafetyCameraUpdateDetails>())
            {
                var updateKey = new UpdateKey(UpdateType.SafetyCamera, update.PartNumber);
                var regions = (update.RegionsUpdateDetails ?? Enumerable.Empty<Networking.Omt.Dto.DlcService.RegionsUpdateDetail>()).Select(region =>
                {
                    var url = region.TokenizedDownloadUrl;
                    var downloadable = Downloadable.Create(updateKey, url, null, region.SizeInBytes);
                    return new SafetyCameraRegion(downloadable, region.ContentPartNumber, region.RegionId, region.DeviceNodes, region.IsReinstall, update.PartNumber);
                })
                    .ToList();

                Uri eulaUri = null;
                if (!string.IsNullOrWhiteSpace(update.EulaUrl) && !Uri.TryCreate(update.EulaUrl, UriKind.Absolute, out eulaUri))
                {
                    Logger.Info("Eula URL " + update.EulaUrl + " is not well-formed. Ignoring...");
                }
                // since all regions in this object are part of an actual "update" we want them to show install status correctly
                regions = regions.Select(region => installed.Any(x => x == region.PartNumber) ? region.AsReinstall() : region).ToList();
                updatesList.Add(new SafetyCameraUpdate(updateKey, regions, update.PartNumber, eulaUri, update.Name));
            }
            return updatesList;
        }
    }
}
