/*
 * Code-behind that only initializes the XAML for the boolean setting field.
 */
namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
	public partial class BooleanFieldView
	{
		public BooleanFieldView()
		{
			InitializeComponent();
		}
	}
}
