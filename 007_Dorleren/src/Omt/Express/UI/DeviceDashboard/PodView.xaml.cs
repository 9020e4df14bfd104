/*
 * Code-behind that only builds the control from its XAML.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public partial class PodView : UserControl
    {
        public PodView()
        {
            InitializeComponent();
        }
    }
}
