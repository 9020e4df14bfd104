/*
 * Code-behind for the general settings view; it only loads markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Settings
{
    public partial class GeneralSettingsView : UserControl
    {
        public GeneralSettingsView() => InitializeComponent();
    }
}
