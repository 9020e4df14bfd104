using System.Linq;
using Networking.Omt.Dto.MapUpdateService;

namespace Dorleren.Omt.Service.Update.Map {
    /// <summary>
    /// Details about an available update that was retrieved from the MapUpdate service
    /// </summary>
    public class DetailedMapUpdate {

        private readonly IDeviceMapUpdate m_deviceMapUpdate;
        private readonly IComputerMapUpdate m_computerMapUpdate;

        /// <summary>
        /// A map update designed to be installed onto a device
        /// </summary>
        public IDeviceMapUpdate DeviceMapUpdate {
            get { return m_deviceMapUpdate; }
        }
        /// <summary>
        /// A map update designed to be installed onto a computer
        /// </summary>
        public IComputerMapUpdate ComputerMapUpdate {
            get { return m_computerMapUpdate; }
        }

        /// <summary>
        /// Creates a DetailedMapUpdate from preloaded update data and downloaded details.
        /// This returns null if the downloaded update is not well-formed or can not be parsed.
        /// </summary>
        /// <param name="preloaded">Update as reported in the UpdatesResponse.</param>
        /// <param name="details">Downloaded details of the update provided by the download service.</param>
        /// <param name="displayLocale">The locale requested by the caller of IMapUpdateClient.GetUpdates()</param>
        /// <param name="bundleName">The name of the computer bundle (e.g. Drive51)</param>
        /// <param name="deviceSupportsNMaps">Device supports NMaps. Set to false when installing SupplementalMaps1 instead of NMaps.</param>
        public static DetailedMapUpdate Create(IPreloadedMapUpdate preloaded, DownloadedDetailsResponse details, string displayLocale, string bundleName, bool deviceSupportsNMaps) {

            IDeviceMapUpdate deviceMapUpdate = null;
            IComputerMapUpdate computerMapUpdate = null;

            // A device update needs at least one available content item. DeviceMapUpdate.Create
            // can still return null when none of the items parse.
            if (details.AvailableContents != null && details.AvailableContents.Any()) {
                deviceMapUpdate = Dorleren.Omt.Service.Update.Map.DeviceMapUpdate.Create(preloaded, details, displayLocale, deviceSupportsNMaps);
            }

            // A blank install URL means no computer bundle is offered for this update.
            if (!string.IsNullOrWhiteSpace(details.ComputerInstallUrl)) {
                computerMapUpdate = Dorleren.Omt.Service.Update.Map.ComputerMapUpdate.Create(preloaded, details, displayLocale, bundleName);
            }

            // Returns null when neither half could be built, so a DetailedMapUpdate always has at
            // least one update.
            if (deviceMapUpdate == null && computerMapUpdate == null) {
                return null;
            }

            return new DetailedMapUpdate(deviceMapUpdate, computerMapUpdate);
        }

        public DetailedMapUpdate(IDeviceMapUpdate deviceMapUpdate, IComputerMapUpdate computerMapUpdate) {
            m_deviceMapUpdate = deviceMapUpdate;
            m_computerMapUpdate = computerMapUpdate;
        }
    }
}
