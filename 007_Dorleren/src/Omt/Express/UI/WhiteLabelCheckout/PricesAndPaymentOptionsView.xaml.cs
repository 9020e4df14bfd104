/*
 * Code-behind for a WPF user control whose only work is loading its XAML layout through
 * `InitializeComponent`.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    /// <summary>
    ///     Interaction logic for PricesAndPaymentOptionsView.xaml
    /// </summary>
    public partial class PricesAndPaymentOptionsView : UserControl
    {
        public PricesAndPaymentOptionsView()
        {
            InitializeComponent();
        }
    }
}
