/*
 * Code-behind for the device settings page; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    public partial class DeviceSettingsView : UserControl
    {
        public DeviceSettingsView()
        {
            InitializeComponent();
        }
    }
}
