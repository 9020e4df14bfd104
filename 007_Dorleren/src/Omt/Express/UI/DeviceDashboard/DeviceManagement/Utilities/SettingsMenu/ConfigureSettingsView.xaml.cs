/*
 * Code-behind for the settings configuration view; it only builds the XAML-defined control tree
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities.SettingsMenu
{
    /// <summary>
    ///     Interaction logic for ConfigureSettingsView.xaml
    /// </summary>
    public partial class ConfigureSettingsView : UserControl
    {
        public ConfigureSettingsView()
        {
            InitializeComponent();
        }
    }
}
