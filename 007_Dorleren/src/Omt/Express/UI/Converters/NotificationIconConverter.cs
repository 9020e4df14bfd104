/*
 * Maps a notification display type to the pack URI of its icon: info, check, warning, error or
 * cart. The binding target must be an ImageSource property, and that is checked before anything
 * else. A value that is unset, not a NotificationDisplayType, or a type without a case gives an
 * empty string.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Dorleren.Omt.Express.UI.Notification;

namespace Dorleren.Omt.Express.UI.Converters
{
    /// <summary>
    /// class to convert the notification display type to an icon path
    /// </summary>
    public class NotificationIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Because this check runs first, a wrong target type throws even when no value is set.
            if (targetType != typeof (ImageSource))
            {
                throw new InvalidOperationException(@"The target must be of type ImageSource");
            }

            // Casting with as to the nullable enum yields null for any boxed value that isn't a
            // NotificationDisplayType, including null itself, so HasValue also serves as the type
            // test.
            if (value == DependencyProperty.UnsetValue || !(value as NotificationDisplayType?).HasValue)
            {
                return string.Empty;
            }

            switch ((NotificationDisplayType) value)
            {
                case NotificationDisplayType.Info:
                    return new Uri(@"pack://application:,,,/Resources/Graphics/Express_Notification_Icon_Info.png");
                case NotificationDisplayType.Success:
                    return new Uri(@"pack://application:,,,/Resources/Graphics/Express_Notification_Icon_Check.png");
                case NotificationDisplayType.Warning:
                    return new Uri(@"pack://application:,,,/Resources/Graphics/Express_Hub_Icon_Warning_White.png");
                case NotificationDisplayType.Error:
                    return new Uri(@"pack://application:,,,/Resources/Graphics/Express_Hub_Icon_Error_White.png");
                case NotificationDisplayType.Cart:
                    return new Uri(@"pack://application:,,,/Resources/Graphics/Express_Notification_Icon_Cart.png");
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
