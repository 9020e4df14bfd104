/*
 * Loads a chart image from a URL and falls back to a bundled default chart graphic when the value
 * is unset, is neither a Uri nor an absolute URI string, or the image can't be built. Inside a
 * visual designer it returns null, so no image loading runs there. Converting back is not
 * supported.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Dorleren.Omt.Express.UI.Converters
{
    /// <summary>
    /// Converter to return a chart image given its URL
    /// </summary>
    public class ChartImageConverter : IValueConverter
    {
        /// <summary>
        /// Built once and shared by every default image this converter returns.
        /// </summary>
        private static readonly Uri DefaultChartUri = new Uri(Path.Combine(@"pack://application:,,,/Resources/Graphics/", "DefaultGraphics_Chart.png"));

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A fresh DependencyObject is enough to ask whether the code runs inside a visual
            // designer.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                return null;
            }

            //if the expected value is missing then return the default chart image
            if (value == DependencyProperty.UnsetValue)
            {
                return GetDefaultChartImage();
            }

            Uri url;
            if (value is Uri)
            {
                url = (Uri)value;
            }
            else if (value is string)
            {
                // Only absolute URIs are accepted, so a relative string such as "charts/a.png"
                // fails TryCreate and gets the default image.
                if (!Uri.TryCreate(value.ToString(), UriKind.Absolute, out url))
                {
                    return GetDefaultChartImage();
                }
            }
            else
            {
                return GetDefaultChartImage();
            }

            // Any exception thrown while building the image is caught and replaced by the default
            // chart.
            try
            {
                var bi = new BitmapImage();
                bi.BeginInit();
                bi.UriSource = url;
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.EndInit();

                return bi;
            }
            catch
            {
                return GetDefaultChartImage();
            }
        }

        public object ConvertBack(object value, Type targetTypes, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets the default image for a chart
        /// </summary>
        private BitmapImage GetDefaultChartImage()
        {
            // Each call builds a new BitmapImage, which the OnLoad cache option reads fully into
            // memory during EndInit.
            var defaultImage = new BitmapImage();
            defaultImage.BeginInit();
            defaultImage.UriSource = DefaultChartUri;
            defaultImage.CacheOption = BitmapCacheOption.OnLoad;
            defaultImage.EndInit();

            return defaultImage;
        }
    }
}
