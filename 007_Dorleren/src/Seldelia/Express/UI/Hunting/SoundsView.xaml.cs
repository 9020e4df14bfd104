/*
 * Code-behind that loads this control's XAML layout.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Hunting
{
    public partial class SoundsView : UserControl
    {
        /// <summary>
        /// Builds the control from its XAML markup.
        /// </summary>
        public SoundsView()
        {
            InitializeComponent();
        }
    }
}
