/*
 * Maps a consent state to a status icon: a green check for granted, an error icon for revoked, and
 * a form-field error icon for unknown or any other state. A value that is unset or not a
 * ConsentState gives null, so no icon appears. Each image is a new BitmapImage read fully into
 * memory from a pack URI to the application's graphics.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Dorleren.Omt.Service.Consent;

namespace Dorleren.Omt.Express.UI.Converters
{
    /// <summary>
    /// Converter to return a status image
    /// </summary>
    public class ConsentStatusImageConverter : IValueConverter
    {
        /// <summary>
        /// Each constant is a pack URI to a graphic built into the application. The prefix's
        /// trailing slash means Path.Combine inserts nothing between the parts.
        /// </summary>
        private static readonly string ConsentGranted = Path.Combine("pack://application:,,,/Resources/Graphics/", "Express_Icon_Green_Check.png");
        private static readonly string ConsentRevoked = Path.Combine("pack://application:,,,/Resources/Graphics/", "Express_Hub_Icon_Error.png");
        private static readonly string ConsentUnknown = Path.Combine("pack://application:,,,/Resources/Graphics/", "Express_Icon_Form_Field_Error.png");

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //if the expected value is missing then return nothing
            if (value == DependencyProperty.UnsetValue || !(value is ConsentState))
            {
                return null;
            }

            string imagePath;
            switch ((ConsentState)value)
            {
                //granted
                case ConsentState.Granted:
                    imagePath = ConsentGranted;
                    break;

                //revoked
                case ConsentState.Revoked:
                    imagePath = ConsentRevoked;
                    break;

                //other states - unknown, unavailable
                case ConsentState.Unknown:
                // The Unknown case falls through to default, so every ConsentState value,
                // including one with no named member, always gets one of the three images.
                default:
                    imagePath = ConsentUnknown;
                    break;
            }

            if (string.IsNullOrWhiteSpace(imagePath))
            {
                return null;
            }

            var iImage = new BitmapImage();
            iImage.BeginInit();
            iImage.UriSource = new Uri(imagePath);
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
