/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Hunting
{
    public partial class ChangeSoundView : UserControl
    {
        public ChangeSoundView()
        {
            InitializeComponent();
        }
    }
}
