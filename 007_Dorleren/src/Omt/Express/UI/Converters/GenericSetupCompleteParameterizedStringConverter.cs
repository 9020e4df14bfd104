/*
 * Builds a localized message from a multi-binding. The first value is a resource key or a literal
 * format string, and the second is an array of StringParameter markers. Each marker is replaced by
 * the matching field of the StringData object, and those values fill the format placeholders in
 * order. StringData is a dependency property, so it can be supplied by binding.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.AddDevice;
using StringParameter = Dorleren.Omt.Express.UI.AddDevice.StringParameter;

namespace Dorleren.Omt.Express.UI.Converters
{
    public class GenericSetupCompleteParameterizedStringConverter : Freezable, IMultiValueConverter
    {
        public static readonly DependencyProperty StringDataProperty = DependencyProperty.Register(nameof(StringData), typeof(StringParameterData), typeof(GenericSetupCompleteParameterizedStringConverter));
        public StringParameterData StringData
        {
            get => (StringParameterData)GetValue(StringDataProperty);
            set => SetValue(StringDataProperty, value);
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns an empty string when the key is not a string or when the marker array is
            // still unset, for example while its binding has no value yet.
            if (!(values[0] is string translationKey) || values[1] == DependencyProperty.UnsetValue) return string.Empty;
            // If no resource has this key, the key itself is used as the format, so a literal such
            // as "Hello {0}" still works.
            translationKey = Resources.ResourceManager.GetString(translationKey) ?? translationKey;

            // Markers fill placeholders by position. With markers [UserName, Email] and the format
            // "{0} at {1}", {0} gets StringData.UserName and {1} gets StringData.Email.
            return string.Format(translationKey, GetParameters(((StringParameter[]) values[1])).ToArray());
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private IEnumerable<object> GetParameters(IEnumerable<StringParameter> stringParameters)
        {
            // A null marker array yields no arguments, so the format is applied with an empty
            // argument list.
            if (stringParameters == null) yield break;
            foreach (StringParameter stringParameter in stringParameters)
            {
                switch (stringParameter)
                {
                    case StringParameter.DeviceName:
                        yield return StringData.DeviceName;
                        break;
                    case StringParameter.Email:
                        yield return StringData.Email;
                        break;
                    case StringParameter.UserName:
                        yield return StringData.UserName;
                        break;
                    // A marker with no case here makes conversion throw, so any new
                    // StringParameter value needs a matching case.
                    default:
                        throw new ArgumentOutOfRangeException(nameof(stringParameter), stringParameter, null);
                }
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new GenericSetupCompleteParameterizedStringConverter();
        }
    }
}
