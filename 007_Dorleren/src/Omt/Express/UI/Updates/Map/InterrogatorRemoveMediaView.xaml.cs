/*
 * WPF user-control code-behind whose constructor only builds the XAML-defined visual tree through
 * InitializeComponent; it holds no other logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates.Map
{
    /// <summary>
    /// Interaction logic for InterrogatorRemoveMediaView.xaml
    /// </summary>
    public partial class InterrogatorRemoveMediaView : UserControl
    {
        public InterrogatorRemoveMediaView()
        {
            InitializeComponent();
        }
    }
}
