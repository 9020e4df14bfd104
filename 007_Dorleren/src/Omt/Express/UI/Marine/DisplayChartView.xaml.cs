/*
 * Code-behind for the chart display view; it only loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Marine
{
    public partial class DisplayChartView : UserControl
    {
        public DisplayChartView()
        {
            InitializeComponent();
        }
    }
}
