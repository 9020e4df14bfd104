/*
 * Compares a bound value, or every value of a multi-binding, against a reference and returns
 * TrueValue or FalseValue, so the result can be a boolean or any chosen objects. The reference is
 * the CompareTo dependency property when it has a local value, and otherwise the binding's
 * ConverterParameter. Because CompareTo is a dependency property, it can take a binding or
 * resource value.
 */
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Dorleren.Omt.Express.UI.Converters
{
    internal sealed class EqualityConverter : Freezable, IValueConverter, IMultiValueConverter
    {
        public static readonly DependencyProperty CompareToProperty = DependencyProperty.Register(
            "CompareTo",
            typeof(object),
            typeof(EqualityConverter));

        public object CompareTo
        {
            get => GetValue(CompareToProperty);
            set => SetValue(CompareToProperty, value);
        }

        public object FalseValue { get; set; } = false;
        public object TrueValue { get; set; } = true;

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ReadLocalValue is used instead of the current value, so an explicitly set null
            // CompareTo still replaces the parameter, while an unset one leaves the
            // ConverterParameter in effect.
            if (ReadLocalValue(CompareToProperty) != DependencyProperty.UnsetValue)
            {
                parameter = CompareTo;
            }

            // object.Equals handles nulls and uses the value's own Equals override. A boxed int 3
            // matches another boxed 3, but a string "3" parameter does not match an int 3.
            return !object.Equals(value, parameter) ? FalseValue : TrueValue;
        }

        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (ReadLocalValue(CompareToProperty) != DependencyProperty.UnsetValue)
            {
                parameter = CompareTo;
            }

            // A null array gives FalseValue, and an empty array gives TrueValue because All is
            // true when there are no elements.
            if (values == null || !values.All(i => object.Equals(i, parameter)))
            {
                return FalseValue;
            }

            return TrueValue;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// The instance created here starts with the default TrueValue and FalseValue, since those
        /// are plain properties rather than dependency properties.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new EqualityConverter();
        }
    }
}
