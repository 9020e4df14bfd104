/*
 * Code-behind for the expired device-XML view; its constructor only loads the XAML-defined content
 * through InitializeComponent and adds no other logic.
 */
using System.Windows;
using System.Windows.Controls;
using Dorleren.Omt.Express.UI.Navigation;

namespace Dorleren.Omt.Express.UI.Updates
{
    /// <summary>
    /// Interaction logic for DeviceXMLExpiredView.xaml
    /// </summary>
    public partial class DeviceXMLExpiredView : UserControl
    {
        public DeviceXMLExpiredView()
        {
            InitializeComponent();
        }
    }
}
