using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Help
{
    /// <summary>
    /// Interaction logic for WelcomeView.xaml
    /// </summary>
    public partial class WelcomeView : UserControl
    {
        /// <summary>
        /// Only loads the XAML; the view holds no logic of its own.
        /// </summary>
        public WelcomeView()
        {
            InitializeComponent();
        }
    }
}
