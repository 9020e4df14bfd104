/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public partial class MapUpdateOptionsView : UserControl
    {
        public MapUpdateOptionsView()
        {
            InitializeComponent();
        }
    }
}
