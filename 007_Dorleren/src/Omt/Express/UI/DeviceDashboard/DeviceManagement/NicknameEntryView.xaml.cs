using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement
{
    /// <summary>
    /// Interaction logic.
    /// </summary>
    public partial class NicknameEntryView : UserControl
    {
        /// <summary>
        /// Creates new NicknameEntryView.
        /// </summary>
        public NicknameEntryView()
        {
            // Loads the XAML that binds the text box to Nickname and MaxLength.
            InitializeComponent();
        }

    }
}
