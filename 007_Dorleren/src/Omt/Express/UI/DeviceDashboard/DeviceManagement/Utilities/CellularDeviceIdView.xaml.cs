/*
 * Code-behind for the dialog that shows the cellular device identifier; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    public partial class CellularDeviceIdView : UserControl
    {
        public CellularDeviceIdView()
        {
            InitializeComponent();
        }
    }
}
