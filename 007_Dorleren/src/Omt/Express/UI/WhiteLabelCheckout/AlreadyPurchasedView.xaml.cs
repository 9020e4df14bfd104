/*
 * Code-behind for the already-purchased checkout view; it only loads the markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public partial class AlreadyPurchasedView : UserControl
    {
        public AlreadyPurchasedView()
        {
            InitializeComponent();
        }
    }
}
