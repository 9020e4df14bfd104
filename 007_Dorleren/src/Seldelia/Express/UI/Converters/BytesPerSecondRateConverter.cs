/*
 * Turns a double bytes-per-second rate into a display string, in megabytes when above one megabyte
 * and otherwise in kilobytes, each with one decimal place. Any non-double value gives an empty
 * string, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.UI.Converters
{
    public class BytesPerSecondRateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double rateBytes;
            if (value is double)
            {
                rateBytes = (double)value;
            }
            else
            {
                return string.Empty;
            }

            var rateKb = rateBytes / 1024;
            var rateMb = rateKb / 1024;
            // The test is strictly greater than 1. For example, 1572864 bytes gives 1.5 MB, but
            // exactly 1048576 bytes stays in kilobytes as 1024 KB. The number format follows the
            // current culture, not the culture argument.
            if (rateMb > 1d)
            {
                return $"{rateMb:N1} {Resources.MBpersecond}";
            }
            else
            {
                return $"{rateKb:N1} {Resources.KBpersecond}";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
