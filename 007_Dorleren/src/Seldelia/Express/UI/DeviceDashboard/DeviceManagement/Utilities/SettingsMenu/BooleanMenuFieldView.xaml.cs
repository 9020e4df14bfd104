/*
 * Code-behind for a user control that only loads its XAML-defined content when it is constructed.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities.SettingsMenu
{
    public partial class BooleanMenuFieldView : UserControl
    {
        public BooleanMenuFieldView()
        {
            InitializeComponent();
        }
    }
}
