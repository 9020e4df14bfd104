/*
 * Code-behind for a WPF view whose constructor only loads its XAML markup.
 */
namespace Dorleren.Omt.Express.UI.Updates.WebInstall
{
    public partial class WebInstallFileExistsView
    {
        public WebInstallFileExistsView()
        {
            InitializeComponent();
        }
    }
}
