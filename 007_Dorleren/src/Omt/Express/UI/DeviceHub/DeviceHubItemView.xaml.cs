using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceHub
{
    /// <summary>
    /// Interaction logic for DeviceHubItemView.xaml
    /// </summary>
    public partial class DeviceHubItemView : UserControl
    {
        /// <summary>
        /// Code-behind for a device tile view; only loads its XAML.
        /// </summary>
        public DeviceHubItemView()
        {
            InitializeComponent();
        }
    }
}
