using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement
{
	/// <summary>
	/// Interaction logic for MarineToolsView.xaml
	/// </summary>
	public partial class MarineToolsView : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MarineToolsView"/> class.
		/// </summary>
		public MarineToolsView()
		{
			// Builds the nickname button and the management tab control from XAML.
			InitializeComponent();
		}
	}
}
