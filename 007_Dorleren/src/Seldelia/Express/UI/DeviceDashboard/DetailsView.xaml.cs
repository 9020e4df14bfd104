/*
 * WPF user control code-behind whose constructor builds the control from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// Interaction logic for DetailsView.xaml
    /// </summary>
    public partial class DetailsView : UserControl
    {
        public DetailsView()
        {
            // Named XAML elements stay null until this call, so code using them must come after
            // it.
            InitializeComponent();
        }
    }
}
