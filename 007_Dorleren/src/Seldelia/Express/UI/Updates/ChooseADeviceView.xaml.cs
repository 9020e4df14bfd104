using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates
{
    /// <summary>
    /// Interaction logic for ChooseADeviceView.xaml
    /// </summary>
    public partial class ChooseADeviceView : UserControl
    {
        /// <summary>
        /// Binds to a ChooseADeviceViewModel: the title, the device list and the cancel command.
        /// </summary>
        public ChooseADeviceView()
        {
            InitializeComponent();
        }
    }
}
