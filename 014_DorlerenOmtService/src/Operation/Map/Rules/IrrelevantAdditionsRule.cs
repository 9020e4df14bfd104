/*
 * For fresh installs of the recommended map, drops reinstall-only additions that the device
 * already holds. It then takes the dropped additions out of the part-number and file removal lists
 * so they are not deleted. Each content node is filtered recursively. An addition is checked first
 * against the device's update records, then against file existence on internal storage and, when
 * present, the SD card.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Map.Transform;
using Dorleren.Omt.Util.IO;

using NLog;

namespace Dorleren.Omt.Service.Operation.Map.Rules
{
    public class IrrelevantAdditionsRule : ITransformRule
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public async Task<IUpdateMapRequest> EvaluateAsync(IUpdateMapRequest request, IDeviceIO io)
        {
            // Reinstalls keep every addition unchanged.
            if (request.MapUpdate.IsReinstall)
            {
                Logger.Info("IrrelevantAdditions rule does not apply to reinstalls.");
                return request;
            }

            // With no recommended content, the null-conditional gives null, so the rule goes on
            // only if the request's part number also compares equal to null.
            var recommendedPartNumber = request.MapUpdate.Recommended()?.PartNumber;
            if (request.PartNumber != recommendedPartNumber)
            {
                Logger.Info("IrrelevantAdditions rule does not apply. IrrelevantAdditions rule only applies to installs of the recommended map.");
                return request;
            }
 
            Logger.Info("IrrelevantAdditions rule applies!. Removing reinstall-only additions.");
            var transformedContent = new List<IMapContent>();
            // Content is transformed one item at a time, so the output keeps the original order.
            foreach (var content in request.MapUpdate.Content)
            {
                transformedContent.Add(await TransformAsync(content, request.Device, io));
            }

            var transform = DeviceMapUpdateTransform.TransformMapContent(request.MapUpdate, transformedContent);

            var allPreviousAdditions = request.MapUpdate.AllContent.SelectMany(x => x.AdditionalContent);
            var allCurrentAdditions = transform.AllContent.SelectMany(x => x.AdditionalContent);
            // The additions removed by filtering are those in the previous set but not in the
            // transformed set.
            var addsToDelete = allPreviousAdditions.Except(allCurrentAdditions).ToList();

            var partNumbersToDelete = addsToDelete.Select(x => x.PartNumber);
            // Dropped additions must not also be removed from the device. Except also collapses
            // duplicate part numbers in the remaining list.
            var transformedPartNumbers = request.MapUpdate.PartNumbersToRemove.Except(partNumbersToDelete).ToList();
            transform = DeviceMapUpdateTransform.TransformPartNumbersToRemove(transform, transformedPartNumbers);

            var filesToDelete = addsToDelete.Select(x => x.BuildFileName(request.Device.XmlDevice, false));
            // File names are built the same way as in the filter, so they match the entries in
            // FilesToRemove.
            var transformedFiles = request.MapUpdate.FilesToRemove.Except(filesToDelete).ToList();
            transform = DeviceMapUpdateTransform.TransformFilesToRemove(transform, transformedFiles);

            return UpdateMapRequestTransform.TransformMapUpdate(request, transform);
        }



        /// <summary>
        /// Runs each node on the thread pool, and each subregion is awaited in turn inside it.
        /// </summary>
        private Task<IMapContent> TransformAsync(IMapContent content, IDevice device, IDeviceIO deviceIO)
        {
            return Task.Run<IMapContent>(async () =>
            {
                var filtered = new List<IAdditionalContent>();

                // SD card presence is checked once per content node, not once per addition.
                var hasSdCard = await deviceIO.DirectoryExistsAsync(StorageLocation.Sd, device.MountPoint, string.Empty);

                foreach (var additional in content.AdditionalContent)
                {
                    // Additions not marked reinstall-only are always kept.
                    if (!additional.IsReinstallOnly)
                    {
                        filtered.Add(additional);
                    }
                    else if (device.UpdateFiles.Contains(additional.PartNumber))
                    {
                        // A known part is kept only when all of its update records are version
                        // 0.0. An empty record list also passes, while a single record at 2.1
                        // drops the addition.
                        if (device.UpdateFiles[additional.PartNumber].All(x => x.MajorVersion == 0 && x.MinorVersion == 0))
                        {
                            filtered.Add(additional);
                        }
                    }
                    else
                    {
                        var fileName = additional.BuildFileName(device.XmlDevice, false);
                        // An addition with no buildable file name is skipped and so dropped.
                        if (string.IsNullOrWhiteSpace(fileName))
                        {
                            continue;
                        }

                        var exists = false;
                        // Every storage location for the addition's content type is searched, and
                        // the search stops at the first hit.
                        foreach (var dataType in device.DataTypes[additional.ContentType])
                        {
                            var path = PathUtil.SafeCombine(dataType.FilePath, fileName);
                            if (deviceIO.FileExistsInternal(device.MountPoint, path))
                            {
                                exists = true;
                                break;
                            }

                            // The SD path is tried only when the data type has an SD path and a
                            // card was found.
                            if (string.IsNullOrWhiteSpace(dataType.DtlxFilePath)
                                || !hasSdCard)
                            {
                                continue;
                            }

                            var sdPath = PathUtil.SafeCombine(dataType.DtlxFilePath, fileName);
                            if (!deviceIO.FileExistsSD(device.MountPoint, sdPath))
                            {
                                continue;
                            }

                            exists = true;
                            break;
                        }

                        // The addition is kept only when its file was found in no location.
                        if (!exists)
                        {
                            filtered.Add(additional);
                        }
                    }
                }


                var transformedMap = MapContentTransform.TransformAdditionalContent(content, filtered);

                var subregions = new List<IMapContent>();
                // Subregions are filtered with the same device and IO, so nested reinstall-only
                // additions are handled too.
                foreach (var subregion in content.SubRegionChildren)
                {
                    subregions.Add(await TransformAsync(subregion, device, deviceIO));
                }
                transformedMap = MapContentTransform.TransformSubRegions(transformedMap, subregions);

                return transformedMap;
            });
        }
    }
}
