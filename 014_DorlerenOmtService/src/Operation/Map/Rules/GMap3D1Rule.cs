/*
 * Renames the 3D map addition in an update so it matches the device map it replaces. This only
 * happens when the device supports either 3D data type, has other than exactly one prom file, and
 * the replaced map exists and is not gmapprom.img. When any of these checks fails, the request is
 * returned untouched. Otherwise the whole content tree is rebuilt recursively and put back into
 * the request through the transform helpers.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Map.Transform;

using NLog;

namespace Dorleren.Omt.Service.Operation.Map.Rules
{
    public class GMap3D1Rule : ITransformRule
    {
        private const string Map3DDataType = "PreProgrammed3DMaps";
        private const string LegacyMap3DDataType = "3DMaps";
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public Task<IUpdateMapRequest> EvaluateAsync(IUpdateMapRequest request, IDeviceIO io)
        {
            if (!request.Device.DataTypes.Contains(Map3DDataType) && !request.Device.DataTypes.Contains(LegacyMap3DDataType))
            {
                Logger.Info("GMap3D rule does not apply. Device does not support 3D maps.");
                return Task.FromResult((IUpdateMapRequest)request);
            }

            // Only a count of exactly one skips the rule, so a device with zero prom files still
            // goes on.
            if (request.Device.GetPromFiles().Count() == 1)
            {
                Logger.Info("GMap3D rule does not apply. Device only has one map.");
                return Task.FromResult((IUpdateMapRequest)request);
            }

            // The part being replaced comes from the first item in AllContent, and only the first
            // device update file for that part is used.
            var partId = request.MapUpdate.AllContent.First().PartNumberToReplace;
            var mapToReplace = request.Device.UpdateFiles[partId].FirstOrDefault();
            if (mapToReplace == null || mapToReplace.FileName == "gmapprom.img")
            {
                Logger.Info("GMap3D rule does not apply. No map to replace found.");
                return Task.FromResult((IUpdateMapRequest)request);
            }

            Logger.Info("GMap3D rule applies!");
            var mapUpdate = request.MapUpdate;
            var transformedContent = mapUpdate.Content.Select(i => Transform(i, mapToReplace))
                .ToList();

            DeviceMapUpdateTransform transform = DeviceMapUpdateTransform.TransformMapContent(mapUpdate, transformedContent);
            return Task.FromResult((IUpdateMapRequest)UpdateMapRequestTransform.TransformMapUpdate(request, transform));
        }

        private IMapContent Transform(IMapContent content, DeviceUpdateFile mapToReplace)
        {
            // Only the first addition of either 3D type is renamed, and the current and legacy
            // types are treated alike.
            var old3DMap = content.AdditionalContent.FirstOrDefault(x => x.ContentType== Map3DDataType || x.ContentType == LegacyMap3DDataType);
            IMapContent replacementMap = content;
            
            if (old3DMap != null)
            {
                var updatedAdditions = content.AdditionalContent.ToList();
                // Every addition sharing the old 3D map's part number is removed, not just the
                // matched instance.
                updatedAdditions.RemoveAll(x => x.PartNumber == old3DMap.PartNumber);

                // The first run of digits in the replaced file name becomes the id, so "gmap5.img"
                // yields "gmap3d5.img". With no digits, the parse fails and the content keeps its
                // original additions.
                if (int.TryParse(Regex.Match(mapToReplace.FileName, @"\d+").Value, out var mapId))
                {
                    var replacement = AdditionalContentTransform.TransformAdditionsFileName(old3DMap, $"gmap3d{mapId}.img");
                    updatedAdditions.Add(replacement);
                    replacementMap = MapContentTransform.TransformAdditionalContent(content, updatedAdditions);
                }
            }
            
            // Subregions are always recursed, even when this node had no 3D addition, so nested 3D
            // maps are renamed too.
            var children = content.SubRegionChildren.Select(i => Transform(i, mapToReplace));
            replacementMap = MapContentTransform.TransformSubRegions(replacementMap, children);

            return replacementMap;
        }
    }
}
