/*
 * Maps a device data type identifier string to a localized label from the resources. Anything it
 * does not recognize, including null and non-string values, becomes Resources.Unknown.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.UI.Converters
{
    public class DeviceDataTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast yields null for non-string input, so numbers or other objects take the
            // same Unknown path as a missing value.
            var dataTypeString = value as string;
            if (dataTypeString == null)
            {
                return Resources.Unknown;
            }

            // Matching ignores case because the input is lowered with the invariant culture before
            // the switch. For example, "FIT_TYPE_2" and "fit_type_2" both give Resources.Settings,
            // and the culture argument plays no part.
            switch (dataTypeString.ToLowerInvariant())
            {
                case "fit_type_2":
                    return Resources.Settings;
                case "fit_type_3":
                    return Resources.Sport;
                case "fit_type_5":
                    return Resources.Workout;
                case "fit_type_6":
                    return Resources.Course;
                case "fit_type_7":
                    return Resources.Schedule;
                case "fit_type_8":
                    return Resources.Locations;
                case "fit_type_11":
                    return Resources.Goals;
                case "fit_type_20":
                    return Resources.ActivitySummary;
                case "fit_type_29":
                    return Resources.PersonalRecords;
                case "fit_type_44":
                    return Resources.MetricsFile;
                case "fit_type_56":
                    return Resources.PaceProStrategy;
                case "iqwatchfaces":
                    return Resources.WatchFace;
                case "iqdatafields":
                    return Resources.DataField;
                case "iqwatchapps":
                    return Resources.WatchApp;
                case "iqwidgets":
                    return Resources.Widget;
                // An identifier that is not listed, such as a fit_type number with no case above,
                // falls through to Unknown rather than throwing.
                default:
                    return Resources.Unknown;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
