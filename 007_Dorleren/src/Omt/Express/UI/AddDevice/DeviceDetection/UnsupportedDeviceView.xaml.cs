/*
 * Code-behind for the unsupported-device view; its constructor only loads the layout defined in
 * XAML.
 */
using System.Windows;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    /// <summary>
    /// Interaction logic for UnsupportedDeviceView.xaml
    /// </summary>
    public partial class UnsupportedDeviceView
    {
        public UnsupportedDeviceView()
        {
            InitializeComponent();
        }
    }
}
