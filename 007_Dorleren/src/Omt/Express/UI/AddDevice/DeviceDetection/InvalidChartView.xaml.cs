/*
 * Code-behind for the invalid chart view; its constructor only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    /// <summary>
    /// Interaction logic for InvalidChartView.xaml
    /// </summary>
    public partial class InvalidChartView : UserControl
    {
        public InvalidChartView()
        {
            InitializeComponent();
        }
    }
}
