/*
 * Code-behind of the device management general info tab; it only loads markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    public partial class GeneralInfoTabView : UserControl
    {
        public GeneralInfoTabView()
        {
            InitializeComponent();
        }
    }
}
