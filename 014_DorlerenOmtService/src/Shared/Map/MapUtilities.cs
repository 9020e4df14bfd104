/*
 * Extension helpers for map updates: one follows a map's parent-region links up to its top-level
 * map, the other converts an update into the MapUpdateInfo DTO, translating the service's
 * MapUpdateType into the DTO's enum.
 */
using System;
using System.Linq;

using Dorleren.Omt.Service.Update.Map;

using JetBrains.Annotations;

using Networking.Omt.Dto.MapUpdateService;

using MapUpdateType = Dorleren.Omt.Service.Update.Map.MapUpdateType;

namespace Dorleren.Omt.Service.Shared.Map
{
    public static class MapUtilities
    {
        /// <summary>
        /// Walks upward through AllContent by matching ParentRegionPartNumber to PartNumber; if map
        /// A names B as parent and B names none, B is returned. A null map, or a parent not found
        /// in AllContent, yields null.
        /// </summary>
        public static IMapContent GetRootMap([NotNull] this IDeviceMapUpdate update, [CanBeNull] IMapContent map)
        {
            if (map == null)
            {
                return null;
            }

            if (String.IsNullOrWhiteSpace(map.ParentRegionPartNumber))
            {
                return map;
            }

            var parentMap = update.AllContent.FirstOrDefault(x => x.PartNumber == map.ParentRegionPartNumber);

            return GetRootMap(update, parentMap);
        }

        public static MapUpdateInfo ToMapUpdateInfo(this IMapUpdate update)
        {
            var info = new MapUpdateInfo
            {
                DisplayName = update.DisplayName,
                IsReinstall = update.IsReinstall,
                MajorVersion = update.MajorVersion,
                MinorVersion = update.MinorVersion,
                PartNumber = update.PartNumber,
                ProductGroup = update.ProductGroup,
                ProductKey = update.ProductKey
            };

            // Only the first EULA URL is kept, as its original string; with none, EulaUrl is left
            // unset.
            if (update.EulaUrls.Any())
            {
                info.EulaUrl = update.EulaUrls.First().OriginalString;
            }

            // Names differ between the two enums: NuMapsGuarantee maps to NuGuarantee and
            // Purchasable to Purchased, while Unspecified and any other value become Unknown.
            switch (update.UpdateType)
            {
                case MapUpdateType.Lifetime:
                    info.UpdateType = Networking.Omt.Dto.MapUpdateService.MapUpdateType.Lifetime;
                    break;
                case MapUpdateType.Onetime:
                    info.UpdateType = Networking.Omt.Dto.MapUpdateService.MapUpdateType.Onetime;
                    break;
                case MapUpdateType.NuMapsGuarantee:
                    info.UpdateType = Networking.Omt.Dto.MapUpdateService.MapUpdateType.NuGuarantee;
                    break;
                case MapUpdateType.Purchasable:
                    info.UpdateType = Networking.Omt.Dto.MapUpdateService.MapUpdateType.Purchased;
                    break;
                case MapUpdateType.Unspecified:
                default:
                    info.UpdateType = Networking.Omt.Dto.MapUpdateService.MapUpdateType.Unknown;
                    break;
            }

            return info;
        }
    }
}
