/*
 * Code-behind that loads this device item control's XAML layout.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates
{
    public partial class ChooseADeviceItemView : UserControl
    {
        /// <summary>
        /// Builds the control from its XAML markup.
        /// </summary>
        public ChooseADeviceItemView()
        {
            InitializeComponent();
        }
    }
}
