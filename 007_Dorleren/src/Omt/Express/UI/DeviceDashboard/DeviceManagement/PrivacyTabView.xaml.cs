/*
 * Code-behind of the device management privacy tab; it only loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    public partial class PrivacyTabView : UserControl
    {
        public PrivacyTabView()
        {
            InitializeComponent();
        }
    }
}
