/*
 * Code-behind of the wireless pairing help page; it only loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    public partial class ANTHelpView : UserControl
    {
        public ANTHelpView()
        {
            InitializeComponent();
        }
    }
}
