/*
 * Code-behind for the music help view; it only loads markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Media
{
    public partial class MusicHelpView : UserControl
    {
        public MusicHelpView()
        {
            InitializeComponent();
        }
    }
}
