/*
 * Code-behind for the Wi-Fi setup wizard page; construction only loads the XAML-defined layout.
 */
using Dorleren.Omt.Express.UI.AddDevice.Help;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice
{
	// Interaction logic for WifiSetupView.xaml
	public partial class WifiSetupView : UserControl
	{
		public WifiSetupView()
		{
			this.InitializeComponent();
		}
	}
}
