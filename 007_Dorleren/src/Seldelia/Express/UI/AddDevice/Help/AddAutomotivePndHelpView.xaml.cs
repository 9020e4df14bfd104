/*
 * Code-behind for the automotive help view; construction only loads its XAML content.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    public partial class AddAutomotivePndHelpView : UserControl
    {
        public AddAutomotivePndHelpView()
        {
            this.InitializeComponent();
        }
    }
}
