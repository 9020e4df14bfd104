/*
 * Turns a progress phase into the localized status text shown while an operation runs, using
 * strings from the application's resources. Converting back is not supported.
 */
using System;
using System.Windows.Data;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Service.Operation.Progress;

namespace Dorleren.Omt.Express.UI.Converters
{
    /// <summary>
    /// Converter to take a Phase value and return its associated string
    /// </summary>
    public class PhaseToDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is unboxed directly, so null or a value that isn't a Phase throws. Any
            // Phase without its own case shows the WizardPreparing text.
            switch ((Phase)value)
            {
                case Phase.Downloading:
                    return Resources.DownloadingFiles;
                case Phase.Activating:
                    return Resources.ActivatingMaps;
                case Phase.Backup:
                    return Resources.BackingUp;
                case Phase.Building:
                    return Resources.BuildingMaps;
                case Phase.Copying:
                    return Resources.CopyingFiles;
                case Phase.Finalizing:
                    return Resources.FinalizingMessage;
                default:
                    return Resources.WizardPreparing;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
