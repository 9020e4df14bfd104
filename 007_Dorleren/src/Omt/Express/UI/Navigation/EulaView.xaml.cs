/*
 * Code-behind for the licence agreement view; it only loads markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Navigation
{
    public partial class EulaView : UserControl
    {
        public EulaView() => InitializeComponent();
    }
}
