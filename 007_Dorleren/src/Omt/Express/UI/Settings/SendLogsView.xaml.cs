/*
 * WPF user control code-behind; its constructor only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Settings
{
    public partial class SendLogsView : UserControl
    {
        public SendLogsView()
        {
            InitializeComponent();
        }
    }
}
