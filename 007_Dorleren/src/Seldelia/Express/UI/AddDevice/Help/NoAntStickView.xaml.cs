/*
 * Code-behind for the no-ANT-stick help view; construction only loads its XAML content.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    public partial class NoAntStickView : UserControl
    {
        public NoAntStickView()
        {
            this.InitializeComponent();
        }
    }
}
