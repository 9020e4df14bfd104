/*
 * Code-behind for a user control whose constructor only loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq
{
    public partial class ConnectIqItemView : UserControl
    {
        public ConnectIqItemView()
        {
            InitializeComponent();
        }
    }
}
