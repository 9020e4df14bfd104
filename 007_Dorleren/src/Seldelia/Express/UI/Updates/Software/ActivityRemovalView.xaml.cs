/*
 * Code-behind for a WPF user control. Its constructor only calls InitializeComponent, which loads
 * the control's XAML markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Software
{
    /// <summary>
    /// Interaction logic for ActivityRemovalView.xaml
    /// </summary>
    public partial class ActivityRemovalView : UserControl
    {
        public ActivityRemovalView()
        {
            InitializeComponent();
        }
    }
}
