using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement
{
	/// <summary>
	/// Interaction logic for MarineSettingsView.xaml
	/// </summary>
	public partial class MarineSettingsView : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MarineSettingsView"/> class.
		/// </summary>
		public MarineSettingsView()
		{
			// Builds the country combo box, which binds to Countries and SelectedCountry.
			InitializeComponent();
		}
	}
}
