/*
 * Code-behind for the music source selection view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Media
{
    public partial class MusicSourceSelectionView : UserControl
    {
        public MusicSourceSelectionView()
        {
            InitializeComponent();
        }
    }
}
