/*
 * Code-behind for a WPF user control whose content is defined in its XAML markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// Interaction logic for AddRegistrationView.xaml
    /// </summary>
    public partial class AddRegistrationView : UserControl
    {
        public AddRegistrationView()
        {
            // Loads the XAML-defined content into this control.
            this.InitializeComponent();
        }
    }
}
