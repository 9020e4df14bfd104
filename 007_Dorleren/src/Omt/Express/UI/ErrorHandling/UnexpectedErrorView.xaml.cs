/*
 * Code-behind for the unexpected error view; it only loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.ErrorHandling
{
    public partial class UnexpectedErrorView : UserControl
    {
        public UnexpectedErrorView()
        {
            InitializeComponent();
        }
    }
}
