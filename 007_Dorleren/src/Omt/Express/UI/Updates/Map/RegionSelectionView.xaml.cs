/*
 * Code-behind for the region selection view; it only loads the XAML-defined content.
 */
using System.Windows.Controls;
using System.Windows;

namespace Dorleren.Omt.Express.UI.Updates.Map
{
    public partial class RegionSelectionView : UserControl
    {
        public RegionSelectionView()
        {
            InitializeComponent();
        }
    }
}
