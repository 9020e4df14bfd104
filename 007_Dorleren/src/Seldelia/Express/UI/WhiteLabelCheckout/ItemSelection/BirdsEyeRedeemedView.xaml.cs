/*
 * Code-behind that only loads this control's layout from its XAML.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout.ItemSelection
{
    public partial class BirdsEyeRedeemedView : UserControl
    {
        /// <summary>
        /// Builds the control from its XAML markup.
        /// </summary>
        public BirdsEyeRedeemedView()
        {
            InitializeComponent();
        }
    }
}
