/*
 * Code-behind for the computer-only map view that just loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Map
{
    public partial class ComputerOnlyView : UserControl
    {
        public ComputerOnlyView()
        {
            InitializeComponent();
        }
    }
}
