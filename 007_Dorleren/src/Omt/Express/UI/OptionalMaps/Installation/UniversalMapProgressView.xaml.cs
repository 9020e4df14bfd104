/*
 * Code-behind for a WPF user control that only loads its XAML markup.
 */
using System.Windows.Controls;


namespace Dorleren.Omt.Express.UI.OptionalMaps.Installation
{
	public partial class UniversalMapProgressView : UserControl
	{
		public UniversalMapProgressView()
		{
			InitializeComponent();
		}
	}
}
