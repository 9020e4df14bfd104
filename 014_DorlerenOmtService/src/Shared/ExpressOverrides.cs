/*
 * Optional overrides, read once from overrides.json in the application data folder when the type
 * is first used.
 */
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace Dorleren.Omt.Service.Shared
{
    public class ExpressOverrides
    {
        private static readonly string OverridesPath;

        static ExpressOverrides()
        {
            OverridesPath = Path.Combine(Utilities.PathUtils.GetAppDataPath(), "overrides.json");
            if (File.Exists(OverridesPath))
            {
                // Any read or parse error is swallowed, so Instance stays null when the file is
                // missing or broken, and callers must allow for that.
                try
                {
                    Instance = JsonConvert.DeserializeObject<ExpressOverrides>(File.ReadAllText(OverridesPath));
                }
                catch
                {
                }
            }
        }
        
        public static ExpressOverrides Instance { get; }

        /// <summary>
        /// Init-only: set by the JSON deserializer or an object initializer, and fixed afterward.
        /// </summary>
        public CultureInfo? Culture { get; init; }
        public bool SkipAppUpdate { get; init; }
    }
}
