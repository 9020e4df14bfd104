/*
 * Code-behind for the purchased DLC tab view, which only loads its XAML.
 */
namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    public partial class PurchasedDlcTabView
    {
        public PurchasedDlcTabView()
        {
            InitializeComponent();
        }
    }
}
