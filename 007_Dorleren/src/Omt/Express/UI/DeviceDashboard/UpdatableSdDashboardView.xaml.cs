/*
 * Code-behind for the updatable SD card dashboard view; InitializeComponent loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public partial class UpdatableSdDashboardView : UserControl
    {
        public UpdatableSdDashboardView()
        {
            InitializeComponent();
        }
    }
}
