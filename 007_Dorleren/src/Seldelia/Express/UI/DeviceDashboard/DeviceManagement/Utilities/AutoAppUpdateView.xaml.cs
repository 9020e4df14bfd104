/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    /// <summary>
    /// Interaction logic for AutoAppUpdateView.xaml
    /// </summary>
    public partial class AutoAppUpdateView : UserControl
    {
        public AutoAppUpdateView()
        {
            InitializeComponent();
        }
    }
}
