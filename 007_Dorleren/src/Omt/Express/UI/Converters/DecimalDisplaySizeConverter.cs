/*
 * Formats a numeric size for display with decimal multiples through
 * UnitConverter.ParseDisplaySize. It differs from the binary size converter only in the multiplier
 * it passes.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Dorleren.Omt.Express.UI.Util;

namespace Dorleren.Omt.Express.UI.Converters
{
    /// <summary>
    /// converter to parse the display size (rounded to the parameter)
    /// </summary>
    public class DecimalDisplaySizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An unset or null input shows as an empty string instead of throwing.
            if (value == DependencyProperty.UnsetValue || value == null)
            {
                return string.Empty;
            }

            // Precision defaults to 0. An int or a numeric string parameter both parse, so "1"
            // gives precision 1, and anything else throws ArgumentException.
            if (parameter == null)
            {
                parameter = 0;
            }

            int precision;
            if (!int.TryParse(parameter.ToString(), out precision))
            {
                throw new ArgumentException("The parameter must be an integer.");
            }

            double input;
            // The value is read through its ToString text with the current culture, and text that
            // isn't a number throws InvalidOperationException.
            if (!double.TryParse(value.ToString(), out input))
            {
                throw new InvalidOperationException("The input must be a number.");
            }

            return UnitConverter.ParseDisplaySize(input, precision, UnitConverter.Multiplier.Decimal);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
