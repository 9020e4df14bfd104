using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public partial class MapOptionsView : UserControl
    {
        /// <summary>
        /// View for MapOptionsViewModel; it only loads the XAML.
        /// </summary>
        public MapOptionsView()
        {
            InitializeComponent();
        }
    }
}
