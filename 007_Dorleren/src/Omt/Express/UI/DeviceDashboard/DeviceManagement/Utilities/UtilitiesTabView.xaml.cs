/*
 * Code-behind for the utilities tab view; its constructor only builds the XAML-defined control
 * tree.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    /// <summary>
    /// Interaction logic for UtilitiesTabView.xaml
    /// </summary>
    public partial class UtilitiesTabView : UserControl
    {
        public UtilitiesTabView()
        {
            InitializeComponent();
        }
    }
}
