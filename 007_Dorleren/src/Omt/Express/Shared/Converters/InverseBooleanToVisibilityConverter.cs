using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dorleren.Omt.Express.Shared.Converters
{
    /// <summary>
    /// Converts a Boolean into its opposite Visibility value.  A false will return Visible; and true will return collapsed
    /// Optionally if the parameter is set to true then the converter will return Visible or Hidden. 
    /// Use this when you have something that should normally be visible but based on a certain condition it should be hidden
    /// </summary>
    public class InverseBooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(targetType != typeof(Visibility))
                throw new InvalidOperationException("The target must be a Visibility");

            // Default collapsed
            Visibility visibilityParameter = (parameter is bool && (bool)parameter)
                ? Visibility.Hidden : Visibility.Collapsed;

            // Null or non-bool values hide the element rather than show it.
            if(!(value is bool) || value == DependencyProperty.UnsetValue)
                return visibilityParameter;

            return (bool)value ? visibilityParameter : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Collapsed and Hidden both map back to true, and non-Visibility input maps to false.
            if(value is Visibility)
                return (Visibility)value != Visibility.Visible;

            return false;
        }
    }
}
