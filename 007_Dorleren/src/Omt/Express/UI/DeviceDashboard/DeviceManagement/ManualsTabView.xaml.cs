/*
 * Code-behind of the device management manuals tab; it only loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    public partial class ManualsTabView : UserControl
    {
        public ManualsTabView()
        {
            InitializeComponent();
        }
    }
}
