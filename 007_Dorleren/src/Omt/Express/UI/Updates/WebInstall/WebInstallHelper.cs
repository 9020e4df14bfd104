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
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using Newtonsoft.Json;

namespace Dorleren.Omt.Express.UI.Updates.WebInstall
{
    /// <summary>
    /// Reads a web install's manifest and finds, for each known device, the map update that the
    /// manifest's endpoint offers it.
    /// </summary>
    public class WebInstallHelper
    {
        private readonly IDeviceRepository m_deviceRepository;
        private readonly IUpdateService m_updateService;
        private readonly INavigationService m_navigationService;

        public WebInstallHelper(IDeviceRepository deviceRepository, IUpdateService updateService, INavigationService navigationService)
        {
            m_deviceRepository = deviceRepository;
            m_updateService = updateService;
            m_navigationService = navigationService;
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
        /// The update that the map endpoint offers the device; null when it offers none. A DLC
        /// endpoint is offered through the device's purchases, so it adds nothing here.
        /// </summary>
        public async Task<DeviceInstall> GetDeviceInstallAsync(IClientDevice device, Uri mapUpdateUri, Uri dlcUri)
        {
            if (mapUpdateUri == null)
            {
                return null;
            }

            var response = await m_updateService.GetExternalMapUpdatesAsync(new ExternalMapUpdateRequest
            {
                Device = device.Device,
                Locale = LocaleHelper.GetDorlerenLocale(),
                MapUpdateUri = mapUpdateUri,
            });
            if (response?.Update == null)
            {
                return null;
            }

            var maps = new[] { new MapItem(response.Update) };
            return new DeviceInstall(device, UpdateGroup.CreateUpdateGroup(maps, null, null, null));
        }

        public void ShowGenericManifestErrorModal() =>
            m_navigationService.ShowModal(MessageViewModel.CreateSingleOptionMessage(Resources.GenericManifestFailureHeader, Resources.GenericErrorMessage, Resources.Continue));
    }
}
