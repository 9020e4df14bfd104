/*
 * Code-behind for the music apps tab view; it only loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Media
{
    public partial class MusicAppsTabView : UserControl
    {
        public MusicAppsTabView()
        {
            InitializeComponent();
        }
    }
}
