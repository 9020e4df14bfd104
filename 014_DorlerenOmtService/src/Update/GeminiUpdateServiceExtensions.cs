/*
 * Builds a version key for a map section by joining its image part number, major and minor version
 * with underscores. Formatting follows the current culture.
 */
namespace Dorleren.Omt.Service.Update
{
    using System.Globalization;

    using Networking.Omt.Dto.Gemini;

    public static class GeminiUpdateServiceExtensions
    {
        public static string GetVersionKey(this GeminiMapSection section)
        {
            return string.Format(CultureInfo.CurrentCulture, "{0}_{1}_{2}", section.Identifier.MapImagePartNumber, section.Release.MajorVersion, section.Release.MinorVersion);
        }
    }
}
