/*
 * WPF user control code-behind whose only job is building its content declared in the paired XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Map
{
    /// <summary>
    /// Interaction logic for LocaleSelectionView.xaml
    /// </summary>
    public partial class LocaleSelectionView : UserControl
    {
        public LocaleSelectionView()
        {
            // Without this call the control shows none of its XAML content.
            InitializeComponent();
        }
    }
}
