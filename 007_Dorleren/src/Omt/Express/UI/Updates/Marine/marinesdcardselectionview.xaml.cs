/*
 * Code-behind that only loads the XAML layout for the SD card selection view.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Marine
{
    /// <summary>
    /// Interaction logic for MarineSdCardSelectionView.xaml
    /// </summary>
    public partial class MarineSdCardSelectionView : UserControl
    {
        public MarineSdCardSelectionView()
        {
            // Must run first so the XAML-defined elements exist before use.
            InitializeComponent();
        }
    }
}
