/*
 * Formats a TimeSpan estimate of remaining time for display. It hides zero, and it hides every
 * estimate during the first ten seconds after the first real one arrives. After that it rounds up
 * to whole minutes and shows either hours and minutes, a count of minutes, or the single-minute
 * text. The start time is kept per converter instance, so every binding sharing one instance
 * shares a single ten-second quiet period.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.UI.Converters
{
    public class TimeRemainingEstimateConverter : IValueConverter
    {
        /// <summary>
        /// MinValue means no real estimate has been seen yet. It is set once on the first one and
        /// never reset.
        /// </summary>
        private DateTime _firstReport = DateTime.MinValue;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TimeSpan remainingTime ;
            if (value is TimeSpan)
            {
                remainingTime = (TimeSpan) value;
            }
            else
            {
                return string.Empty;
            }

            if (remainingTime == TimeSpan.Zero)
            {
                return string.Empty;
            }

            if (remainingTime == TimeSpan.MaxValue)
            {
                return string.Format(Resources.TimeRemaining, Resources.Unknown);
            }

            if (_firstReport == DateTime.MinValue)
            {
                _firstReport = DateTime.UtcNow;
                return string.Empty;
            }

            if (_firstReport.AddSeconds(10) > DateTime.UtcNow)
            {
                return string.Empty;
            }

            // Rounding up means 61.2 minutes becomes 62, which shows as 1 hour and 2 minutes.
            // Anything up to one whole minute, such as 0.5, becomes 1 and falls through to the
            // single-minute text.
            remainingTime = TimeSpan.FromMinutes(Math.Ceiling(remainingTime.TotalMinutes));

            var timeString = Resources.Minute;
            if (remainingTime.Hours > 0)
            {
                timeString = string.Format(Resources.HoursAndMinutes, remainingTime.Hours, remainingTime.Minutes);
            }
            else if (remainingTime.Minutes > 1)
            {
                timeString = string.Format(Resources.Minutes, remainingTime.Minutes);
            }

            return string.Format(Resources.TimeRemaining, timeString);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
