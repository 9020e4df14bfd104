/*
 * Extension helpers that pick a map's preferred install option, format an option name with a
 * release version, and find which device storage holds an installed map. GetDefaultUpdate chains
 * these, mapping the found storage to an update action.
 */
using System.Linq;
using System.Threading.Tasks;
using DeviceManagement;
using DeviceXmlUtil;
using Networking.Omt.Dto.Common;
using Networking.Omt.Dto.UniversalMaps;
using Operations.Map;

namespace Dorleren.Omt.Express.UI.OptionalMaps
{
    public static class UniversalMapExtensions
    {
        public static MapInstallOption GetPreferredInstallOption(this UniversalMap map)
        {
            // Yields null when the option list is null or nothing is preferred; among several
            // preferred options the first wins.
            return map.InstallOptions?.FirstOrDefault(x => x.IsPreferred);
        }

        public static string GetDisplayNameWithVersion(this MapInstallOption installOption, Release release)
        {
            // For example, option name "Base" with release 4.1 gives "Base 4.1".
            return $"{installOption.DisplayName} {release.MajorVersion}.{release.MinorVersion}";
        }

        public static async Task<StorageLocation?> GetInstalledLocation(this UniversalMap map, IDeviceManager deviceManager)
        {
            XmlDevice xmlDevice = await deviceManager.GetXmlDeviceAsync();

            // Files reporting version 0.0 are dropped, and the rest are keyed by part number so
            // later membership checks are lookups.
            var updateFiles = xmlDevice.MassStorageMode.UpdateFiles
                .Where(i => i.Version != new System.Version(0, 0))
                .ToLookup(i => i.PartNumber);

            if (map.InstallationState == InstallationState.AwaitingMapInstallation ||
                map.InstallationState == InstallationState.PartialTrial)
            {
                // Takes the largest non-empty file to remove whose part number is on the device;
                // zero-size files are never probed.
                var fileToRemove = map.FilesToRemove
                    .Where(i => i.SizeInBytes > 0)
                    .OrderByDescending(i => i.SizeInBytes)
                    .FirstOrDefault(i => updateFiles.Contains(i.PartNumber));
                if (fileToRemove != null)
                {
                    // Internal storage is checked first, so a file present on both reports
                    // Internal; the SD card is queried only if it exists.
                    if (await deviceManager.FileExistsAsync(fileToRemove.FileName, StorageLocation.Internal))
                    {
                        return StorageLocation.Internal;
                    }

                    if (await deviceManager.StorageLocationExistsAsync(StorageLocation.Sd) &&
                        await deviceManager.FileExistsAsync(fileToRemove.FileName, StorageLocation.Sd))
                    {
                        return StorageLocation.Sd;
                    }
                }
            }

            // Other installation states, or no matching file, end here.
            return null;
        }

        /// <summary>
        /// Builds the request from the installed location; a null location falls back to
        /// UpdateInternal.
        /// </summary>
        public static async Task<UniversalMapRequest> GetDefaultUpdate(this UniversalMap map, IDeviceManager deviceManager)
        {
            var location = await map.GetInstalledLocation(deviceManager);
            MapAction mapAction = location switch {
                StorageLocation.Internal => MapAction.UpdateInternal,
                StorageLocation.Sd => MapAction.UpdateRemovable,
                _ => MapAction.UpdateInternal
            };

            return new UniversalMapRequest(map, map.GetPreferredInstallOption(), mapAction);
        }
    }
}
