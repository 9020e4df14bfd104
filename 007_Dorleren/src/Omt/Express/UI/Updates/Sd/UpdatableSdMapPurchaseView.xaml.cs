/*
 * Code-behind for the SD map purchase view; it only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Sd
{
    /// <summary>
    /// Interaction logic for UpdatableSdMapPurchaseView.xaml
    /// </summary>
    public partial class UpdatableSdMapPurchaseView : UserControl
    {
        public UpdatableSdMapPurchaseView()
        {
            this.InitializeComponent();
        }
    }
}
