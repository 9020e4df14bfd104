/*
 * Code-behind of the sign-in setup page; it only loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    public partial class SSOSetupView : UserControl
    {
        public SSOSetupView()
        {
            InitializeComponent();
        }
    }
}
