/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Marine
{
    public partial class ChartInstallView : UserControl
    {
        public ChartInstallView()
        {
            InitializeComponent();
        }
    }
}
