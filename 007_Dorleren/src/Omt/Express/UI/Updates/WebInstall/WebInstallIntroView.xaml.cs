/*
 * Code-behind that only loads the web install intro view's markup.
 */
namespace Dorleren.Omt.Express.UI.Updates.WebInstall
{
    public partial class WebInstallIntroView
    {
        public WebInstallIntroView()
        {
            InitializeComponent();
        }
    }
}
