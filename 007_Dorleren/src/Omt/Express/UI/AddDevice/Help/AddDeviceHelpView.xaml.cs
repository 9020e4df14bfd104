/*
 * Code-behind for the add-device help view; it only loads the XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    public partial class AddDeviceHelpView : UserControl
    {
        public AddDeviceHelpView()
        {
            InitializeComponent();
        }
    }
}
