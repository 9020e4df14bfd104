/*
 * Code-behind for the device backup utility view; it only loads its XAML components.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    public partial class DeviceBackupView : UserControl
    {
        public DeviceBackupView()
        {
            InitializeComponent();
        }
    }
}
