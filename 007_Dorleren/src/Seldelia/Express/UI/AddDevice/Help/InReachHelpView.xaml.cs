/*
 * Code-behind for the inReach help view; construction only loads its XAML content.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    public partial class InReachHelpView : UserControl
    {
        public InReachHelpView()
        {
            this.InitializeComponent();
        }
    }
}
