/*
 * Code-behind for a user control that only loads its XAML content through InitializeComponent.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    public partial class OperationProgressView : UserControl
    {
        public OperationProgressView()
        {
            InitializeComponent();
        }
    }
}
