/*
 * Code-behind for the optional map options control; it only loads the XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.OptionalMaps
{
    /// <summary>
    /// Interaction logic for OptionalMapOptionsView.xaml
    /// </summary>
    public partial class OptionalMapOptionsView : UserControl
    {
        public OptionalMapOptionsView()
        {
            InitializeComponent();
        }
    }
}
