/*
 * Code-behind for a WPF user control. Its constructor only calls InitializeComponent to load the
 * control's XAML markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Software
{
    /// <summary>
    /// Interaction logic for RestartDeviceView.xaml
    /// </summary>
    public partial class RestartDeviceView : UserControl
    {
        public RestartDeviceView()
        {
            InitializeComponent();
        }
    }
}
