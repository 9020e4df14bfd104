/*
 * Code-behind for the Wi-Fi management view; it only loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Wifi
{
    public partial class ManageWifiView : UserControl
    {
        public ManageWifiView()
        {
            InitializeComponent();
        }
    }
}
