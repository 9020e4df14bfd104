using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement
{
	/// <summary>
	/// Interaction logic for MarineDevicesTabView.xaml
	/// </summary>
	public partial class MarineDevicesTabView : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MarineDevicesTabView"/> class.
		/// </summary>
		public MarineDevicesTabView()
		{
			// Builds the spinner and the refresh button from XAML; the buttons bind to
			// RefreshCommand on the data context.
			InitializeComponent();
		}
	}
}
