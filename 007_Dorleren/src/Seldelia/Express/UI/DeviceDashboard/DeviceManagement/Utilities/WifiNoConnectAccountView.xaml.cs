/*
 * WPF user control with no code-behind logic; the constructor only loads the markup-defined
 * visuals through InitializeComponent.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities;

public partial class WifiNoConnectAccountView : UserControl
{
    public WifiNoConnectAccountView()
    {
        InitializeComponent();
    }
}
