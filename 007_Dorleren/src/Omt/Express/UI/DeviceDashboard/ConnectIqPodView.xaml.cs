/*
 * A WPF user control whose constructor only builds its layout from the paired XAML markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public partial class ConnectIqPodView : UserControl
    {
        public ConnectIqPodView()
        {
            InitializeComponent();
        }
    }
}
