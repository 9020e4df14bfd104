/*
 * Turns a TrackFilter value into its localized label for string targets, for example
 * TrackFilter.Artist into Resources.Artist.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Media;

namespace Dorleren.Omt.Express.UI.Converters
{
    public class TrackSortToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new InvalidOperationException("The target must be a string.");
            }

            // A null or non-TrackFilter input returns an empty string instead of throwing.
            if (value == null || !(value is TrackFilter))
            {
                return string.Empty;
            }

            switch ((TrackFilter)value)
            {
                case TrackFilter.Name: return Resources.Name;
                case TrackFilter.Artist: return Resources.Artist;
                case TrackFilter.Album: return Resources.Album;
                case TrackFilter.Genre: return Resources.Genre;
                case TrackFilter.Time: return Resources.Time;
            }

            // A TrackFilter member with no case above throws here, so any new filter value needs a
            // matching case.
            throw new ArgumentOutOfRangeException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotSupportedException(); }
    }
}
