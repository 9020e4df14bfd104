/*
 * A one-way WPF value converter that turns a DayOfWeek into its localized day name from the
 * resource strings, for display in settings screens.
 */
using System.Windows.Data;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.UI.Settings
{
    using System;
    using System.Globalization;

    public class DayOfWeekResourceConverter : IValueConverter
    {
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // The pattern match means any input that is not a DayOfWeek, including null, skips the
            // switch.
            if (value is DayOfWeek dayOfWeek)
            {
                switch (dayOfWeek)
                {
                    case DayOfWeek.Sunday:
                        return Resources.Sunday;
                    case DayOfWeek.Monday:
                        return Resources.Monday;
                    case DayOfWeek.Tuesday:
                        return Resources.Tuesday;
                    case DayOfWeek.Wednesday:
                        return Resources.Wednesday;
                    case DayOfWeek.Thursday:
                        return Resources.Thursday;
                    case DayOfWeek.Friday:
                        return Resources.Friday;
                    case DayOfWeek.Saturday:
                        return Resources.Saturday;
                }
            }
            
            // Anything that is not a DayOfWeek, or a DayOfWeek value outside the seven named days,
            // is returned unchanged rather than failing the binding.
            return value;
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // Only one-way bindings are supported, so a binding that writes back through this
            // converter throws.
            throw new NotSupportedException();
        }
    }
}
