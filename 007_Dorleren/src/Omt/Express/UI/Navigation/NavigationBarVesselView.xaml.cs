/*
 * Code-behind for the vessel navigation bar view; it only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Navigation
{
    /// <summary>
    /// Interaction logic for NavigationBarVesselView.xaml
    /// </summary>
    public partial class NavigationBarVesselView : UserControl
    {
        public NavigationBarVesselView()
        {
            InitializeComponent();
        }
    }
}
