/*
 * Code-behind for the map details view; construction only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// Interaction logic for UpdatableSdMapDetailsView.xaml
    /// </summary>
    public partial class UpdatableSdMapDetailsView : UserControl
    {
        public UpdatableSdMapDetailsView()
        {
            InitializeComponent();
        }
    }
}
