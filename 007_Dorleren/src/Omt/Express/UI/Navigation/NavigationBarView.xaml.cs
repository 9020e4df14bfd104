using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Navigation
{
    /// <summary>
    /// Interaction logic for NavigationBarView.xaml
    /// </summary>
    public partial class NavigationBarView : UserControl
    {
        /// <summary>
        /// Buttons bind to HomeCommand and BackCommand on the DataContext.
        /// </summary>
        public NavigationBarView()
        {
            InitializeComponent();
        }
    }
}
