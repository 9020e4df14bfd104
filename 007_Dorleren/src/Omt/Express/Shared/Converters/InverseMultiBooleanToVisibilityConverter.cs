/*
 * A multi-binding converter that shows an element only when every bound value equals boolean
 * false, and collapses it otherwise. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Dorleren.Omt.Express.Shared.Converters
{
    public class InverseMultiBooleanToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(Visibility))
            {
                throw new InvalidOperationException("The target must be a Visibility");
            }

            // A null or non-bool value does not equal false, so it collapses the element. An empty
            // array makes All true, so the element is Visible.
            return values.All(i => Equals(i, false)) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object val, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
