/*
 * A multi-binding converter that shows an element when any bound value is true or already Visible,
 * and collapses it otherwise. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Dorleren.Omt.Express.Shared.Converters
{
    public class OrBooleanToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(Visibility))
            {
                throw new InvalidOperationException("The target must be a Visibility");
            }

            // Precedence groups each test as (bool and true) or (Visibility and Visible). For
            // example, {false, Visibility.Visible} gives Visible, while an empty array gives
            // Collapsed.
            return values.Any(val => val is bool && (bool)val || val is Visibility && (Visibility)val == Visibility.Visible) 
                ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object val, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
