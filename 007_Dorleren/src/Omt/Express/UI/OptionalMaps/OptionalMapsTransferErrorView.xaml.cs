/*
 * Code-behind for the optional maps transfer error control, which does nothing beyond loading its
 * XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.OptionalMaps
{
    /// <summary>
    /// Interaction logic for OptionalMapsTransferErrorView.xaml
    /// </summary>
    public partial class OptionalMapsTransferErrorView : UserControl
    {
        public OptionalMapsTransferErrorView()
        {
            InitializeComponent();
        }
    }
}
