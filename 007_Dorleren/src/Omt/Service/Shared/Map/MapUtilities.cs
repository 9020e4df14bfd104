/*
 * Extension methods over map update data. One walks a map's parent chain up to its top-level map,
 * and the other converts an update into the protobuf MapUpdateInfo DTO.
 */
using G = Dorleren.Cartography.Services.Interface.ProtoBufService.Dto;
using MapUpdate = Dorleren.Omt.Service.Update.Map;
using System.Linq;

namespace Dorleren.Omt.Service.Shared.Map
{
    /// <summary>
    /// Utility methods for dealing with maps.
    /// </summary>
    public static class MapUtilities
    {
        /// <summary>
        /// Traverse the <see cref="MapUpdate.IMapContent.ParentRegionPartNumber"/> until there is no more parents.
        /// </summary>
        public static MapUpdate.IMapContent GetRootMap(this MapUpdate.IDeviceMapUpdate update, MapUpdate.IMapContent map)
        {
            if (map == null)
            {
                return null;
            }

            // A blank parent part number marks the root. Example: map A has parent "B" and B has a
            // blank parent, so the call on A recurses once and returns B.
            if (string.IsNullOrWhiteSpace(map.ParentRegionPartNumber))
            {
                return map;
            }

            // If no item in AllContent has the parent part number, parent is null and the next
            // call returns null, not the last map reached.
            var parent = update.AllContent.FirstOrDefault(x => x.PartNumber == map.ParentRegionPartNumber);
            return update.GetRootMap(parent);
        }

        public static G.MapUpdate.MapUpdateInfo ToMapUpdateInfo(this MapUpdate.IMapUpdate update)
        {
            var info = new G.MapUpdate.MapUpdateInfo
            {
                DisplayName = update.DisplayName,
                IsReinstall = update.IsReinstall,
                MajorVersion = update.MajorVersion,
                MinorVersion = update.MinorVersion,
                PartNumber = update.PartNumber,
                ProductGroup = update.ProductGroup,
                ProductKey = update.ProductKey
            };

            // Only the first EULA URL is carried over. When the list is empty, the DTO keeps its
            // default EulaUrl.
            if (update.EulaUrls.Any())
            {
                info.EulaUrl = update.EulaUrls.First().OriginalString;
            }

            // Each known update type maps by name to the matching DTO value, and any other value
            // becomes None.
            switch (update.UpdateType)
            {
                case MapUpdate.MapUpdateType.FullUpdate:
                    info.UpdateType = G.MapUpdate.MapUpdateType.FullUpdate;
                    break;
                case MapUpdate.MapUpdateType.MorphUpdate:
                    info.UpdateType = G.MapUpdate.MapUpdateType.MorphUpdate;
                    break;
                case MapUpdate.MapUpdateType.PatchUpdate:
                    info.UpdateType = G.MapUpdate.MapUpdateType.PatchUpdate;
                    break;
                case MapUpdate.MapUpdateType.SkipperUpdate:
                    info.UpdateType = G.MapUpdate.MapUpdateType.SkipperUpdate;
                    break;
                default:
                    info.UpdateType = G.MapUpdate.MapUpdateType.None;
                    break;
            }

            return info;
        }
    }
}
