/*
 * Code-behind for a WPF user control; its constructor only loads the XAML content.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Marine
{
    public partial class NoComputerSpaceView : UserControl
    {
        public NoComputerSpaceView()
        {
            InitializeComponent();
        }

    }
}
