using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Settings
{
    public partial class CopyrightView : UserControl
    {
        public CopyrightView()
        {
            // Builds the layout from the XAML half of this partial class.
            InitializeComponent();
        }
    }
}
