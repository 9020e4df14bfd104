/*
 * Code-behind that only loads the view's XAML markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Consent
{
    public partial class GenericConsentView
    {
        public GenericConsentView()
        {
            InitializeComponent();
        }
    }
}
