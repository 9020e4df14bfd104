/*
 * Formats a numeric file size for display with binary multiples by passing it to
 * UnitConverter.ParseDisplaySize, with the binding's converter parameter giving the precision.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Dorleren.Omt.Express.UI.Util;

namespace Dorleren.Omt.Express.UI.Converters
{
    /// <summary>
    /// class that parses a file size into a display value
    /// </summary>
    public class BinaryDisplaySizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == DependencyProperty.UnsetValue || value == null)
            {
                return string.Empty;
            }

            // A missing parameter means precision 0. The parameter is parsed from its text, so an
            // int and a XAML string such as "2" both work, while a non-integer throws
            // ArgumentException.
            if (parameter == null)
            {
                parameter = 0;
            }

            int precision;
            if (!int.TryParse(parameter.ToString(), out precision))
            {
                throw new ArgumentException("The parameter must be an integer.");
            }

            // Any value whose text parses as a double is accepted, so a long 1536 becomes 1536.0.
            // Parsing follows the current culture, not the culture argument.
            double input;
            if (!double.TryParse(value.ToString(), out input))
            {
                throw new InvalidOperationException("The input must be a number.");
            }

            return UnitConverter.ParseDisplaySize(input, precision, UnitConverter.Multiplier.Binary);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
