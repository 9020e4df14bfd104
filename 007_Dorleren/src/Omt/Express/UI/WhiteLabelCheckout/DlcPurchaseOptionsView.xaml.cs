/*
 * Code-behind for a purchase-options control that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public partial class DlcPurchaseOptionsView : UserControl
    {
        public DlcPurchaseOptionsView()
        {
            InitializeComponent();
        }
    }
}
