/*
 * Code-behind for the cellular data utility view; it only loads its XAML components.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    /// <summary>
    /// CellularDataView.xaml 的交互逻辑
    /// </summary>
    public partial class CellularDataView : UserControl
    {
        public CellularDataView()
        {
            InitializeComponent();
        }
    }
}
