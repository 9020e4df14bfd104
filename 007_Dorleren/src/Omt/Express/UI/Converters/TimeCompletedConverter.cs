using System;
using System.Windows;
using System.Windows.Data;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.UI.Converters
{
    /// <summary>
    /// Converter to take a completion date and time and convert it to a display string.
    /// </summary>
    public class TimeCompletedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == DependencyProperty.UnsetValue || !(value is DateTime))
            {
                return Resources.Unknown;
            }

            var result = (DateTime) value;
            // MinValue marks a time that was never set, so it shows as unknown.
            if (result == DateTime.MinValue)
            {
                return Resources.Unknown;
            }

            var now = DateTime.Now;
            // Both day of year and year must match for the time to count as today; otherwise the
            // culture's short date and time is shown.
            if (now.DayOfYear != result.DayOfYear || now.Year != result.Year)
            {
                //not today so just return the date
                return result.ToString(@"g"); //short date and time
            }

            // Up to 60 seconds ago, and any time later today, reads as just now.
            if ((now - result).TotalSeconds > 60)
            {
                return string.Format(Resources.TodayAt, result.ToString(@"t"));
            }
            return Resources.JustNow;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
