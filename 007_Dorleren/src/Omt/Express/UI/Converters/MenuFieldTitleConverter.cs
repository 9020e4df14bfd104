/*
 * Builds the title of a bike light setting entry from a multi-binding of a setting type and a
 * profile name. The setting type selects a localized label, and the profile name is appended
 * directly after it. A missing or unknown type gives Resources.Unknown.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DeviceManagement.Fit;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.UI.Converters
{
    public class MenuFieldTitleConverter:IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than two bound values is treated as a binding setup error and throws, unlike a
            // missing type below, which returns Unknown.
            if (values.Count() < 2 )
            {
                throw new ArgumentException("MenuFieldTitleConverter is missing values.");
            }

            // Only enum values get past this check. A null or non-enum first value returns Unknown
            // before the profile name is read.
            if (values[0]==null||!values[0].GetType().IsEnum)
            {
                return Resources.Unknown;
            }

            // A null profile becomes an empty string, so the title is just the label; any other
            // object contributes its ToString text.
            string profileName = values[1] == null ? string.Empty : values[1].ToString();

            var menuType = (FitSettingType) values[0];
            switch (menuType)
            {
                case FitSettingType.BikelightAutoPowerConservation:
                    // Interpolation joins the label and the profile with nothing in between, so
                    // label L and profile P produce LP. Any spacing or punctuation must come from
                    // the profile value itself.
                    return $"{Resources.PowerConservation}{profileName}";
                case FitSettingType.BikelightAutoDeceleration:
                    return $"{Resources.AutoDeceleration}{profileName}";
                case FitSettingType.BikelightControllerAutoOnOff:
                    return $"{Resources.AutoOnOff}{profileName}";
                case FitSettingType.BikelightControllerAutoBeamMode:
                    return $"{Resources.AutoBeam}{profileName}";
                case FitSettingType.BikelightControllerAutoTurnSignalCancellation:
                    return $"{Resources.AutoTurnSignalCancel}{profileName}";
                case FitSettingType.BikelightControllerAutoLightIntensity:
                    return $"{Resources.AutoIntensity}{profileName}";
                case FitSettingType.BikelightButtonOverdrive:
                    return $"{Resources.Overdrive}{profileName}";
                case FitSettingType.BikelightButtonHigh:
                    return $"{Resources.HighIntensity}{profileName}";
                case FitSettingType.BikelightButtonMedium:
                    return $"{Resources.MediumIntensity}{profileName}";
                case FitSettingType.BikelightButtonLow:
                    return $"{Resources.LowIntensity}{profileName}";
                case FitSettingType.BikelightButtonFlashing:
                    return $"{Resources.Flash}{profileName}";
                // A FitSettingType member with no case here shows Unknown, and the profile name is
                // dropped.
                default:
                    return Resources.Unknown;
            }
           
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
