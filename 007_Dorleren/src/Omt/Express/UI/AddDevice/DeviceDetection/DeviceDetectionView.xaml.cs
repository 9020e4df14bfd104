/*
 * Code-behind for the device detection view; it only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    public partial class DeviceDetectionView : UserControl
    {
        public DeviceDetectionView()
        {
            InitializeComponent();
        }
    }

}
