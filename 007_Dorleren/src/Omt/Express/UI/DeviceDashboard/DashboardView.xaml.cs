/*
 * Code-behind for the dashboard control; it only loads the control's XAML-defined content.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard;

public partial class DashboardView : UserControl
{
  public DashboardView()
  {
    InitializeComponent();
  }
}
