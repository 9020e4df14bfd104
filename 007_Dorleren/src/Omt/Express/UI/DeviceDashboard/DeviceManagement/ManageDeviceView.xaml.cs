/*
 * Code-behind for the device management view; it only loads the components defined in its XAML.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement 
{
    public partial class ManageDeviceView
    {
        public ManageDeviceView()
        {
            InitializeComponent();
        }
    }
}
