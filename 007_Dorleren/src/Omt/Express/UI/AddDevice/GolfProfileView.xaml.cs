/*
 * Code-behind of the golf profile step's page, which only loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    public partial class GolfProfileView : UserControl
    {
        public GolfProfileView()
        {
            InitializeComponent();
        }
    }
}
