/*
 * Code-behind for the network details view. Construction only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Wifi
{
    /// <summary>
    /// Interaction logic for WifiNetworkDetailsView.xaml
    /// </summary>
    public partial class WifiNetworkDetailsView : UserControl
    {
        public WifiNetworkDetailsView()
        {
            InitializeComponent();
        }
    }
}
