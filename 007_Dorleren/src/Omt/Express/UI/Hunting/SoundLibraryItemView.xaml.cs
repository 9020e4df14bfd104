/*
 * Code-behind for the sound library item control; the constructor only loads the XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Hunting
{
    /// <summary>
    /// Interaction logic for SoundLibraryItemView.xaml
    /// </summary>
    public partial class SoundLibraryItemView : UserControl
    {
        public SoundLibraryItemView()
        {
            InitializeComponent();
        }
    }
}
