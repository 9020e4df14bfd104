/*
 * Code-behind for a WPF user control; the constructor does nothing beyond loading its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    /// <summary>
    /// Interaction logic for LteNoConnectAccountView.xaml
    /// </summary>
    public partial class LteNoConnectAccountView : UserControl
    {
        public LteNoConnectAccountView()
        {
            InitializeComponent();
        }
    }
}
