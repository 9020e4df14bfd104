/*
 * Code-behind for the secondary revoke-consent view; its constructor only loads the XAML-defined
 * layout.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Consent.Revoke
{
    /// <summary>
    /// Interaction logic for RevokeConsentSecondaryView.xaml
    /// </summary>
    public partial class RevokeConsentSecondaryView : UserControl
    {
        public RevokeConsentSecondaryView()
        {
            InitializeComponent();
        }
    }
}
