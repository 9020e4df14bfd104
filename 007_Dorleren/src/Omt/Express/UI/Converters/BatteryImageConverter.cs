/*
 * Turns a device battery status into a small warning icon: a gray icon for a low battery, a red
 * one for a critical battery, and null for any other status or for a value that is unset or not a
 * BatteryStatus, so a bound image shows nothing. Each call builds a new BitmapImage from a pack
 * URI to the application's bundled graphics. Converting back is not supported.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Express.UI.Converters
{
    /// <summary>
    /// Converter to return a low battery image
    /// </summary>
    public class BatteryImageConverter : IValueConverter
    {
        /// <summary>
        /// Path.Combine inserts no separator because the prefix already ends in a slash, so each
        /// constant is a single pack URI naming a resource built into the application.
        /// </summary>
        private static readonly string LowBatteryGrayImage = Path.Combine("pack://application:,,,/Resources/Graphics/", "Express_Icon_Low_Battery_Gray.png");
        private static readonly string LowBatteryRedImage = Path.Combine("pack://application:,,,/Resources/Graphics/", "Express_Icon_Low_Battery_Red.png");

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //if the expected value is missing then return nothing
            if (value == DependencyProperty.UnsetValue || !(value is BatteryStatus))
            {
                return null;
            }

            string imagePath;
            switch ((BatteryStatus)value)
            {
                //urgent / low
                case BatteryStatus.BatteryStatus_Low:
                    imagePath = LowBatteryGrayImage;
                    break;

                //critical
                case BatteryStatus.BatteryStatus_Critical:
                    imagePath = LowBatteryRedImage;
                    break;

                //default - do not show
                default:
                    return null;
            }

            if (string.IsNullOrWhiteSpace(imagePath))
            {
                return null;
            }

            var iImage = new BitmapImage();
            iImage.BeginInit();
            iImage.UriSource = new Uri(imagePath);
            // OnLoad reads the whole image into memory while EndInit runs, and UriSource and
            // CacheOption must be set between BeginInit and EndInit.
            iImage.CacheOption = BitmapCacheOption.OnLoad;
            iImage.EndInit();

            return iImage;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
