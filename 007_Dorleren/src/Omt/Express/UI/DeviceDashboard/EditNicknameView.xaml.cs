/*
 * Code-behind that only loads the XAML-defined layout of the nickname editing control.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// Interaction logic for EditNicknameView.xaml
    /// </summary>
    public partial class EditNicknameView : UserControl
    {
        public EditNicknameView()
        {
            this.InitializeComponent();
        }
    }
}
