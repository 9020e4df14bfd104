using System.IO;
using Dorleren.Omt.Util.IO;

namespace Dorleren.Omt.Service.Operation.Map
{
    internal static class PathExtensions
    {
        /// <summary>
        /// Gives one lowercase form with no leading or trailing separators and native separators,
        /// so paths from different sources compare equal. For example "/Dorleren/Map.IMG" becomes
        /// "dorleren\map.img" on Windows.
        /// </summary>
        public static string StandardizePath(this string path)
        {
            return path.ToLowerInvariant()
                       .Trim(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                       .Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);

        }
    }
}
