/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Map
{
	public partial class SdCardUpdateView : UserControl
	{
		public SdCardUpdateView()
		{
			this.InitializeComponent();
		}
	}
}
