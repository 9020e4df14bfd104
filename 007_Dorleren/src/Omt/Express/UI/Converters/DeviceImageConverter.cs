/*
 * Picks the image for a device in a two-value binding, where the first value is the device's image
 * URL and the second is its market segment. A Uri or an absolute URI string is loaded into a
 * BitmapImage. When the URL is unset, of another type, not absolute or fails to load, the segment
 * chooses a bundled default graphic instead. When the segment itself is missing, the default
 * lookup runs with the enum's underlying value 0. Inside a designer the converter returns null.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Express.UI.Converters
{
    /// <summary>
    /// Converter to return a device image given its URL
    /// </summary>
    public class DeviceImageConverter : IMultiValueConverter
    {
        /// <summary>
        /// This is the prefix of a pack URI that addresses resources compiled into the application.
        /// Every default image constant below adds a file name to it.
        /// </summary>
        private const string RelativeGraphicPath = @"pack://application:,,,/Resources/Graphics/";
        private static readonly string DefaultAutoImage = RelativeGraphicPath + "DefaultGraphics_Auto.png";
        private static readonly string DefaultBelviToImage = RelativeGraphicPath + "DefaultGraphics_BelviTo.png";
        private static readonly string DefaultGolfImage = RelativeGraphicPath + "DefaultGraphics_Golf.png";

        private static readonly string DefaultFitnessImage =
            RelativeGraphicPath + "DefaultGraphics_Fitness.png";

        private static readonly string DefaultFusionRvImage = RelativeGraphicPath + "DefaultGraphics_FusionRV.png";
        private static readonly string DefaultWellnessImage = RelativeGraphicPath + "DefaultGraphics_Wellness.png";
        private static readonly string DefaultZalnodorImage = RelativeGraphicPath + "zalnodor_default.png";
        private static readonly string DefaultActionCameraImage = RelativeGraphicPath + "DefaultGraphics_Virb.png";
        /// <summary>
        /// Used for any segment that has no case of its own in the default lookup.
        /// </summary>
        private static readonly string DefaultUnknownImage = RelativeGraphicPath + "DefaultGraphics_Unknown.png";
        private static readonly string DefaultAoemImage = RelativeGraphicPath + "DefaultGraphics_OEM.png";
        private static readonly string DefaultOutdoorImage = RelativeGraphicPath + "DefaultGraphics_Outdoor.png";
        private static readonly string DefaultSmartCollarImage = RelativeGraphicPath + "DefaultGraphics_SmartCollar.png";
        private static readonly string DefaultSmartbandImage = RelativeGraphicPath + "DefaultGraphics_Smartband.png";
        private static readonly string DefaultAviationImage = RelativeGraphicPath + "DefaultGraphics_Aviation.png";
        private static readonly string DefaultMarineImage = RelativeGraphicPath + "DefaultGraphics_Marine.png";
        private static readonly string DefaultGeneralImage = RelativeGraphicPath + "DefaultGraphics_General.png";
        private static readonly string DefaultAOEMCTPImage = RelativeGraphicPath + "DefaultGraphics_AOEMCTP.png";
        private static readonly string DefaultAOEMRHBImage = RelativeGraphicPath + "DefaultGraphics_AOEMRHB.png";
        private static readonly string DefaultAOEMGartavik = RelativeGraphicPath + "DefaultGraphics_Gartavik.png";
        private static readonly string DefaultBaseball = RelativeGraphicPath + "DefaultGraphics_Impact.png";

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Returning null in the designer skips image loading there, and a new DependencyObject
            // is enough for the design-mode query.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                return null;
            }

            //always expect at least one value to be the market segment
            if (values[1] == DependencyProperty.UnsetValue || !(values[1] is MarketSegment))
            {
                // The segment must be the second binding value. When it is unset or not a
                // MarketSegment, 0 is converted to MarketSegment, and the switch takes whichever
                // case matches that underlying value, or the unknown image if none does.
                return GetDefaultDeviceImage(0);
            }

            // From here on every fallback uses this segment, so a device with a bad URL still gets
            // an image for its kind.
            var marketSegment = (MarketSegment)values[1];

            //if the expected value is missing then return the default image for a device of this market segment
            if (values[0] == DependencyProperty.UnsetValue)
            {
                return GetDefaultDeviceImage(marketSegment);
            }

            // The URL can arrive as a Uri or as a string, and a string must form an absolute URI.
            // A relative path such as "img/device.png" falls back to the segment default, as does
            // any other type, including null.
            Uri url;
            if (values[0] is Uri)
            {
                url = values[0] as Uri;
            }
            else if (values[0] is string)
            {
                if (!Uri.TryCreate(values[0].ToString(), UriKind.Absolute, out url))
                {
                    return GetDefaultDeviceImage(marketSegment);
                }
            }
            else
            {
                return GetDefaultDeviceImage(marketSegment);
            }

            // Any exception thrown while setting up or decoding the image is caught and replaced
            // by the segment default, so the binding doesn't see that error.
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
                return GetDefaultDeviceImage(marketSegment);
            }
        }

        /// <summary>
        /// Only one-way binding is supported, so ConvertBack throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets the default image for a device based on the market segment
        /// </summary>
        private BitmapImage GetDefaultDeviceImage(MarketSegment segment)
        {
            // Maps each market segment to one of the default graphics. Any segment without a case,
            // including an enum value with no named member, gets the unknown-device image.
            string defaultPath;

            switch (segment)
            {
                case MarketSegment.Golf:
                    defaultPath = DefaultGolfImage;
                    break;
                case MarketSegment.Fitness:
                    defaultPath = DefaultFitnessImage;
                    break;
                case MarketSegment.Fishing:
                    defaultPath = DefaultAviationImage;
                    break;
                case MarketSegment.Wellness:
                    defaultPath = DefaultWellnessImage;
                    break;
                case MarketSegment.Zalnodor:
                    defaultPath = DefaultZalnodorImage;
                    break;
                case MarketSegment.Auto:
                // Stacked case labels let several segments share a graphic; here two segments
                // share the auto image.
                case MarketSegment.QuiverFlapJumpBack:
                    defaultPath = DefaultAutoImage;
                    break;
                case MarketSegment.ActionCamera:
                    defaultPath = DefaultActionCameraImage;
                    break;
                case MarketSegment.Aoem:
                // Both OEM segments share the OEM graphic.
                case MarketSegment.OemGearTrap:
                    defaultPath = DefaultAoemImage;
                    break;
                case MarketSegment.FusionRv:
                    defaultPath = DefaultFusionRvImage;
                    break;
                case MarketSegment.Belvito:
                    defaultPath = DefaultBelviToImage;
                    break;
                case MarketSegment.Outdoor:
                // Outdoor, ETrex and Watches all show the outdoor graphic.
                case MarketSegment.ETrex:
                case MarketSegment.Watches:
                    defaultPath = DefaultOutdoorImage;
                    break;
                case MarketSegment.MCollar:
                    defaultPath = DefaultSmartCollarImage;
                    break;
                case MarketSegment.WristWorn3Rd:
                    defaultPath = DefaultSmartbandImage;
                    break;
                case MarketSegment.Marine:
                    defaultPath = DefaultMarineImage;
                    break;
                case MarketSegment.Aviation:
                    defaultPath = DefaultAviationImage;
                    break;
                case MarketSegment.General:
                    defaultPath = DefaultGeneralImage;
                    break;
                case MarketSegment.AOEMCTP:
                    defaultPath = DefaultAOEMCTPImage;
                    break;
                case MarketSegment.AOEMRHB:
                    defaultPath = DefaultAOEMRHBImage;
                    break;
                case MarketSegment.AOEMGartavik:
                    defaultPath = DefaultAOEMGartavik;
                    break;
                case MarketSegment.Baseball:
                    defaultPath = DefaultBaseball;
                    break;
                default:
                    defaultPath = DefaultUnknownImage;
                    break;
            }

            // A new BitmapImage is built on each call. OnLoad reads the resource into memory
            // during EndInit, and the URI must be set between BeginInit and EndInit.
            var defaultImage = new BitmapImage();
            defaultImage.BeginInit();
            defaultImage.UriSource = new Uri(defaultPath);
            defaultImage.CacheOption = BitmapCacheOption.OnLoad;
            defaultImage.EndInit();

            return defaultImage;
        }
    }
}
