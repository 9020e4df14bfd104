/*
 * WPF user-control code-behind whose constructor only builds the XAML-defined visual tree through
 * InitializeComponent; it holds no other logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Marine
{
    /// <summary>
    /// Interaction logic for MarineUpdateIntroView.xaml
    /// </summary>
    public partial class MarineUpdateIntroView : UserControl
    {
        public MarineUpdateIntroView()
        {
            InitializeComponent();
        }
    }
}
