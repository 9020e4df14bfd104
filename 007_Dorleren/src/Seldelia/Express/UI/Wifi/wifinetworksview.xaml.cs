using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Wifi
{
    /// <summary>
    /// Interaction logic for WifiNetworksView.xaml
    /// </summary>
    public partial class WifiNetworksView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; behaviour comes from the bound view model.
        /// </summary>
        public WifiNetworksView()
        {
            InitializeComponent();
        }
    }
}
