/*
 * Code-behind for a user control; the constructor only loads its XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// Interaction logic for WellnessDeviceSelectionView.xaml
    /// </summary>
    public partial class WellnessDeviceSelectionView : UserControl
    {
        public WellnessDeviceSelectionView()
        {
            InitializeComponent();
        }
    }
}
