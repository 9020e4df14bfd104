/*
 * WPF user control code-behind whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public partial class GeminiUpdatesPodView : UserControl
    {
        public GeminiUpdatesPodView()
        {
            InitializeComponent();
        }
    }
}
