/*
 * Converts an AppType value into its localized type label, using Resources.Unknown for any member
 * not listed.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dorleren.Omt.Express.Properties;
using Networking.ITServices.Dto.ConnectIq;

namespace Dorleren.Omt.Express.UI.Converters
{
    public class IqAppTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The direct cast requires a non-null value; a null value throws here instead of
            // reaching the default case.
            switch ((AppType)value)
            {
                case AppType.Watchface:
                    return Resources.WatchFace;
                case AppType.Widget:
                    return Resources.Widget;
                case AppType.Datafield:
                    return Resources.DataField;
                case AppType.WatchApp:
                    return Resources.WatchApp;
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
