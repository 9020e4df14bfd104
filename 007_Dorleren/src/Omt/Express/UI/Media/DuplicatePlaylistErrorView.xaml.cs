/*
 * Code-behind for the duplicate playlist error dialog; it only loads the markup.
 */
using System.Windows;

namespace Dorleren.Omt.Express.UI.Media
{
    public partial class DuplicatePlaylistErrorView
    {
        public DuplicatePlaylistErrorView()
        {
            InitializeComponent();
        }
    }
}
