using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Update.AutoCheck;
using Dorleren.Omt.Service.Update.Connect;
using Dorleren.Omt.Service.Update.ConnectIq;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Service.Update.Application;
using Dorleren.Omt.Service.Update.Language;
using Dorleren.Omt.Service.Update.Map.Gemini;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Operation.Sync.Download;
using Dorleren.Omt.Service.Shared.Net;
using Networking;
using Networking.Connect;
using Networking.ITServices;
using Networking.Omt;
using Networking.Omt.Dto.DeviceSoftware;
using Networking.Omt.Dto.Gemini;
using DeviceManagement;
using Dorleren.Omt.Device.IO;
using IDevice = Dorleren.Omt.Device.DataTypes.IDevice;
using InstalledIqApp = Dorleren.Omt.Device.DataTypes.InstalledIqApp;
using SoftwareUpdateOption = Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.SoftwareUpdate.SoftwareUpdateOption;
using ChangeSeverity = Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.SoftwareUpdate.ChangeSeverity;
using UrlDto = Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.MapUpdate.UrlDto;

namespace Dorleren.Omt.Service.Update
{
    /// <summary>
    /// The update service: asks the device software service for the updates of a device's part number and software
    /// version and hands them on as software updates that the software operations install.
    /// </summary>
    [System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple)]
    public class UpdateService : IUpdateService
    {
        private readonly IDeviceSoftware m_deviceSoftware;
        private readonly Func<UnitId, IAppServices> m_appServices;
        private readonly Func<UnitId, ConnectQueueClient> m_connectQueue;
        private readonly IApplicationService m_applicationService;
        private bool m_backgroundDownloadAllowed = true;
        private readonly Func<UnitId, IGemini> m_gemini;
        private readonly Device.IDeviceService m_deviceService;
        private readonly IGarageService m_garageService;
        private readonly HttpClient m_httpClient;
        private readonly IDeviceIO m_deviceIO;
        private readonly Func<Func<DeviceXmlUtil.XmlDevice>, IMapUpdateService> m_mapUpdateService;

        public UpdateService(IDeviceSoftware deviceSoftware, Func<UnitId, IAppServices> appServices, Func<UnitId, IGemini> gemini, Device.IDeviceService deviceService, IGarageService garageService, HttpClient httpClient, Func<UnitId, ConnectQueueClient> connectQueue,
            IDeviceIO deviceIO, Func<Func<DeviceXmlUtil.XmlDevice>, IMapUpdateService> mapUpdateService, IApplicationService applicationService)
        {
            m_deviceSoftware = deviceSoftware ?? throw new ArgumentNullException(nameof(deviceSoftware));
            m_appServices = appServices ?? throw new ArgumentNullException(nameof(appServices));
            m_gemini = gemini ?? throw new ArgumentNullException(nameof(gemini));
            m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            m_garageService = garageService ?? throw new ArgumentNullException(nameof(garageService));
            m_httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
            m_connectQueue = connectQueue ?? throw new ArgumentNullException(nameof(connectQueue));
            m_deviceIO = deviceIO ?? throw new ArgumentNullException(nameof(deviceIO));
            m_mapUpdateService = mapUpdateService ?? throw new ArgumentNullException(nameof(mapUpdateService));
            m_applicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService));
        }

        public async Task<SoftwareUpdateResponse> GetSoftwareUpdatesAsync(SoftwareUpdateRequest request)
        {
            var device = request?.Device ?? throw new ArgumentNullException(nameof(request));
            var response = await m_deviceSoftware.GetDeviceSoftwareUpdatesAsync(new UnitId(device.UnitID), device.FirmwarePartNumber, device.FirmwareVersion).ConfigureAwait(false);
            var updates = (response?.Updates ?? Enumerable.Empty<DeviceSoftwareUpdate>()).Select(u => (ISoftwareUpdate)new SoftwareUpdate(ToOption(u)));
            return new SoftwareUpdateResponse(updates, null, null, DateTime.Now);
        }

        public void SetBackgroundDownloadPermission(bool shouldDownload) => m_backgroundDownloadAllowed = shouldDownload;

        /// <summary>
        /// Asks the map update service for the device's map updates and hands each on as a detailed map update (one
        /// that can't be parsed is left out), its reinstalls apart.
        /// </summary>
        public async Task<MapUpdateResponse> GetMapUpdatesAsync(MapUpdateRequest request)
        {
            var device = request?.Device ?? throw new ArgumentNullException(nameof(request));
            var xmlDevice = device.XmlDevice;
            var response = await m_mapUpdateService(() => xmlDevice).GetMapUpdatesAsync(request.Locale).ConfigureAwait(false);
            var updates = (response?.Updates ?? Enumerable.Empty<Networking.Omt.Dto.MapUpdateService.MapUpdateDetails>())
                .Select(u => ToDetailedMapUpdate(u.MapUpdateInfo, u.DownloadDetails, request.Locale, device))
                .Where(u => u != null).ToList();
            return new MapUpdateResponse(updates.Where(u => !u.HasReinstall()), updates.Where(u => u.HasReinstall()),
                response?.PurchasableProducts?.Select(p => new PurchasableProduct(p)), DateTime.Now);
        }

        /// <summary>
        /// The map update that a web install's endpoint offers the device: the device description and locale are posted
        /// to it, and its answer (the update and its download details) is made a detailed map update; null when it offers none.
        /// </summary>
        public async Task<ExternalMapUpdateResponse> GetExternalMapUpdatesAsync(ExternalMapUpdateRequest request)
        {
            var device = request?.Device ?? throw new ArgumentNullException(nameof(request));
            var response = await m_httpClient.PostAsJsonAsync(request.MapUpdateUri, new { deviceXml = device.DeviceXml, locale = request.Locale }).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            var external = Newtonsoft.Json.JsonConvert.DeserializeObject<GetExternalMapResponse>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            var update = external?.MapUpdateInfo == null || external.DownloadDetails == null ? null
                : ToDetailedMapUpdate(external.MapUpdateInfo, external.DownloadDetails, request.Locale, device);
            return update == null ? null : new ExternalMapUpdateResponse(update);
        }

        /// <summary>
        /// This program's update above the version it runs, as the application service offers it (none when it offers none).
        /// </summary>
        public async Task<GetApplicationUpdateResponse> GetApplicationUpdateAsync(GetApplicationUpdateRequest request)
        {
            var update = await m_applicationService.GetApplicationUpdateAsync(request.ApplicationName, request.Version, request.Locale).ConfigureAwait(false);
            return new GetApplicationUpdateResponse(update?.FileUrl == null ? null
                : new ApplicationUpdate(update, request.ApplicationName, new Uri(new Uri(LegacyOverrides.OmtBaseUrl), update.FileUrl.Url).ToString()));
        }

        /// <summary>
        /// The device's software updates that are for one language (those with a locale), each language's as one language
        /// pack named by its locale.
        /// </summary>
        public async Task<LanguagePackResponse> GetLanguagePacksAsync(LanguagePackRequest request)
        {
            var software = await GetSoftwareUpdatesAsync(new SoftwareUpdateRequest { Device = request.Device, Locale = request.Locale, CacheLevel = request.CacheLevel }).ConfigureAwait(false);
            var packs = software.Updates.Where(u => !string.IsNullOrWhiteSpace(u.Locale)).GroupBy(u => u.Locale).Select(g => new LanguagePackUpdate(g.Key, g, null));
            return new LanguagePackResponse(packs, DateTime.Now);
        }

        /// <summary>
        /// The garage's collections, vehicles and voices, each collection with the vehicles and voices it bundles.
        /// </summary>
        public async Task<Garage.GarageUpdateResponse> GetGarageContentAsync()
        {
            var collections = (await m_garageService.GetCollectionsAsync().ConfigureAwait(false)).Select(Garage.GarageUpdate.FromJson).Where(u => u != null).ToList();
            var vehicles = (await m_garageService.GetVehiclesAsync().ConfigureAwait(false)).Select(Garage.GarageUpdate.FromJson).Where(u => u != null).ToList<Garage.IGarageUpdate>();
            var voices = (await m_garageService.GetVoicesAsync().ConfigureAwait(false)).Select(Garage.GarageUpdate.FromJson).Where(u => u != null).ToList<Garage.IGarageUpdate>();
            collections.ForEach(c => Garage.GarageUpdate.AddRelatedUpdates(c, vehicles, voices));
            return new Garage.GarageUpdateResponse(collections.ToList<Garage.IGarageUpdate>(), vehicles, voices, DateTime.Now);
        }

        /// <summary>
        /// The items that Connect queued for the device's unit; a refused sign-in throws UnauthorizedException (or
        /// ComputerTimeException when the computer's clock is far from the server's).
        /// </summary>
        public async Task<ConnectQueueResponse> GetConnectQueueAsync(IDevice device)
        {
            DeviceMessagesResponse messages;
            try
            {
                messages = await m_connectQueue(new UnitId(device.UnitID)).GetDeviceMessagesAsync().ConfigureAwait(false);
            }
            catch (HttpRequestManagerException ex)
            {
                ex.Response.EnsureAuthorized();
                throw;
            }

            return new ConnectQueueResponse(messages?.Messages?.Select(m => m.ToConnectQueueItem()), DateTime.Now);
        }

        /// <summary>
        /// The unit's store apps whose latest version is newer than the one installed on the device (the apps that its
        /// detection read; none when it read none).
        /// </summary>
        public async Task<IqItemsResponse> GetConnectIqUpdatesAsync(IDevice device)
        {
            var installed = (device ?? throw new ArgumentNullException(nameof(device))).InstalledIqApps ?? new InstalledIqApp[0];
            var apps = await m_appServices(new UnitId(device.UnitID)).GetConnectIqItemsAsync().ConfigureAwait(false);
            var updates = apps.Where(a => installed.Any(i => i.AppId == a.AppId && i.Version < a.LatestInternalVersionNumber));
            return new IqItemsResponse(updates.Select(a => a.AsConnectIqItem()), DateTime.Now);
        }

        /// <summary>
        /// The Gemini service's sections for the device (its description as the device manager reads it now, else as
        /// it was read at connection), one update per release; a release all of whose sections are installed is a reinstall.
        /// </summary>
        public async Task<GeminiMapUpdateResponse> GetGeminiMapUpdatesAsync(GeminiMapUpdateRequest request, IAppConfig appConfig, IDeviceManager dmDeviceManager)
        {
            var device = request?.Device ?? throw new ArgumentNullException(nameof(request));
            var deviceXml = dmDeviceManager == null ? device.DeviceXml : (await dmDeviceManager.GetXmlDeviceAsync().ConfigureAwait(false)).ToString();
            var response = await m_gemini(new UnitId(device.UnitID)).GetUpdatesAsync(deviceXml, request.Locale).ConfigureAwait(false);
            var hosts = response.DownloadHosts;
            var downloadHosts = new Download.DownloadHosts(ToUri(hosts?.ForegroundPrimaryHost), ToUri(hosts?.BackgroundPrimaryHost), hosts?.FailoverHosts?.Select(ToUri));
            var updates = (response.Sections ?? new List<GeminiMapSection>())
                .GroupBy(s => (s.Release.ProductGroupCode, s.Release.MajorVersion, s.Release.MinorVersion))
                .Select(g => new GeminiMapUpdate(g.First().Release, g.ToList(), downloadHosts, new List<GeminiFileToRemove>(), new List<string>(), null, device.GetXmlCreationTime(), response))
                .ToList();
            return new GeminiMapUpdateResponse(updates.Where(u => u.IsUpdate).ToList(), updates.Where(u => u.IsReinstall).ToList());
        }

        /// <summary>
        /// Records the installed sections as completed map updates in the device's completed updates store.
        /// </summary>
        public async Task SetCompletedGeminiUpdatesAsync(SetCompletedGeminiUpdatesRequest request)
        {
            var device = request?.Device ?? throw new ArgumentNullException(nameof(request));
            var stored = await m_deviceService.GetDataStoreAsync(new Device.GetDataStoreRequest { Device = device, DataStoreId = Shared.Device.DeviceConstants.CompletedUpdatesDataStoreId }).ConfigureAwait(false);
            var keys = request.Sections.Select(s => (IUpdateKey)new UpdateKey(UpdateType.Map, s.Identifier.MapImagePartNumber)).ToList();
            await m_deviceService.SetPerConnectionDataAsync(new Device.SetPerConnectionDataRequest
            {
                Device = device,
                DataStore = Utility.DataStores.CreateCompletedUpdatesStore(new Device.DataStore(stored.DataStore), keys, null)
            }, Shared.Device.DeviceConstants.CompletedUpdatesDataStoreId).ConfigureAwait(false);
        }

        /// <summary>
        /// True while a primary firmware file is still where the device takes it (the update file that its description
        /// names for its own part number); the device removes that file when it applies it on restart.
        /// </summary>
        public Task<bool> HasUnappliedPrimaryFirmwareUpdateAsync(IDevice device) => Task.Run(() => device.UpdateFiles[device.FirmwarePartNumber]
            .Select(file => file.BuildFullPath()).Any(path => path != null && m_deviceIO.FileExistsInternal(device.MountPoint, path)));

        // The update kinds below have no service client in this build.
        public Task<SetAutoDownloadResponse> SetAutoDownloadAsync(SetAutoDownloadRequest request) => throw Missing("automatic downloads");

        public Task<CompletedDownloadResponse> GetCompletedDownloadsAsync(CompletedDownloadRequest request) => throw Missing("completed map downloads");

        /// <summary>A map update and its download details as a detailed map update (null when they can't be parsed).</summary>
        private static DetailedMapUpdate ToDetailedMapUpdate(Networking.Omt.Dto.MapUpdateService.MapUpdateInfo info, Networking.Omt.Dto.MapUpdateService.DownloadedDetailsResponse details, string locale, IDevice device) =>
            DetailedMapUpdate.Create(new PreloadedMapUpdate(info), details, locale, info.DisplayName, device.DataTypes["NMaps"].Any());

        private static Uri ToUri(string url) => Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri : null;

        private static NotSupportedException Missing(string what) => new NotSupportedException($"Not in this build: {what}.");

        /// <summary>
        /// The device software service's update in the form the software update reads.
        /// </summary>
        private static SoftwareUpdateOption ToOption(DeviceSoftwareUpdate update)
        {
            Enum.TryParse(update.Severity, true, out ChangeSeverity severity);
            return new SoftwareUpdateOption
            {
                PartNumber = update.PartNumber,
                SoftwareVersion = update.Version,
                DisplayName = update.ProductName,
                DataType = update.DataType,
                Locale = update.Locale,
                FilePathOnUnit = update.Installation?.Path == null ? null : System.IO.Path.Combine(update.Installation.Path, update.Installation.FileName ?? string.Empty),
                InstallationOrder = update.Installation?.Order.ToString(),
                IsPrimaryFirmware = update.IsPrimaryFirmware,
                IsReinstall = update.Installation?.IsReinstall ?? false,
                IsRestartRequired = update.Installation?.IsRestartRequired ?? false,
                ChangeSeverity = severity,
                Changes = update.ReleaseNotes,
                EulaUrl = update.EulaUrl,
                Url = new UrlDto { Url = update.Deliverable?.DownloadUrl, Md5 = update.Deliverable?.Md5, Size = update.Deliverable?.SizeInBytes },
            };
        }
    }
}
