/*
 * Code-behind for the order-canceled checkout view; it only loads the markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public partial class OrderCanceledView : UserControl
    {
        public OrderCanceledView()
        {
            InitializeComponent();
        }
    }
}
