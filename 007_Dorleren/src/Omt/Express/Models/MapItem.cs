using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Express.Models
{
    /// <summary>
    /// Immutable after construction. WithMapUpdate returns a new item instead of changing this one.
    /// </summary>
    public class MapItem
    {
        public DetailedMapUpdate MapUpdate { get; private set; }
        public InstallationOptions InstallOptions { get; private set; }
        public long CompletedBytes { get; private set; }
        public string BaseCampPath { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="detailedMapUpdate">Map Update</param>
        /// <param name="completedBytes">Completed Bytes -- used for queued installs that are converted to progress</param>
        /// <param name="installationOptions">Install Notation for BaseCamp Location</param>
        /// <param name="baseCampPath">Install Path for BaseCamp</param>
        public MapItem(DetailedMapUpdate detailedMapUpdate, long completedBytes = 0, InstallationOptions installationOptions = InstallationOptions.Device, string baseCampPath = null)
        {
            MapUpdate = detailedMapUpdate;
            InstallOptions = installationOptions;
            CompletedBytes = completedBytes;
            // A null path is stored as empty, so BaseCampPath is never null.
            BaseCampPath = baseCampPath ?? string.Empty;
        }

        public MapItem WithMapUpdate(DetailedMapUpdate update)
        {
            // Keeps progress, install target and path, swapping only the map update.
            return new MapItem(update, CompletedBytes, InstallOptions, BaseCampPath);
        }
    }
}
