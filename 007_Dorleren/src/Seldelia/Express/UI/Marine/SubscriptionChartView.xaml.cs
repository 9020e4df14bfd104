/*
 * Code-behind that loads this chart control's XAML layout.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Marine
{
    public partial class SubscriptionChartView : UserControl
    {
        /// <summary>
        /// Builds the control from its XAML markup.
        /// </summary>
        public SubscriptionChartView()
        {
            InitializeComponent();
        }
    }
}
