/*
 * WPF user control whose constructor only calls InitializeComponent to build its XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities;

public partial class RestoreDialogView : UserControl
{
    public RestoreDialogView()
    {
        InitializeComponent();
    }
}
