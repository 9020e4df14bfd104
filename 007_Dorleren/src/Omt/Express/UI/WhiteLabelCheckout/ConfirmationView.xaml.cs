/*
 * Code-behind for the checkout confirmation view; it only loads the markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public partial class ConfirmationView : UserControl
    {
        public ConfirmationView()
        {
            InitializeComponent();
        }
    }
}
