using System.Windows.Controls;
 
namespace Dorleren.Omt.Express.UI.Media
{
    /// <summary>
    /// Interaction logic for MusicView.xaml
    /// </summary>
	public partial class MusicView : UserControl
	{
		public MusicView()
		{
			// Builds the tab control declared in the XAML.
			this.InitializeComponent();
		}
	}
}
