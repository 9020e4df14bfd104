/*
 * Code-behind for the interrogator retry view; it only loads the markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Map
{
    public partial class InterrogatorRetryView : UserControl
    {
        public InterrogatorRetryView()
        {
            InitializeComponent();
        }
    }
}
