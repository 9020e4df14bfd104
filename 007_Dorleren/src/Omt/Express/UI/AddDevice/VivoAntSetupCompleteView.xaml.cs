/*
 * Code-behind for the view; it only loads the component tree defined in XAML.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// Interaction logic for VivoAntSetupCompleteView.xaml
    /// </summary>
    public partial class VivoAntSetupCompleteView : UserControl
    {
        public VivoAntSetupCompleteView()
        {
            InitializeComponent();
        }
    }
}
