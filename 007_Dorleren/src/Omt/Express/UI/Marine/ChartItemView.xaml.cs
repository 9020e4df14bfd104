/*
 * WPF code-behind whose constructor only loads the chart item view's XAML markup.
 */
namespace Dorleren.Omt.Express.UI.Marine
{
    /// <summary>
    /// ChartItem display
    /// </summary>
    public partial class ChartItemView
    {
        public ChartItemView()
        {
            InitializeComponent();
        }
    }
}
