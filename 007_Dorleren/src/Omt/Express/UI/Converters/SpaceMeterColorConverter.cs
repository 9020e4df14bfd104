/*
 * Chooses the brush that colors each segment of a storage space meter, looking it up by key in the
 * application's resource dictionary on every call. A value that is unset, not a SpaceMeterType, or
 * a type without a case gets the gray brush. Converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Express.UI.Converters
{
    /// <summary>
    /// Converter to take a space meter type and return its associated color brush
    /// </summary>
    public class SpaceMeterColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The gray fallback is fetched before the type check, so the unset, wrong-type and
            // default paths all return the same brush. The key must exist in
            // Application.Current.Resources for the result to be non-null.
            Brush defaultBrush = (Brush)Application.Current.Resources[@"GrayBrush"];
            if (value == DependencyProperty.UnsetValue || !(value is SpaceMeterType))
            {
                return defaultBrush;
            }

            switch ((SpaceMeterType)value)
            {
                case SpaceMeterType.WatchApp:
                    return Application.Current.Resources[@"IqApplicationBrush"];
                case SpaceMeterType.WatchFace:
                    return Application.Current.Resources[@"IqWatchFaceBrush"];
                case SpaceMeterType.Widget:
                // Widgets and glances share one color, as do data fields and the
                // exceeded-selection segment, so those pairs look alike in the meter.
                case SpaceMeterType.Glance:
                    return Application.Current.Resources[@"IqWidgetBrush"];
                case SpaceMeterType.DataField:
                case SpaceMeterType.ExceededSelectedMediaCapacity:
                    return Application.Current.Resources[@"IqDataFieldBrush"];
                case SpaceMeterType.MusicApp:
                    return Application.Current.Resources[@"IqMusicBrush"];
                case SpaceMeterType.MusicAppsCapacity:
                    return Application.Current.Resources[@"MusicAppsBrush"];
                case SpaceMeterType.MyMusicCapacity:
                    return Application.Current.Resources[@"MyMusicBrush"];
                case SpaceMeterType.OtherCapacity:
                    return Application.Current.Resources[@"OtherBrush"];
                case SpaceMeterType.SelectedMediaCapacity:
                    return Application.Current.Resources["SelectedMediaBrush"];
                default:
                    return defaultBrush;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
