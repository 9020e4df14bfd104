/*
 * Code-behind for the primary revoke-consent view; its constructor only loads the XAML-defined
 * layout.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Consent.Revoke
{
    /// <summary>
    /// Interaction logic for RevokeConsentPrimaryView.xaml
    /// </summary>
    public partial class RevokeConsentPrimaryView : UserControl
    {
        public RevokeConsentPrimaryView()
        {
            InitializeComponent();
        }
    }
}
