/*
 * Code-behind for the marine vessel view; its constructor only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    /// <summary>
    /// Interaction logic for MarineVesselView.xaml
    /// </summary>
    public partial class MarineVesselView : UserControl
    {
        public MarineVesselView()
        {
            InitializeComponent();
        }
    }
}
