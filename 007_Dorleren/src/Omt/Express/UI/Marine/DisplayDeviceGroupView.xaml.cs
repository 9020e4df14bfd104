/*
 * Code-behind for the device group display view; it only loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Marine
{
    public partial class DisplayDeviceGroupView : UserControl
    {
        public DisplayDeviceGroupView()
        {
            InitializeComponent();
        }
    }
}
