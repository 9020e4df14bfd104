using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Navigation
{
    /// <summary>
    /// Interaction logic for SpinWaitView.xaml
    /// </summary>
    public partial class SpinWaitView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML.
        /// </summary>
        public SpinWaitView()
        {
            InitializeComponent();
        }
    }
}
