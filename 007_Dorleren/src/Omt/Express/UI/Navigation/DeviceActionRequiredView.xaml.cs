/*
 * Code-behind that loads the XAML layout for the device-action-required view.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Navigation;

public partial class DeviceActionRequiredView : UserControl
{
    public DeviceActionRequiredView() => InitializeComponent();
}
