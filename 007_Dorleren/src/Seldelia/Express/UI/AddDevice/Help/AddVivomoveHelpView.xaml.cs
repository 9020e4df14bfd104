/*
 * Code-behind for the vivomove help view; construction only loads its XAML content.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    public partial class AddVivomoveHelpView : UserControl
    {
        public AddVivomoveHelpView()
        {
            this.InitializeComponent();
        }
    }
}
