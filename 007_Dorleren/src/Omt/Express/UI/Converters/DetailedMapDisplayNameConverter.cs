/*
 * Turns a bound DetailedMapUpdate into the text shown for it. It prefers the localized name of the
 * device-side update, then the display name of the computer-side update, and otherwise returns an
 * empty string.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Express.UI.Converters
{
    public class DetailedMapDisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only string targets are supported, so binding this converter to a property of any
            // other type throws at conversion time instead of returning a mismatched object.
            if (targetType != typeof(string))
            {
                throw new InvalidOperationException("The target must be of type string.");
            }

            if (value == DependencyProperty.UnsetValue ||
                !(value is DetailedMapUpdate))
            {
                return string.Empty;
            }

            var update = value as DetailedMapUpdate;

            // The device update is checked first, so when both updates are set the computer
            // update's DisplayName is never used.
            if (update.DeviceMapUpdate != null)
            {
                return update.DeviceMapUpdate.LocalizedDisplayName();
            }

            if (update.ComputerMapUpdate != null)
            {
                return update.ComputerMapUpdate.DisplayName;
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
