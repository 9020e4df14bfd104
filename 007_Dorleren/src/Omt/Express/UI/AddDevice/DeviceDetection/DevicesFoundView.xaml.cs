using System.Windows;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    /// <summary>
    /// Interaction logic for DevicesFoundView.xaml
    /// </summary>
    public partial class DevicesFoundView
    {
        public DevicesFoundView()
        {
            InitializeComponent();
        }
    }
}
