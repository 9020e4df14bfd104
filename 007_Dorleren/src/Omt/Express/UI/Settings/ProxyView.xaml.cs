using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Settings
{
    public partial class ProxyView : UserControl
    {
        public ProxyView()
        {
            InitializeComponent();
        }

        // A PasswordBox's password can't be bound; it is handed to the page as it is typed.
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is ProxyViewModel proxyViewModel)
            {
                proxyViewModel.Password = ui_ProxyView_Password.Password;
            }
        }
    }
}
