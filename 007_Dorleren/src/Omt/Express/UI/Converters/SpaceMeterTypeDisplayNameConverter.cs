/*
 * Gives the localized label for each part of a storage space meter, taken from the application's
 * resource strings. A value that is unset or not a SpaceMeterType reads as unknown, while a
 * SpaceMeterType with no case of its own reads as free space available.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.UI.Converters
{
    /// <summary>
    /// Converter to take a space meter type and return its associated display name
    /// </summary>
    public class SpaceMeterTypeDisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == DependencyProperty.UnsetValue || !(value is SpaceMeterType))
            {
                return Resources.Unknown;
            }

            switch ((SpaceMeterType) value)
            {
                case SpaceMeterType.WatchFace:
                    return Resources.WatchFaces;
                case SpaceMeterType.WatchApp:
                    return Resources.Applications;
                case SpaceMeterType.Widget:
                    return Resources.Widgets;
                case SpaceMeterType.Glance:
                    return Resources.Glances;
                case SpaceMeterType.DataField:
                    return Resources.DataFields;
                case SpaceMeterType.MusicApp:
                    return Resources.Music;
                case SpaceMeterType.MusicAppsCapacity:
                    return Resources.MusicFromApps;
                case SpaceMeterType.MyMusicCapacity:
                    return Resources.MyMusic;
                case SpaceMeterType.OtherCapacity:
                    return Resources.OtherHelpHubItemLabel;
                case SpaceMeterType.SelectedMediaCapacity:
                // Selected media and selected media over capacity share this label, and the
                // meter's color converter is what tells them apart.
                case SpaceMeterType.ExceededSelectedMediaCapacity:
                    return Resources.Selected;
                // Every other SpaceMeterType ends up here, so any type without a case is labelled
                // as free space rather than unknown.
                default:
                    return Resources.FreeAvailable;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
