/*
 * Track fields used for filtering: name, artist, album, genre, and time.
 */
namespace Dorleren.Omt.Express.UI.Media
{
    public enum TrackFilter
    {
        Name,
        Artist,
        Album,
        Genre,
        Time
    }
}
