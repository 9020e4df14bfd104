/*
 * WPF code-behind that only loads the control's XAML-defined layout via InitializeComponent.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates
{
    public partial class UpdateProgressView : UserControl
    {
        public UpdateProgressView()
        {
            InitializeComponent();
        }
    }
}
