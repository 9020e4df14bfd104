/*
 * Code-behind for the marine device view; the constructor only loads the component tree defined in
 * its XAML.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    /// <summary>
    /// Interaction logic for MarineDeviceView.xaml
    /// </summary>
    public partial class MarineDeviceView : UserControl
    {
        public MarineDeviceView()
        {
            InitializeComponent();
        }
    }
}
