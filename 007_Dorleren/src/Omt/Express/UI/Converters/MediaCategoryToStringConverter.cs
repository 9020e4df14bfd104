/*
 * Gives the localized heading for a media category, with the local and device variants of each
 * category sharing one label. For example, LocalSongs and DeviceSongs both show Resources.Songs.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Media;

namespace Dorleren.Omt.Express.UI.Converters
{
    public class MediaCategoryToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only string targets are accepted, and any other target type throws.
            if (targetType != typeof(string))
            {
                throw new InvalidOperationException("The target must be a string.");
            }

            // A null or non-MediaCategory value gives an empty string rather than an error, so an
            // unset binding shows nothing.
            if (value == null || !(value is MediaCategory))
            {
                return string.Empty;
            }

            switch ((MediaCategory)value)
            {
                case MediaCategory.LocalPlaylists:
                case MediaCategory.DevicePlaylists:
                    return Resources.Playlists;
                case MediaCategory.LocalArtists:
                case MediaCategory.DeviceArtists:
                    return Resources.Artists;
                case MediaCategory.LocalAlbums:
                case MediaCategory.DeviceAlbums:
                    return Resources.Albums;
                case MediaCategory.LocalSongs:
                case MediaCategory.DeviceSongs:
                    return Resources.Songs;
                case MediaCategory.LocalGenres:
                case MediaCategory.DeviceGenres:
                    return Resources.Genres;
                case MediaCategory.LocalPodcasts:
                case MediaCategory.DevicePodcasts:
                    return Resources.Podcasts;
                case MediaCategory.LocalAudiobooks:
                case MediaCategory.DeviceAudiobooks:
                    return Resources.Audiobooks;
            }

            // This line is reached only by a MediaCategory value with no case above, so adding a
            // category means adding a case to the switch.
            throw new ArgumentOutOfRangeException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotSupportedException(); }
    }
}
