/*
 * Code-behind for the cellular data page; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    public partial class CellularDataSetupView : UserControl
    {
        public CellularDataSetupView()
        {
            InitializeComponent();
        }
    }
}
