using System.Linq;
using TagLib;

namespace Dorleren.Omt.Service.Utility
{
    /// <summary>
    /// <see cref="TagLib.File"/> extensions
    /// </summary>
    public static class TagFileExtensions
    {
        /// <summary>
        /// Gets the artist of the file.
        /// </summary>
        /// <param name="file">The TagLib file.</param>
        /// <returns>The artist or null if the artist could not be found.</returns>
        public static string GetArtist(this File file)
        {
            // Performers are joined with "/"; album artists are used only when that gives an empty
            // string, so the result may still be empty.
            var artist = string.Join("/", file.Tag.Performers);

            if (string.IsNullOrEmpty(artist))
            {
                artist = string.Join("/", file.Tag.AlbumArtists);
            }

            return artist;
        }
    }
}
