/*
 * Converts a SpaceMeterType value into a brush from the application's resources for WPF bindings,
 * with a separate brush for each kind of Connect IQ app. Unset, non-enum or unmatched values get
 * the GrayBrush resource instead, and conversion runs one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq
{
    public class IqAppColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Fetched up front because both the invalid-input path and the switch default return
            // it.
            var grayBrush = (System.Windows.Media.Brush)Application.Current.Resources["GrayBrush"];

            if (value == DependencyProperty.UnsetValue || !(value is SpaceMeterType))
            {
                return grayBrush;
            }

            switch ((SpaceMeterType)value)
            {
                case SpaceMeterType.WatchApp:
                    return Application.Current.Resources["IqApplicationBrush"];
                case SpaceMeterType.WatchFace:
                    return Application.Current.Resources["IqWatchFaceBrush"];
                case SpaceMeterType.Widget:
                    return Application.Current.Resources["IqWidgetBrush"];
                case SpaceMeterType.DataField:
                    return Application.Current.Resources["IqDataFieldBrush"];
                // Free (0) and any undefined numeric value cast to the enum end up here; for
                // example, (SpaceMeterType)7 yields GrayBrush.
                default:
                    return grayBrush;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Brushes are never mapped back to a type, so any two-way binding that pushes a value
            // back throws.
            throw new NotSupportedException();
        }
    }
}
