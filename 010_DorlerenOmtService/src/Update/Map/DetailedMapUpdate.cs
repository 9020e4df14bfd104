/*
 * Builds an optional device map update and an optional computer map update from one download
 * details response and holds them together. Create makes the device part only when the response
 * lists available contents, and the computer part only when it has a non-blank computer install
 * URL. It returns null when neither part exists, so callers must check for null.
 */
using System.Linq;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.MapUpdate;

namespace Dorleren.Omt.Service.Update.Map
{
    public class DetailedMapUpdate
    {
        private readonly IDeviceMapUpdate m_deviceMapUpdate;
        public IDeviceMapUpdate DeviceMapUpdate
        {
            get
            {
                return m_deviceMapUpdate;
            }
        }

        private readonly IComputerMapUpdate m_computerMapUpdate;
        public IComputerMapUpdate ComputerMapUpdate
        {
            get
            {
                return m_computerMapUpdate;
            }
        }

        public static DetailedMapUpdate Create(IPreloadedMapUpdate preloaded, DownloadDetailsResponse details,
            string displayLocale, string bundleName, bool deviceSupportsNMaps)
        {
            IDeviceMapUpdate deviceUpdate = null;
            IComputerMapUpdate computerUpdate = null;
            // The null check comes first, so a response with no contents list skips the device
            // part instead of throwing.
            if (details.AvailableContents != null && details.AvailableContents.Any())
            {
                deviceUpdate = Dorleren.Omt.Service.Update.Map.DeviceMapUpdate.Create(preloaded, details, displayLocale, deviceSupportsNMaps);
            }
            if (!string.IsNullOrWhiteSpace(details.ComputerInstallUrl))
            {
                computerUpdate = Dorleren.Omt.Service.Update.Map.ComputerMapUpdate.Create(preloaded, details, displayLocale, bundleName);
            }

            if (deviceUpdate == null && computerUpdate == null)
            {
                return null;
            }

            return new DetailedMapUpdate(deviceUpdate, computerUpdate);
        }
        
        /// <summary>
        /// Unlike Create, this constructor does no checks, so both parts may be null.
        /// </summary>
        public DetailedMapUpdate(IDeviceMapUpdate deviceMapUpdate, IComputerMapUpdate computerMapUpdate)
        {
            m_deviceMapUpdate = deviceMapUpdate;
            m_computerMapUpdate = computerMapUpdate;
        }
    }
}
