/*
 * Code-behind for a coverage view, plus a resizable-window view model that exposes the coverage
 * image URI given to it.
 */
using System.Windows.Controls;


namespace Dorleren.Omt.Express.UI.OptionalMaps.MapActions
{
	public partial class MapCoverageView : UserControl
	{
		public MapCoverageView()
		{
			InitializeComponent();
		}
	}

	public class MapCoverageViewModel : Navigation.ResizableWindowViewModelBase
	{
		public MapCoverageViewModel(System.Uri coverageImage)
		{
			CoverageImage = coverageImage;
		}

		public System.Uri CoverageImage { get; }
	}
}
