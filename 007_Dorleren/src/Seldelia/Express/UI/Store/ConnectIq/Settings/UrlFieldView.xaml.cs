/*
 * Code-behind for a WPF user control; the constructor only builds the control's XAML-defined
 * layout.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
    public partial class UrlFieldView : UserControl
    {
        public UrlFieldView()
        {
            InitializeComponent();
        }
    }
}
