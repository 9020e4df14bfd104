/*
 * Code-behind for the clear-upload-cache dialog view; it only loads its XAML components.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    public partial class ClearUploadCacheView : UserControl
    {
        public ClearUploadCacheView()
        {
            InitializeComponent();
        }
    }
}
