/*
 * Code-behind of the aviation dashboard tile, which only loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public partial class AviationPodView : UserControl
    {
        public AviationPodView()
        {
            InitializeComponent();
        }
    }
}
