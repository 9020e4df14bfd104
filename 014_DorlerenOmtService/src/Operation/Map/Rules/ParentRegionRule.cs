using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Shared.Map;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Map.Transform;
using NLog;
using Networking.Omt;

namespace Dorleren.Omt.Service.Operation.Map.Rules
{
    public class ParentRegionRule : ITransformRule
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IUnitService _unitService;

        public ParentRegionRule(IUnitService unitService)
        {
            _unitService = unitService;
        }

        public async Task<IUpdateMapRequest> EvaluateAsync(IUpdateMapRequest request, IDeviceIO io)
        {
            // 1. If partNumber is specific, do not change recommended map
            if (!string.IsNullOrWhiteSpace(request.PartNumber))
            {
                Logger.Info("ParentRegion rule does not apply. A specific part number was requested by the client.");
                return request;
            }

            // 2. If device contains world, no change necessary.
            var unit = await _unitService.GetUnitDisplayInfoAsync(request.Device.FirmwarePartNumber);
            if (unit.SegmentType.SupportsWorldWideCoverage())
            {
                Logger.Info("ParentRegion rule does not apply. The device supports worldwide map coverage.");
                return request;
            }

            // 3. Types < MIC A will not have a specific region, but will default to first like other devices.
            var allContent = request.MapUpdate.AllContent;
            // When nothing is marked as recommended, the first content is used.
            var mapContent = allContent.FirstOrDefault(x => x.IsRecommended) ?? allContent.FirstOrDefault();
            if (mapContent == null)
            {
                Logger.Info("Parent region does not apply. No maps found in request.");
                return request;
            }

            // 4. Only sub-full regions should continue to next set of rules
            if (!mapContent.IsSubRegion)
            {
                Logger.Info("ParentRegion rule does not apply. MapContent is not a sub-region.");
                return request;
            }

            // 5. If mapContent is a sub-full region and doesn't have a parent defined, then
            // the library is malformed; log warning and skip this rule.
            if (string.IsNullOrWhiteSpace(mapContent.ParentRegionPartNumber))
            {
                Logger.Error("MapContent is malformed. It is marked as a sub-region, but does not have a parent region part number. Ignoring ParentRegion rule.");
                return request;
            }

            // 6. Check the mount point for whether or not the SD card is mounted; if it's not, then
            // then this rule does not apply.  Will return false if device is internal mounted.
            var mp = request.Device.MountPoint;
            // A missing card directory stops the rule, and this also covers devices mounted
            // internally.
            var exists = await io.DirectoryExistsAsync(StorageLocation.Sd, mp, string.Empty);
            if (!exists)
            {
                Logger.Info("ParentRegion rule does not apply. SD card is not present.");
                return request;
            }

            // 7. Root already installed to the card would indicate user wants larger region installation.
            var gsdUpdateFilePresent = await Task.Run(() => io.FileExistsSD(mp, "Dorleren\\gmappupdate.gsd"));
            if (gsdUpdateFilePresent)
            {
                Logger.Info("ParentRegion rule does not apply. A map has previously been installed to the SD card.");
                return request;
            }

            // 8. This rule applies if exact region does not fit, but root can. Find the
            // root map to know the 'solution'.
            var maxRegion = MapUtilities.GetRootMap(request.MapUpdate, mapContent);
            if (maxRegion == null)
            {
                Logger.Error("Error determining root map. Ignoring ParentRegion rule.");
                return request;
            }

            Logger.Info($"ParentRegion rule applies! Changing recommended region to {maxRegion.DisplayName}.");
            var recursivelyTransformedRegion = Transform(maxRegion);
            // The request is rebuilt so that the root region is its only content.
            var newMapUpdate = DeviceMapUpdateTransform.TransformMapContent(request.MapUpdate, new[] { recursivelyTransformedRegion });
            var transformedRequest = UpdateMapRequestTransform.TransformMapUpdate(request, newMapUpdate);
            return transformedRequest;
        }

        /// <summary>
        /// Recursively updates the IsRecommended values in each subregion. This needs to be done
        /// since IMapUpdate.AllContent calculates recommended from the toplevel content; the properties
        /// need to chain down the sub regions.
        /// </summary>
        private IMapContent Transform(IMapContent content)
        {
            // Only a region without a parent is marked as recommended, and every descendant is
            // marked as not recommended.
            var isRecommended = string.IsNullOrWhiteSpace(content.ParentRegionPartNumber); // top level is 'recommended'
            var messedUp = MapContentTransform.TransformIsRecommended(content, isRecommended);

            var transformedSubRegions = new List<IMapContent>();
            foreach (var child in content.SubRegionChildren)
            {
                var transform = Transform(child);
                transformedSubRegions.Add(transform);
            }
            // The children are transformed before the parent is rebuilt, so each updated parent
            // gets updated children.
            messedUp = MapContentTransform.TransformSubRegions(messedUp, transformedSubRegions);
            return messedUp;
        }
    }
}
