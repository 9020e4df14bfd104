/*
 * Code-behind for a map update view that only loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Map
{
    public partial class AoemSpaceView : UserControl
    {
        public AoemSpaceView()
        {
            InitializeComponent();
        }
    }
}
