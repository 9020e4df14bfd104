/*
 * Formats a TimeSpan as localized time-remaining text from the Resources strings. Unset,
 * non-TimeSpan and TimeSpan.MinValue input all return an empty string, and converting back is not
 * supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Express.UI.Converters
{
    public class TimeRemainingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == DependencyProperty.UnsetValue || !(value is TimeSpan timeSpan))
            {
                return string.Empty;
            }

            if (timeSpan == TimeSpan.MinValue)
            {
                return string.Empty;
            }

            // Only the Hours and Minutes components are read, and a count of 1 uses the singular
            // string. Examples: 2 h 30 min gives HoursAndMinutes(2, 30); 2 h 1 min gives Hours(2);
            // 1 h 45 min gives HourAndMinutes(45); 1 h 0 min gives Hour; 5 min gives Minutes(5); 1
            // min or less stays Minute.
            var timeRemainingText = Resources.Minute;
            if (timeSpan.Hours > 0)
            {
                if (timeSpan.Hours > 1)
                {
                    if (timeSpan.Minutes > 1)
                    {
                        timeRemainingText = string.Format(Resources.HoursAndMinutes, timeSpan.Hours, timeSpan.Minutes);
                    }
                    else
                    {
                        timeRemainingText = string.Format(Resources.Hours, timeSpan.Hours);
                    }
                }
                else
                {
                    if (timeSpan.Minutes > 1)
                    {
                        timeRemainingText = string.Format(Resources.HourAndMinutes, timeSpan.Minutes);
                    }
                    else
                    {
                        timeRemainingText = Resources.Hour;
                    }
                }
            }
            else
            {
                if (timeSpan.Minutes > 1)
                {
                    timeRemainingText = string.Format(Resources.Minutes, timeSpan.Minutes);
                }
            }

            // Every case is wrapped in the TimeRemaining pattern.
            return string.Format(Resources.TimeRemaining, timeRemainingText);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
