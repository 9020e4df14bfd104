/*
 * Code-behind for the map options view; construction only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// Interaction logic for UpdatableSdMapOptionsView.xaml
    /// </summary>
    public partial class UpdatableSdMapOptionsView : UserControl
    {
        public UpdatableSdMapOptionsView()
        {
            InitializeComponent();
        }
    }
}
