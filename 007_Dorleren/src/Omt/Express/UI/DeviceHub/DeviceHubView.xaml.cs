using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceHub
{
    /// <summary>
    /// Interaction logic for DeviceHubView.xaml
    /// </summary>
    public partial class DeviceHubView : UserControl
    {
        /// <summary>
        /// Code-behind for the hub view; it does no more than load the XAML.
        /// </summary>
        public DeviceHubView()
        {
            InitializeComponent();
        }
    }
}
