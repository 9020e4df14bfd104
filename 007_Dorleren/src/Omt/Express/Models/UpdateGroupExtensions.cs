using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using System;
using System.IO;
using System.Linq;

namespace Dorleren.Omt.Express.Models
{
    /// <summary>
    /// Picks content for display in a fixed priority: maps first, then safety cameras, then
    /// third-party downloads.
    /// </summary>
    public static class UpdateGroupExtensions
    {
        /// <summary>
        /// Returns the content display information for particular update group.
        /// Looks at each type of update that exists and finds the first applicable one.
        /// </summary>
        /// <param name="updateGroup">Update group to determine the content display information.</param>
        /// <returns>Content display information or null if there is no valid updates.</returns>
        public static ContentDisplayInfo GetContentDisplayInfo(this UpdateGroup updateGroup)
        {
            string contentName = null;
            string fileName = null;
            string fileSize = null;
            IDeviceMapUpdate info = null;
            IMapContent item = null;

            // If we have any maps, use the first one
            var mapInfo = updateGroup.Maps.FirstOrDefault()?.MapUpdate;
            if (mapInfo != null)
            {
                info = mapInfo.DeviceMapUpdate;
                // A map update with no content falls through to the safety-camera and third-party
                // checks rather than returning early.
                if (info?.AllContent != null && info.AllContent.Any())
                {
                    item = info.AllContent.FirstOrDefault();
                }
            }

            if (item != null)
            {
                contentName = info.DisplayName;
                fileName = item.DisplayName;
                // Total size is the image plus every additional item; items with no size count as
                // zero.
                fileSize = UnitConverter.ParseDisplaySize(
                    item.ImageSize + item.AdditionalContent.Sum(x => x.Size ?? 0), 2, UnitConverter.Multiplier.Decimal);
            }
            else
            {
                // Otherwise, check to see if we have any safety camera updates, and use the first one
                var safetyCameraRegionCount = updateGroup.SafetyCameraUpdates.FirstOrDefault()?.RegionUpdates?.Count;
                // A null count (no updates or no region list) compares false, so this branch needs
                // at least one region.
                if (safetyCameraRegionCount > 0)
                {
                    var safetyInfo = updateGroup.SafetyCameraUpdates.First();
                    contentName = safetyInfo.DisplayName;

                    var region = safetyInfo.RegionUpdates.First();
                    // The file name comes from the first download host joined with the deliverable
                    // path, so a region with no hosts throws here.
                    var uri = new Uri(region.DownloadHosts.AllHosts.First(), region.DeliverablePathAndQuery);
                    fileName = Path.GetFileName(uri.LocalPath);

                    // Size covers all regions of the first safety-camera update, not just the one
                    // named.
                    fileSize = UnitConverter.ParseDisplaySize(
                        safetyInfo.RegionUpdates.Sum(x => x.Size ?? 0), 2, UnitConverter.Multiplier.Decimal);
                }
                else
                {
                    // Otherwise, use the first 3rd Party update if it has any content
                    var firstThirdParty = updateGroup.DlcUpdates.FirstOrDefault()?.Downloadables?.FirstOrDefault();
                    if (firstThirdParty != null)
                    {
                        var dlcUpdate = updateGroup.DlcUpdates.First();
                        contentName = dlcUpdate.DisplayName;
                        var downloadable = dlcUpdate.Downloadables.First();
                        var uri = new Uri(downloadable.DownloadHosts.AllHosts.First(), downloadable.DeliverablePathAndQuery);
                        fileName = Path.GetFileName(uri.LocalPath);
                        fileSize = UnitConverter.ParseDisplaySize(
                            dlcUpdate.Downloadables.Sum(x => x.Size ?? 0), 2, UnitConverter.Multiplier.Decimal);
                    }
                    else
                    {
                        // Null means none of the three kinds had usable content.
                        return null;
                    }
                }
            }

            return new ContentDisplayInfo(contentName, fileName, fileSize);
        }
    }
}
