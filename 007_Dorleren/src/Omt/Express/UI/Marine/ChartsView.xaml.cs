/*
 * WPF code-behind whose constructor only loads the charts view's XAML markup.
 */
namespace Dorleren.Omt.Express.UI.Marine
{
    /// <summary>
    /// Charts View
    /// </summary>
    public partial class ChartsView
    {
        public ChartsView()
        {
            InitializeComponent();
        }
    }
}
