/*
 * Code-behind for a WPF user control that only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.OptionalMaps.MapActions
{
	public partial class SelectRegionView : UserControl
	{
		public SelectRegionView()
		{
			InitializeComponent();
		}
	}
}
