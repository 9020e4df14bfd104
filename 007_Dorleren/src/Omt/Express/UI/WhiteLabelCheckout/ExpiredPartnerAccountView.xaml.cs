/*
 * Code-behind for the expired partner account view; it only loads the markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public partial class ExpiredPartnerAccountView : UserControl
    {
        public ExpiredPartnerAccountView()
        {
            InitializeComponent();
        }
    }
}
