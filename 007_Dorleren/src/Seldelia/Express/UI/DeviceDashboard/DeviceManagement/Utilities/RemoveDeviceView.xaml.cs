/*
 * WPF user control with no logic of its own; its constructor just loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities;

public partial class RemoveDeviceView : UserControl
{
    public RemoveDeviceView()
    {
        InitializeComponent();
    }
}
