/*
 * Code-behind for the queue pod control; it only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard;

public partial class QueuePodView : UserControl
{
  public QueuePodView()
  {
    InitializeComponent();
  }
}
