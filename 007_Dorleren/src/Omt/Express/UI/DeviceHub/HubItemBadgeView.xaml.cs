using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceHub
{
    /// <summary>
    /// Interaction logic for HubItemBadgeView.xaml
    /// </summary>
    public partial class HubItemBadgeView : UserControl
    {
        /// <summary>
        /// Code-behind for the badge view; only loads its XAML.
        /// </summary>
        public HubItemBadgeView()
        {
            InitializeComponent();
        }
    }
}
