/*
 * Code-behind that loads the markup for the no-options map update view.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Map
{
    public partial class InterrogatorNoOptionsView : UserControl
    {
        public InterrogatorNoOptionsView()
        {
            InitializeComponent();
        }
    }
}
