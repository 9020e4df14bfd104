/*
 * Code-behind of the first sync step's page, which only loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    public partial class FirstSyncView : UserControl
    {
        public FirstSyncView()
        {
            InitializeComponent();
        }
    }
}
