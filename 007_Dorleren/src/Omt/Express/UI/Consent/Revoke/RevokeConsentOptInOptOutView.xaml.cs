/*
 * Code-behind for the opt-in/opt-out revoke view; it only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Consent.Revoke
{
    public partial class RevokeConsentOptInOptOutView : UserControl
    {
        public RevokeConsentOptInOptOutView()
        {
            InitializeComponent();
        }
    }
}
