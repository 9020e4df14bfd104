/*
 * Code-behind for a XAML user control; its constructor only loads the markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Util
{
    public partial class IndeterminateSpinner : UserControl
    {
        public IndeterminateSpinner()
        {
            this.InitializeComponent();
        }
    }
}
