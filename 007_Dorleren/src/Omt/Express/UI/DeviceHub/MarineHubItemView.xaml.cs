using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceHub
{
    /// <summary>
    /// Interaction logic for MarineHubItemView.xaml
    /// </summary>
    public partial class MarineHubItemView : UserControl
    {
        /// <summary>
        /// Code-behind for a boat tile view; only loads its XAML.
        /// </summary>
        public MarineHubItemView()
        {
            InitializeComponent();
        }
    }
}
