/*
 * Code-behind for the nickname editing view; its constructor only builds the XAML-defined
 * component tree.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    public partial class EditNicknameView
    {
        public EditNicknameView()
        {
            InitializeComponent();
        }
    }
}
