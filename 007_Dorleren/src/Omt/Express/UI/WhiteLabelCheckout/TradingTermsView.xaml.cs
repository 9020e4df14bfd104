/*
 * Code-behind for the trading terms view; it only loads the markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public partial class TradingTermsView : UserControl
    {
        public TradingTermsView()
        {
            InitializeComponent();
        }
    }
}
