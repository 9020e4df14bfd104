/*
 * Turns a remaining-time estimate into localized text in whole minutes, rounded up, and switches
 * to hours plus minutes above one hour. A value that is unset or not a TimeSpan reads as unknown.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.UI.Converters
{
    /// <summary>
    /// Converter to take a timespan and convert it to a display string.
    /// </summary>
    public class TimeEstimateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == DependencyProperty.UnsetValue || !(value is TimeSpan))
            {
                return Resources.Unknown;
            }

            var timespan = (TimeSpan)value;
            // Rounding up turns 30 seconds into 1 minute and 125.2 minutes into 126.
            var totalMinutes = (int)(Math.Ceiling(timespan.TotalMinutes));

            // Exactly 60 minutes is not above 60, so it reads as 60 minutes. 126 gives 2 hours and
            // 6 minutes joined by AndFormat, and 120 gives only the hours text.
            if (totalMinutes > 60)
            {
                var hours = (int)(Math.Floor(totalMinutes/60d));
                var minutes = totalMinutes - (hours*60);

                var hoursString = hours == 1 ? Resources.Hour : String.Format(Resources.Hours, hours);
                if (minutes == 0)
                {
                    return hoursString;
                }

                var minutesString = minutes == 1 ? Resources.Minute : String.Format(Resources.Minutes, minutes);
                return string.Format(Resources.AndFormat, hoursString, minutesString);
            }
            
            if (totalMinutes > 1)
            {
                return string.Format(Resources.Minutes, totalMinutes);
            }

            // One minute or less, including a zero or negative span, uses the singular minute
            // text.
            return Resources.Minute;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
