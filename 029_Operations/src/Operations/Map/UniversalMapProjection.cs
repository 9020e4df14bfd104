/*
 * Projects, per storage location and file name, how many bytes a map install, update or move will
 * add or free. Removals from the map that exist on either storage get negative sizes first. Then
 * each option file's offline download size, minus the size already on disk, is written for its
 * target location. This overwrites any removal entry with the same key.
 */
using DeviceManagement;
using Networking.Omt.Dto.UniversalMaps;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Operations.Map
{
    /// <summary>
    /// Each key pairs a storage location with a file name. A positive value is bytes to be taken
    /// and a negative value is bytes to be freed.
    /// </summary>
    public class UniversalMapProjection : Dictionary<FileKey, long>
    {
        private static readonly StorageLocation[] s_storageLocations = new StorageLocation[]
            {
                StorageLocation.Internal,
                StorageLocation.Sd,
            };

        public static async Task<UniversalMapProjection> CreateAsync(IDeviceManager deviceManager, UniversalMap map, MapInstallOption option, MapAction action)
        {
            var projectedFiles = new UniversalMapProjection();
            // With no action or no option the result is empty and the device is never queried.
            if (action == MapAction.None || option == null) return projectedFiles;

            foreach (var location in s_storageLocations)
            {
                // A null removal list counts as empty. For example, a 120-byte file present on SD
                // gives its SD entry -120.
                foreach (var file in map.FilesToRemove ?? new Networking.Omt.Dto.Common.FileToRemove[0])
                {
                    if (await deviceManager.FileExistsAsync(file.FileName, location))
                    {
                        projectedFiles[new FileKey(location, file.FileName)] = action == MapAction.None
                            ? 0
                            : -(long)await deviceManager.GetFileSizeAsync(file.FileName, location);
                    }
                }
            }

            switch (action)
            {
                case MapAction.InstallInternal:
                case MapAction.UpdateInternal:
                case MapAction.MoveToInternal:
                    foreach (var file in option.Files)
                    {
                        // Single throws unless the file has exactly one offline deliverable.
                        var deliverable = file.DeliverableOptions.Single(i => i.Type == Networking.Omt.Dto.Common.UrlType.Offline);
                        projectedFiles[new FileKey(StorageLocation.Internal, file.FileName)] = (long)deliverable.SizeInBytes;
                        if (await deviceManager.FileExistsAsync(file.FileName, StorageLocation.Internal))
                        {
                            // Only the difference is counted. A 500-byte download replacing a
                            // 300-byte file gives 200, and a smaller download gives a negative
                            // delta.
                            projectedFiles[new FileKey(StorageLocation.Internal, file.FileName)] -= (long)await deviceManager.GetFileSizeAsync(file.FileName, StorageLocation.Internal);
                        }
                    }
                    break;
                case MapAction.InstallRemovable:
                case MapAction.UpdateRemovable:
                case MapAction.MoveToRemovable:
                    foreach (var file in option.Files)
                    {
                        var deliverable = file.DeliverableOptions.Single(i => i.Type == Networking.Omt.Dto.Common.UrlType.Offline);
                        // A blank external name keeps the file on internal storage under its
                        // ordinary name. Otherwise it is projected onto SD under the external
                        // name.
                        if (string.IsNullOrWhiteSpace(file.ExternalFileName))
                        {
                            projectedFiles[new FileKey(StorageLocation.Internal, file.FileName)] = (long)deliverable.SizeInBytes;
                            if (await deviceManager.FileExistsAsync(file.FileName, StorageLocation.Internal))
                            {
                                projectedFiles[new FileKey(StorageLocation.Internal, file.FileName)] -= (long)await deviceManager.GetFileSizeAsync(file.FileName, StorageLocation.Internal);
                            }
                        }
                        else
                        {
                            projectedFiles[new FileKey(StorageLocation.Sd, file.ExternalFileName)] = (long)deliverable.SizeInBytes;
                            if (await deviceManager.FileExistsAsync(file.ExternalFileName, StorageLocation.Sd))
                            {
                                projectedFiles[new FileKey(StorageLocation.Sd, file.ExternalFileName)] -= (long)await deviceManager.GetFileSizeAsync(file.ExternalFileName, StorageLocation.Sd);
                            }
                        }
                    }
                    break;
            }
            // Actions outside the listed cases leave only the removal entries.
            return projectedFiles;
        }
    }
}
