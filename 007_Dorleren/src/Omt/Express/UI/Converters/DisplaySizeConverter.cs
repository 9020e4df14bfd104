using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.UI.Converters
{
    /// <summary>
    /// One-way only; converting back always throws.
    /// </summary>
    public class DisplaySizeConverter : IValueConverter
    {
        private static readonly List<string> Sizes = new List<string> {Resources.Bytes, Resources.Kilobyte, Resources.Megabyte, Resources.Gigabyte, Resources.Terabyte};

        #region Implementation of IValueConverter

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value produced by the binding source.</param><param name="targetType">The type of the binding target property.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An unset or null binding shows nothing instead of throwing.
            if ((value == DependencyProperty.UnsetValue) || (value == null))
            {
                return string.Empty;
            }

            if (parameter == null)
            {
                parameter = 0;
            }

            int scale;
            // The parameter sets the decimal places; a null parameter means zero. A negative value
            // fails as a number format.
            if (!int.TryParse(parameter.ToString(), out scale))
            {
                throw new ArgumentException("The parameter must be an integer.");
            }

            double devSize;
            // Parsed with the current thread culture, not the converter's culture argument.
            if (!double.TryParse(value.ToString(), out devSize))
            {
                throw new InvalidOperationException("The input must be a number.");
            }

            // The sign is dropped, so a negative size shows as its positive amount.
            devSize = Math.Abs(devSize);
            var formatter = string.Format("N{0}", scale);
            var format = "{0:" + formatter + "} {1}";
            int suffix = 0;
            // Strictly greater, so exactly 1000 stays as "1000 bytes" rather than "1 kilobyte". A
            // value at or above 1000 terabytes runs past the last unit and makes the index out of
            // range.
            while (devSize > 1000)
            {
                devSize /= 1000;
                suffix++;
            }

            // Rounds up, not to nearest, at the chosen number of decimals: with scale 1, 1.23
            // becomes 1.3, and 1500000 bytes shows as 1.5 megabytes.
            var mult = Math.Pow(10.0, scale);
            devSize = Math.Ceiling(devSize * mult);
            devSize = devSize / mult;
            return string.Format(format, devSize, Sizes[suffix]);
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param><param name="targetType">The type to convert to.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
