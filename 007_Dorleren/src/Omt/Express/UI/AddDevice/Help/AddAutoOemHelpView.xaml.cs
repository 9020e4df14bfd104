/*
 * Code-behind for the auto OEM help view; it only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    public partial class AddAutoOemHelpView : UserControl
    {
        public AddAutoOemHelpView()
        {
            InitializeComponent();
        }
    }
}
