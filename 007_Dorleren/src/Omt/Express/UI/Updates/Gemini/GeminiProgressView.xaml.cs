/*
 * Code-behind for a WPF user control whose constructor only loads the layout its XAML defines.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Gemini
{
    /// <summary>
    /// Interaction logic for GeminiProgressView.xaml
    /// </summary>
    public partial class GeminiProgressView : UserControl
    {
        public GeminiProgressView()
        {
            InitializeComponent();
        }
    }
}
