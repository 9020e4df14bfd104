using TagLib;

namespace Dorleren.Omt.Service.Utility
{
    public static class TagFileExtensions
    {
        /// <summary>
        /// This method is because the performers is an array, where we want a combined string.
        /// </summary>
        /// <param name="file">Filled tag file.</param>
        /// <returns>String of artist join by / if more than one.</returns>
        public static string GetArtist(this File file)
        {
            // Performers joined with "/", e.g. { "A", "B" } gives "A/B"; an empty array gives an
            // empty string.
            return string.Join("/", file.Tag.Performers);
        }
    }
}
