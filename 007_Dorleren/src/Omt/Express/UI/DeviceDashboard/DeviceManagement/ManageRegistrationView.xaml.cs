/*
 * Code-behind for the registration dialog view; its constructor only builds the XAML-defined
 * component tree.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    public partial class ManageRegistrationView
    {
        public ManageRegistrationView()
        {
            InitializeComponent();
        }
    }
}
