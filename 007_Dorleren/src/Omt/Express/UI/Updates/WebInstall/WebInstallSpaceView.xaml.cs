/*
 * Code-behind that only loads the markup for the web install space view.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.WebInstall
{
    public partial class WebInstallSpaceView : UserControl
    {
        public WebInstallSpaceView()
        {
            InitializeComponent();
        }
    }
}
