using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Navigation
{
    /// <summary>
    /// Interaction logic for NotConnectedView.xaml
    /// </summary>
    public partial class NotConnectedView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML.
        /// </summary>
        public NotConnectedView()
        {
            InitializeComponent();
        }
    }
}
