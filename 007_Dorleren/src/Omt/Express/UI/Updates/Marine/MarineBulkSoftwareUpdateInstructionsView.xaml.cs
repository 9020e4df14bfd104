/*
 * Code-behind for the marine bulk software update instructions view; it only loads the
 * XAML-defined layout.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Marine
{
    /// <summary>
    /// Interaction logic for MarineBulkSoftwareUpdateInstructionsView.xaml
    /// </summary>
    public partial class MarineBulkSoftwareUpdateInstructionsView : UserControl
    {
        public MarineBulkSoftwareUpdateInstructionsView()
        {
            this.InitializeComponent();
        }
    }
}
