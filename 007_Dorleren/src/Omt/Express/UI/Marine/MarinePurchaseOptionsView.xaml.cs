/*
 * Code-behind for a user control whose content comes entirely from its XAML.
 */
namespace Dorleren.Omt.Express.UI.Marine
{
    using System.Windows.Controls;

    public partial class MarinePurchaseOptionsView
        : UserControl
    {
        public MarinePurchaseOptionsView()
            : base()
        {
            this.InitializeComponent();
        }
    }
}
