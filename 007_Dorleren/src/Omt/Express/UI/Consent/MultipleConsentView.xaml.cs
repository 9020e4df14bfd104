/*
 * Code-behind for the multiple-consent dialog view; it only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Consent
{
    public partial class MultipleConsentView : UserControl
    {
        public MultipleConsentView()
        {
            InitializeComponent();
        }
    }
}
