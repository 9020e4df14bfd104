/*
 * Checkbox converter: values pass through unchanged. On the way back, null becomes false and
 * anything else becomes true.
 */
using System.Globalization;
using System.Windows.Data;
using System;

namespace Dorleren.Omt.Express.UI.Navigation;

public class IndeterminateCheckboxConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null)
            return false;
        return true;
    }
}
