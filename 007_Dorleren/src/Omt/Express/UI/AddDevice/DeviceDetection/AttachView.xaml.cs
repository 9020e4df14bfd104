using System.Windows;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    /// <summary>
    /// Interaction logic for AttachView.xaml
    /// </summary>
    public partial class AttachView
    {
        public AttachView()
        {
            InitializeComponent();
        }
    }
}
