/*
 * Code-behind that only initializes the XAML for the date setting field.
 */
namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
	public partial class DateFieldView
	{
		public DateFieldView()
		{
			InitializeComponent();
		}
	}
}
