/*
 * Code-behind for a WPF user control whose constructor just loads its XAML layout.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq {
    /// <summary>
    /// IqSpaceMeterView.xaml 的交互逻辑
    /// </summary>
    public partial class IqSpaceMeterView : UserControl {

        public IqSpaceMeterView() {
            // Builds the XAML-declared content; without this call the control renders empty.
            InitializeComponent();
        }
    }
}
