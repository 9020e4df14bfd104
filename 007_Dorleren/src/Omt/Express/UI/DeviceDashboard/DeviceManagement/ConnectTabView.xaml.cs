using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement {
/// <summary>
/// Interaction logic for ConnectTabView.xaml
/// </summary>
public partial class ConnectTabView : UserControl {
    /// <summary>
    /// The ui_ConnectTabView_ names on the view's controls are set in the XAML, so renaming one
    /// there changes what code or tooling can find.
    /// </summary>
    public ConnectTabView() {
        InitializeComponent();
    }
}
}
