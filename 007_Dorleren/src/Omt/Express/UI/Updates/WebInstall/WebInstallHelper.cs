using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Updates.Map;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using Newtonsoft.Json;

namespace Dorleren.Omt.Express.UI.Updates.WebInstall
{
    /// <summary>
    /// Reads a web install's manifest and finds, for each known device, the map update and the
    /// add-on content that the manifest's endpoints offer it.
    /// </summary>
    public class WebInstallHelper
    {
        private readonly IDeviceRepository m_deviceRepository;
        private readonly IUpdateService m_updateService;
        private readonly INavigationService m_navigationService;
        private readonly IDlcService m_dlcService;

        public WebInstallHelper(IDeviceRepository deviceRepository, IUpdateService updateService, INavigationService navigationService, IDlcService dlcService)
        {
            m_deviceRepository = deviceRepository;
            m_updateService = updateService;
            m_navigationService = navigationService;
            m_dlcService = dlcService;
        }

        /// <summary>
        /// Downloads the manifest and pairs it with the installs of the devices it has updates for;
        /// null when no device has one.
        /// </summary>
        public async Task<WebInstallInfo> GetInstallInfoAsync(Uri manifestUrl)
        {
            MapUpdateManifestDetails manifest;
            using (var client = new HttpClient())
            {
                manifest = JsonConvert.DeserializeObject<MapUpdateManifestDetails>(await client.GetStringAsync(manifestUrl));
            }

            Uri.TryCreate(manifest?.MapUpdateEndpoint, UriKind.Absolute, out var mapEndpoint);
            Uri.TryCreate(manifest?.DlcEndpoint, UriKind.Absolute, out var dlcEndpoint);
            var installs = new List<DeviceInstall>();
            foreach (var device in await m_deviceRepository.GetAllDevicesAsync())
            {
                var install = await GetDeviceInstallAsync(device, mapEndpoint, dlcEndpoint);
                if (install != null)
                {
                    installs.Add(install);
                }
            }

            return installs.Any() ? new WebInstallInfo(manifest, installs) : null;
        }

        /// <summary>
        /// The update that the map endpoint offers the device and the add-on content that the DLC
        /// endpoint offers it; null when neither offers anything.
        /// </summary>
        public async Task<DeviceInstall> GetDeviceInstallAsync(IClientDevice device, Uri mapUpdateUri, Uri dlcUri)
        {
            var dlcUpdates = dlcUri == null ? null : (await m_dlcService.GetExternalDlcUpdatesAsync(device.XmlDevice, dlcUri)).DlcUpdates;
            var response = mapUpdateUri == null ? null : await m_updateService.GetExternalMapUpdatesAsync(new ExternalMapUpdateRequest
            {
                Device = device.Device,
                Locale = LocaleHelper.GetDorlerenLocale(),
                MapUpdateUri = mapUpdateUri,
            });
            if (response?.Update == null && !(dlcUpdates?.Any() ?? false))
            {
                return null;
            }

            var maps = response?.Update == null ? null : new[] { new MapItem(response.Update) };
            return new DeviceInstall(device, UpdateGroup.CreateUpdateGroup(maps, null, null, null, dlcUpdates: dlcUpdates));
        }

        public void ShowGenericManifestErrorModal() =>
            m_navigationService.ShowModal(MessageViewModel.CreateSingleOptionMessage(Resources.GenericManifestFailureHeader, Resources.GenericErrorMessage, Resources.Continue));
    }
}
