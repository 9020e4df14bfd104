using System.Linq;

namespace Dorleren.Omt.Service.Update.Map
{
    /// <summary>
    /// Helper extensions that extend the <see cref="IDeviceMapUpdate"/> interface
    /// </summary>
    public static class DeviceMapUpdateExtensions
    {
        /// <summary>
        /// Gets the recommended <see cref="IMapContent"/> (the first in the list of all content where IsRecommended is true,
        /// otherwise the first in the list of all content)
        /// </summary>
        public static IMapContent Recommended(this IDeviceMapUpdate update)
        {
            // First() throws when AllContent is empty, because the fallback only applies when
            // nothing is marked recommended.
            return update.AllContent.FirstOrDefault(x => x.IsRecommended) ??
                   update.AllContent.First();
        }

        /// <summary>
        /// Gets the localized display name for when DisplayName is updated dynamically based on device
        /// </summary>
        public static string LocalizedDisplayName(this IDeviceMapUpdate update)
        {
            // Recommended() is evaluated twice, which runs the search twice over AllContent.
            if (update.Recommended() != null)
                return update.Recommended().DisplayName;
            return update.DisplayName;
        }
    }
}
