/*
 * Code-behind for the music space meter view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Media
{
    public partial class MusicSpaceMeterView : UserControl
    {
        public MusicSpaceMeterView()
        {
            InitializeComponent();
        }
    }
}
