/*
 * Code-behind with no logic; it only builds the control from its XAML.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement
{
    public partial class MarineManualsTabView : UserControl
    {
        public MarineManualsTabView()
        {
            InitializeComponent();
        }
    }
}
