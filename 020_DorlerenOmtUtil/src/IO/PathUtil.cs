using System.IO;
using System.Linq;

namespace Dorleren.Omt.Util.IO
{
    /// <summary>
    /// Path helpers for paths that join a computer folder with a device's relative paths.
    /// </summary>
    public static class PathUtil
    {
        /// <summary>
        /// The separator of the parts of a path.
        /// </summary>
        public static readonly string Delimiter = Path.DirectorySeparatorChar.ToString();

        /// <summary>
        /// Combines the parts as Path.Combine does, but a later part that starts with a separator is joined under the
        /// parts before it instead of replacing them; empty parts are skipped.
        /// </summary>
        public static string SafeCombine(params string[] paths)
        {
            var parts = paths.Where(p => !string.IsNullOrEmpty(p))
                             .Select((p, i) => i == 0 ? p : p.TrimStart('\\', '/'));
            return Path.Combine(parts.ToArray());
        }
    }
}
