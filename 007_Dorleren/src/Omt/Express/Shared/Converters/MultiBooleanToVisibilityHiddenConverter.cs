using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Dorleren.Omt.Express.Shared.Converters
{
    /// <summary>
    /// Converter that returns a Visibility based on an array of boolean values.
    /// If all values in the array are true then return Visibility.Visible, otherwise
    /// return Visibility.Hidden
    /// </summary>
    public class MultiBooleanToVisibilityHiddenConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if(targetType != typeof(Visibility))
                throw new InvalidOperationException("The target must be a Visibility");

            // Same rule as the collapsed variant, but it returns Hidden, so the element keeps its
            // layout space. An empty array gives Visible.
            return values.All((value => ((value is bool && (bool)value)
                || (value is Visibility && (Visibility)value == Visibility.Visible))))
                    ? Visibility.Visible : Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
