/*
 * Code-behind for the updatable SD card hub item view; its constructor only loads the XAML-defined
 * layout.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceHub
{
    /// <summary>
    /// Interaction logic for UpdatableSdCardHubItemView.xaml
    /// </summary>
    public partial class UpdatableSdCardHubItemView : UserControl
    {
        public UpdatableSdCardHubItemView()
        {
            InitializeComponent();
        }
    }
}
