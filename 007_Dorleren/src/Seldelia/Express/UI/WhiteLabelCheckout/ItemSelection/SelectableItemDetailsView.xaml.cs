/*
 * Code-behind that only loads this details control's layout from its XAML.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout.ItemSelection
{
    public partial class SelectableItemDetailsView : UserControl
    {
        /// <summary>
        /// Builds the control from its XAML markup.
        /// </summary>
        public SelectableItemDetailsView()
        {
            InitializeComponent();
        }
    }
}
