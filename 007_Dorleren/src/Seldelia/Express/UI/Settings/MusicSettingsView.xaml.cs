/*
 * Code-behind for a WPF user control that only loads its XAML content.
 */
namespace Dorleren.Omt.Express.UI.Settings
{
    using System.Windows.Controls;

    public partial class MusicSettingsView : UserControl
    {
        public MusicSettingsView()
        {
            this.InitializeComponent();
        }
    }
}
